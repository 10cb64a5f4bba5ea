// Death and after in a run: the result panel (Info.rollResult) with the retry question (MenuRetry
// and its choice), the grave template (Info.grave), and the on-screen keys' row that Info releases
// before an ad (Info.ButtonKeyInit).
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    // The root that holds Info, with the on-screen keys' row Info.ButtonKeyInit finds beside it.
    static Transform NewButtonUI()
    {
        GameObject root = New("Screen");
        Transform row = New("ButtonUI", New("Canvas", root.transform).transform).transform;
        foreach (string name in new[] { "ButtonLeft", "ButtonRight", "ButtonJump", "ButtonPause" })
            Add<Image>(name, row).gameObject.AddComponent<ActionButton>();
        return root.transform;
    }

    // The result rolls open over the run's screen after the game over: the run's values, then
    // the retry question and the grave's. While it holds the input (Info.ctrDont) touch drives
    // it: a tap on the panel (tap Result) goes on, a tap on a choice (tap OK, Cancel, Watchad,
    // Skip) takes it.
    static void NewResult(Info info)
    {
        Transform ui = info.transform.Find("Canvas");
        SpriteArray frames = RollFrames(ui);
        Roll2 roll = Roll(New("Result", ui, false), frames);
        info.rollResult = roll.gameObject;
        Result result = roll.gameObject.AddComponent<Result>();
        Host.AddPersistentListener(roll.gameObject.AddComponent<Button>().onClick, roll.GetComponent<Key2>().SetKeyU);
        result.title = Roll(New("Title", roll.transform, false), frames);
        // Each value of the run and its header, by the Result's field names.
        foreach (string row in new[] { "chartype", "difficulty", "time", "floor", "death", "exp", "gold", "weapon", "kickass", "eat", "recovery", "chest" })
        {
            typeof(Result).GetField(row + "Header").SetValue(result, Add<Text>(row + "Header", roll.data.transform));
            typeof(Result).GetField(row).SetValue(result, Add<Text>(row, roll.data.transform));
        }

        result.retry = Roll(New("Retry", roll.transform), frames);
        MenuRetry mr = result.retry.gameObject.AddComponent<MenuRetry>();
        mr.choose = Choose("Choose", roll.transform, frames);
        mr.rollChoose = mr.choose.GetComponent<Roll2>();
        foreach (Text option in new[] { mr.choose.leftText, mr.choose.rightText })
        {
            int n = option == mr.choose.leftText ? 0 : 1;
            Host.AddPersistentListener(option.gameObject.AddComponent<Button>().onClick, () =>
            {
                mr.choose.SetIndex(n);
                mr.choose.key.SetKeyU();
            });
        }
        mr.rollRetry = Roll(New("Again", roll.transform, false), frames);
        mr.message = Add<Text>("Message", mr.rollRetry.data.transform);
        mr.left = Add<Text>("Lives", mr.rollRetry.data.transform);
        mr.roll = Roll(New("Bonus", roll.transform, false), frames);
        mr.messageCM = Add<Text>("Message", mr.roll.data.transform);
        mr.roll2 = Roll(New("GraveAsk", roll.transform, false), frames);
        mr.message2main = Add<Text>("Message", mr.roll2.data.transform);
        mr.message2sub = Add<Text>("Note", mr.roll2.data.transform);
        mr.adsicon = New("AdIcon", mr.roll2.data.transform);
    }

    // A grave of an earlier run (Info.grave, placed in Info.worldCanvas): it rises where it
    // stands, shows its name, tells its message to the player touching it, and raises a soul (the
    // enemies' one) for an offering.
    static void NewGrave(Info info, GameObject effect)
    {
        GameObject go = Trigger(Host.NewPrefab("Grave"), Cell, Cell);
        go.tag = "Grave";
        go.AddComponent<SpriteRenderer>();
        Grave g = go.AddComponent<Grave>();
        g.username = Add<Text>("Name", go.transform);
        g.sprite = Sprites("grave", 8);
        g.mes = go.AddComponent<InfoMessage>();
        g.mes.isHaka = true;
        g.dust = effect;
        g.soul = info.fall.block[(int)Block.Type.enemy].GetComponent<Block>().change.GetComponent<Enemy>().soul;
        info.grave = go;
    }
}
