// The prologue and the tutorial (Scenes/Title): a floor the new player walks from left to right,
// past the tutorial spots (each opens its popup and stops play until a tap), a sign board and the
// enemy, to the tower's door (Title), where the camera rises and the title follows.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    const int TutorialColumns = 20;

    static void BuildTutorial()
    {
        GameObject effect = NewEffect();
        GameObject cam = NewCamera();
        Transform pivot = cam.transform.parent;
        pivot.position = new Vector3(TutorialColumns * Cell / 2, -480, 0);    // below the floor: the prologue rises to it
        Player pc = NewPlayer(effect);
        pc.transform.position = new Vector3(Cell, Cell, 0);
        pc.gameObject.AddComponent<OneAnime>().breakAnime = Sprites("break", 4);
        Info info = NewRunInfo(cam, Info.Place.none, pc);
        NewRunParts(info, cam, effect);
        GameObject.Find("RectRight").transform.position = new Vector3(TutorialColumns * Cell - 8, 0, 0);     // the floor's end
        // The ground runs on past the play area's bounds, where a hit may throw the enemy.
        GameObject ground = Solid(New("Ground"), "Untagged", "Block", TutorialColumns + 8);
        ground.transform.position = new Vector3(TutorialColumns * Cell / 2, 0, 0);
        NewWalls(pivot, TutorialColumns);

        Transform canvas = New("Canvas").transform;
        SpriteArray frames = RollFrames(canvas);
        Title title = Touch(New("Title"), 19).AddComponent<Title>();
        Rise(title);
        title.cam = pivot.gameObject;
        title.back = New("Back");
        title.back.AddComponent<SpriteRenderer>();
        title.backSprite1 = art.GetSprite("back_0");
        title.backSprite2 = art.GetSprite("back_1");
        title.nextScene = title.gameObject.AddComponent<NextSceneVer2>();
        title.nextScene.isNextFlag = true;
        title.nextScene.nextScene = SceneCtrl.SceneType.NewTitle;
        title.textPrologue = Add<Text>("Prologue", canvas);
        title.yokohaba = title.textPrologue.gameObject.AddComponent<LetterSpacing>();
        title.startTutorial = New("Controls", canvas, false);
        title.textCtrl = Add<Text>("Text", title.startTutorial.transform);
        title.textInfo = Add<Text>("Check", title.startTutorial.transform);

        title.textWalk = Spot("Walk", 2, frames, canvas).text;
        title.textJump = Spot("Jump", 4, frames, canvas).text;
        title.textBattle = Spot("Attack", 6, frames, canvas).text;
        var menu = Spot("Menu", 8, frames, canvas);
        menu.spot.isMenu = true;
        title.textMenu = menu.text;
        title.textKanban = Touch(New("Sign"), 10).AddComponent<InfoMessage>();
        title.textKanban.gameObject.AddComponent<Key2>();
        var cool = Spot("SuperCool", 12, frames, canvas);
        cool.spot.isSuperCool = true;
        title.textSuperCool = cool.text;
        GameObject difficulty = New("Difficulty", cool.text.transform.parent);
        difficulty.AddComponent<TutorialDifficulty>().drop = difficulty.AddComponent<Dropdown>();
        var hunger = Spot("Hunger", 14, frames, canvas);
        hunger.spot.isHungry = true;
        hunger.text.text = "Fullness falls as you go: eat before you starve.";
        var foe = Spot("Enemy", 16, frames, canvas);
        foe.spot.isEnemy = true;
        foe.text.text = "An enemy: attack it with down.";
        // The first enemy of the table, still (Info.isTutorial3) until its spot is touched.
        Enemy enemy = Object.Instantiate(NewEnemy(effect));
        enemy.name = "Enemy";
        enemy.tempID = 1;
        enemy.transform.position = new Vector3(17.5f * Cell, Cell, 0);
    }

    // A spot on the floor (a trigger at the column given) and the popup it opens: its text, and a
    // button whose tap is the popup's key.
    static (Tutorial spot, Text text) Spot(string name, int column, SpriteArray frames, Transform canvas)
    {
        Tutorial t = Touch(New(name), column).AddComponent<Tutorial>();
        t.roll = Roll(New(name, canvas, false), frames);
        t.mainKey = t.roll.GetComponent<Key2>();
        NewButton("OK", t.roll.data.transform, t.mainKey.SetKeyU);
        return (t, Add<Text>("Text", t.roll.data.transform));
    }

    // A trigger standing on the floor at a column's centre, where the player's body touches it.
    static GameObject Touch(GameObject go, int column)
    {
        go.transform.position = new Vector3(column * Cell + Cell / 2, Cell, 0);
        return Trigger(go, Cell, Cell * 2);
    }

    // The curve the scene gives a script's private serialized field "curve": a straight rise from
    // 0 to 1.
    static void Rise(MonoBehaviour m)
    {
        var curve = (AnimationCurve)m.GetType().GetField("curve", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        curve.AddKey(new Keyframe(0, 0, 1, 1));
        curve.AddKey(new Keyframe(1, 1, 1, 1));
    }
}
