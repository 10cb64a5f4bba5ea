// The tower's end: the boss floor (Scenes/Boss), the tower's fall with the staff roll (Scenes/Fall,
// and Scenes/Fall_MOVIE, the same as a movie), and the debug menu's entry (Info.roolDebug) that
// every menu adds when the tables' debug flag (DataBase.baseDebugMenu) is 1.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Example
{
    // The boss's row in Enemy.csv.
    const int BossID = 90;

    // The boss floor: the run's screen and player over an arena of a row of pieces (laid by LineUp
    // as Info.fallobj, each with a body that FallGo makes fall), and the boss, whose death drops
    // them.
    static void BuildBoss()
    {
        GameObject effect = NewEffect();
        GameObject cam = NewCamera();
        Info info = NewRunInfo(cam, Info.Place.boss, NewPlayer(effect));
        NewRunParts(info, cam, effect);
        NewRollName(info);
        LineUp arena = New("Arena").AddComponent<LineUp>();
        arena.transform.position = new Vector3(Cell / 2, 0, 0);
        arena.num = Columns;
        arena.interval = Cell;
        arena.obj = Solid(Host.NewPrefab("ArenaPiece"), "Untagged", "Block", 1);
        arena.obj.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Enemy boss = NewEnemy(effect);
        boss.tempID = BossID;
        boss.isBoss = true;
        Object.Instantiate(boss.gameObject, new Vector3((Columns - 2) * Cell, Cell, 0), Quaternion.identity);
    }

    // What a scene of a run holds beside Info: the shared scenes' loader, the play area's bounds,
    // the item list, the FallBlock given (else an idle one, where no blocks fall, that keeps the
    // floor's count), FillIn and the result.
    static void NewRunParts(Info info, GameObject cam, GameObject effect, FallBlock fall = null)
    {
        New("SceneCtrlLoad").AddComponent<SceneCtrlLoad>();
        NewCharAttach(cam.transform.parent, effect);
        NewItemList();
        info.fall = fall ?? New("FallBlock").AddComponent<FallBlock>();
        info.fall.enabled = fall != null;
        NewFillIn(cam.transform.parent, info.fall);
        NewResult(info);
    }

    static void BuildFall() => NewFall(false);
    static void BuildFallMovie() => NewFall(true);

    // The tower's fall (FallMain): the player drops at fall speed from Info.fallpos past chests
    // rising from below (createPos) to the finish; then the white flash, the staff roll and the
    // result. A tap on the staff roll (tap StaffRoll) or on the result is a key for FallMain.
    static void NewFall(bool movie)
    {
        GameObject effect = NewEffect();
        GameObject cam = NewCamera();
        Info info = NewRunInfo(cam, Info.Place.fall, NewPlayer(effect));
        NewRunParts(info, cam, effect);
        info.fallpos = New("FallPos").transform;
        info.fallpos.position = new Vector3(Columns * Cell / 2, 200, 0);

        GameObject go = New("FallMain");
        FallMain fm = go.AddComponent<FallMain>();
        fm.key = go.AddComponent<Key2>();
        fm.movieTest = movie;
        fm.change = go.AddComponent<BackButtonChange>();
        fm.change.target = info.transform.parent.Find("Canvas/ButtonUI/ButtonPause").GetComponent<ActionButton>();
        fm.chest = FallPiece("FallChest", effect, Cell, Cell);
        FallBody chest = fm.chest.GetComponent<FallBody>();
        chest.chest = true;
        chest.chestOpen = art.GetSprite("chest_open");
        chest.chestItemNum = new[] { 21, 22, 4 };   // bread, potion, 50 gold
        chest.chestItemRate = new[] { 1f, 1f, 1f };
        // The finish spans the columns and stands tall enough to reach the player it stops under.
        fm.finishObj = FallPiece("Finish", effect, Columns * Cell, Cell * 2);
        fm.finishObj.GetComponent<FallBody>().finish = true;
        fm.backObj = New("Back");
        fm.backObj.AddComponent<ShakeCamera>();
        fm.dustParticle2 = New("Dust").AddComponent<ParticleSystem>();
        fm.createPos = New("CreatePos").transform;
        fm.createPos.position = new Vector3(Cell / 2, -300, 0);

        // The staff roll: a text for each row of the staff table, then the end marker, under the
        // roll that rises over the canvas until the marker passes the canvas's middle.
        Transform ui = info.transform.Find("Canvas");
        fm.fadeImage = Add<Image>("White", ui);
        fm.fadeImage.color = new Color(1, 1, 1, 0);
        fm.endrollCanvas = (RectTransform)New("EndRoll", ui).transform;
        fm.endroll = New("Roll", fm.endrollCanvas).transform;
        fm.parent = fm.endroll.gameObject;
        fm.bText = Host.NewPrefab("Heading");
        Add<Text>("Text", fm.bText.transform);
        fm.sText = Host.NewPrefab("Name");
        Add<Text>("Text", fm.sText.transform);
        fm.end = Host.NewPrefab("End");
        fm.end.transform.localPosition = new Vector3(0, -320, 0);
        NewButton("StaffRoll", fm.endrollCanvas, fm.key.SetKeyU);
        Host.AddPersistentListener(info.rollResult.GetComponent<Button>().onClick, fm.key.SetKeyU);
    }

    // A piece that rises through the fall (FallBody) and meets the player with its trigger.
    static GameObject FallPiece(string name, GameObject effect, float width, float height)
    {
        GameObject go = Trigger(Host.NewPrefab(name), width, height);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<FallBody>().effect = effect;
        return go;
    }

    // The debug entry (Info.roolDebug): toggles (set NAME 0|1), level, gold and points (tap Lv+1,
    // Gold+100, Point+100), the floor to go to (tap Floor+1, Floor-1, Floor+10, Floor-10, then
    // FloorOK), the character and item lists, data reset, the title and the fall movie (tap
    // DataReset, Title, FallMovie); down closes it.
    static GameObject NewDebugEntry(SpriteArray frames)
    {
        Roll2 roll = Entry("Debug", 1650, frames);
        roll.gameObject.AddComponent<MenuNull>();
        Transform d = roll.data.transform;
        MenuDebug md = roll.gameObject.AddComponent<MenuDebug>();
        roll.gameObject.AddComponent<NextSceneVer2>().isNextFlag = true;
        md.nextScene = New("FloorScene", d).AddComponent<NextSceneVer2>();
        md.nextScene.isNextFlag = true;
        md.nextScene.nextScene = SceneCtrl.SceneType.Play;
        md.toggleMuteki = Add<Toggle>("Invincible", d);
        Host.AddPersistentListener(md.toggleMuteki.onValueChanged, md.ButtonMuteki);
        md.togglePandoraNormal = Add<Toggle>("PandoraNormal", d);
        md.togglePandoraMany = Add<Toggle>("PandoraMany", d);
        md.togglePandoraNone = Add<Toggle>("PandoraNone", d);
        md.togglePandoraMany.isOn = md.togglePandoraNone.isOn = false;     // the normal rate chosen
        foreach (Toggle t in new[] { md.togglePandoraNormal, md.togglePandoraMany, md.togglePandoraNone })
            Host.AddPersistentListener(t.onValueChanged, md.ButtonToggle);
        md.toggleInitTutorial = Add<Toggle>("TutorialSeen", d);
        md.toggleInitTutorial.isOn = false;
        md.textLv = Add<Text>("Lv", d);
        md.textGold = Add<Text>("Gold", d);
        md.textPoint = Add<Text>("Point", d);
        md.textFloorNow = Add<Text>("FloorNow", d);
        md.textFloorNew = Add<Text>("FloorNew", d);
        NumberButton("Lv+1", d, md.ButtonLvAdd, 1);
        NumberButton("Gold+100", d, md.ButtonGoldAdd, 100);
        NumberButton("Point+100", d, md.ButtonPointAdd, 100);
        foreach (int step in new[] { 1, -1, 10, -10 })
            NumberButton("Floor" + (step > 0 ? "+" : "") + step, d, md.ButtonFloorAdd, step);
        NewButton("FloorOK", d, md.ButtonFloorOK);
        DebugList("Characters", d, ItemControllerLimited.IconType.player);
        DebugList("Items", d, ItemControllerLimited.IconType.item);
        NewButton("DataReset", d, md.ButtonDataInit);
        NewButton("Title", d, md.GoTitle);
        NewButton("FallMovie", d, md.GoFallMovie);
        return roll.gameObject;
    }

    // A button whose persistent call passes a number to the handler.
    static void NumberButton(string name, Transform parent, UnityAction<int> handler, int arg)
    {
        IntCall call = Add<IntCall>(name + "Call", parent);
        call.arg = arg;
        Host.AddPersistentListener(call.call, handler);
        NewButton(name, parent, call.Invoke);
    }

    // A debug list (ItemControllerLimited) of the characters or the items: InfiniteScroll
    // recycles its rows along the content as it scrolls (set NAME ROW); a tap on a row (by the id
    // it shows) selects it, NAMEOK changes to it or gives it.
    static void DebugList(string name, Transform parent, ItemControllerLimited.IconType type)
    {
        ScrollRect scroll = Add<ScrollRect>(name, parent);
        GameObject content = New("Content", scroll.transform);
        scroll.content = (RectTransform)content.transform;
        InfiniteScroll list = content.AddComponent<InfiniteScroll>();
        ItemControllerLimited ctrl = content.AddComponent<ItemControllerLimited>();
        ctrl.type = type;
        GameObject row = New("Row", content.transform);
        DebugItem item = row.AddComponent<DebugItem>();
        item.itemctrl = list;
        Serialized(item, "uiBackground", row.AddComponent<Image>());
        Serialized(item, "uiText", Add<Text>("Id", row.transform));
        Serialized(item, "uiIcon", Add<Image>("Icon", row.transform));
        Host.AddPersistentListener(row.AddComponent<Button>().onClick, item.ButtonSelect);
        Serialized(list, "itemPrototype", row.transform);
        NewButton(name + "OK", parent, ctrl.ButtonPlayerOK);
    }

    // A private serialized field set as the editor sets it.
    static void Serialized(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
}

// A button's persistent call with a number, as the editor keeps one: the handler it calls (on the
// same prefab, so a clone calls its own) and the number it passes.
public class IntCall : MonoBehaviour
{
    [System.Serializable] public class IntEvent : UnityEvent<int> { }

    public IntEvent call = new IntEvent();
    public int arg;

    public void Invoke() => call.Invoke(arg);
}
