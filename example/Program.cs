/*
 * The host's part: what the engine's player does for this game, and no more. It builds the objects
 * of the scenes (the logo, the title and the shared scenes they load), hands the data files to
 * DataBase, names the PlayerPrefs file, runs frames, passes typed commands (one a line on standard
 * input: held keys to the game's own input handlers as the on-screen buttons do, waits, taps on
 * buttons, values for sliders, dropdowns, toggles and fields, and a look at the game's state) and
 * prints each text that changed on screen. It ends on "quit" or the end of input.
 *     dotnet run --project example [prefs file]
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Example
{
    public const string FirstScene = "Scenes/Logo";
    static readonly SpriteAtlas art = new SpriteAtlas();
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    // What the on-screen buttons call: left, right, jump (up), attack (down) and pause (menu).
    static readonly Dictionary<string, (System.Action down, System.Action up)> keys = new Dictionary<string, (System.Action, System.Action)>
    {
        ["left"] = (() => Info.main.PushDownL(), () => Info.main.PushUpL()),
        ["right"] = (() => Info.main.PushDownR(), () => Info.main.PushUpR()),
        ["up"] = (() => Info.main.PushDownU(), () => Info.main.PushUpU()),
        ["down"] = (() => Info.main.PushDownD(), () => Info.main.PushUpD()),
        ["menu"] = (() => Info.main.PushDownMenuKey(), () => Info.main.PushUpMenuKey()),
    };

    public static int Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "game.prefs");
        Frames(60);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim() != "") Command(line.Trim());
        Host.Quit();
        return 0;
    }

    // Names the PlayerPrefs file, registers the scenes' builders and loads the first scene; the
    // next frame builds it.
    public static void Boot(string prefsFile)
    {
        Host.DataPath = FindSrc();
        prefsFile = Path.GetFullPath(prefsFile);
        Console.WriteLine("[host] PlayerPrefs " + prefsFile + (File.Exists(prefsFile) ? " (found)" : " (new)"));
        Host.PlayerPrefsFile = prefsFile;
        Host.RegisterScene(FirstScene, BuildLogo);
        Host.RegisterScene("Scenes/NewTitle", BuildTitle);
        Host.RegisterScene("Scenes/Others/SceneCtrl", () => New("SceneCtrl").AddComponent<SceneCtrl>());
        Host.RegisterScene("Scenes/Others/Sound", BuildSound);
        Host.RegisterScene("Scenes/Fade/BlackFade", BuildBlackFade);
        shown.Clear();
        SceneManager.LoadScene(FirstScene, LoadSceneMode.Single);
    }

    // One typed command: a key held for some frames, a wait, a tap, a value, or a look.
    public static void Command(string line)
    {
        string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        int count = w.Length > 1 && int.TryParse(w[1], out int n) ? n : -1;
        switch (w[0])
        {
            case "wait": Frames(count < 0 ? 60 : count); break;
            case "tap": Tap(w.Length > 1 ? line.Substring(4).Trim() : ""); break;
            case "set" when w.Length == 3: Set(w[1], w[2]); break;
            case "look": Look(); break;
            default:
                if (keys.ContainsKey(w[0])) Press(w[0], count < 0 ? 2 : count);
                else Console.WriteLine("commands: left right up down menu [frames], wait [frames], tap NAME, set NAME VALUE, look, quit");
                break;
        }
    }

    // A typed key: a press held for some frames, the release, then frames for the game to react.
    public static void Press(string key, int frames = 2)
    {
        var k = keys[key];
        k.down();
        Frames(frames);
        k.up();
        Frames(30);
    }

    // A touch on the active button whose name is NAME (or whose path ends in it): its onClick.
    public static void Tap(string name)
    {
        List<Button> buttons = Host.Components<Button>().FindAll(b => b.isActiveAndEnabled);
        Button hit = buttons.Find(b => Named(b, name));
        if (hit == null)
        {
            Console.WriteLine("taps: " + string.Join(" ", buttons.ConvertAll(b => b.name)));
            return;
        }
        hit.onClick.Invoke();
        Frames(30);
    }

    // A value given to the active slider, dropdown, toggle or input field named NAME, as a touch
    // gives it; an input field's end of edit follows its new text.
    public static void Set(string name, string value)
    {
        UIBehaviour ui = Host.Components<UIBehaviour>().Find(c => c.isActiveAndEnabled && Named(c, name)
            && (c is Slider || c is Dropdown || c is Toggle || c is InputField));
        float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v);
        switch (ui)
        {
            case Slider s: s.value = v; break;
            case Dropdown d: d.value = (int)v; break;
            case Toggle t: t.isOn = v != 0; break;
            case InputField f:
                f.text = value;
                f.onEndEdit.Invoke(f.text);
                break;
            default:
                Console.WriteLine("no slider, dropdown, toggle or field named " + name);
                return;
        }
        Frames(30);
    }

    static bool Named(Component c, string name) => c.name == name || PathOf(c.transform).EndsWith("/" + name);

    // The headless screen: the run's values (a dash where there are none), then what the player can
    // meet in the play area.
    public static void Look()
    {
        Info info = Info.main;
        Player pc = info ? info.pc : null;
        string Val(bool has, object v) => has ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : "-";
        Console.WriteLine("[look] scene " + (SceneManager.sceneCount > 0 ? SceneManager.GetSceneAt(0).name : "-")
            + " floor " + Val(info && info.playerCreate, info ? info.GetF() + 1 : 0) + " best " + Val(info, info ? info.best : 0)
            + " hp " + (pc ? pc.GetHPText() + "/" + (int)pc.GetHpMax() : "-") + " lv " + Val(pc, pc ? pc.LV : 0)
            + " exp " + Val(pc, pc ? (int)pc.totalEXP : 0) + " gold " + Val(pc, pc ? pc.myCoin : 0)
            + " fullness " + Val(pc, pc ? (int)pc.fullness : 0) + " at " + (pc ? At(pc.transform) : "-"));
        var met = new List<Component>();
        met.AddRange(Host.Components<CharBase>().FindAll(c => c != pc));
        met.AddRange(Host.Components<ItemDrop>());
        met.AddRange(Host.Components<Chest>());
        met.AddRange(Host.Components<Mimic>());
        met.AddRange(Host.Components<Door>());
        met.AddRange(Host.Components<Grave>());
        met.AddRange(Host.Components<SoulEffect>());
        foreach (Component c in met)
            if (c.gameObject.activeInHierarchy) Console.WriteLine("[look] " + c.name + " at " + At(c.transform));
    }

    static string At(Transform t) => (int)t.position.x + "," + (int)t.position.y;

    // Runs frames; after each, prints every shown text that changed since it was last printed.
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
            foreach (Text t in Host.Components<Text>())
            {
                if (!t.isActiveAndEnabled || (shown.TryGetValue(t, out string last) ? last : "") == t.text) continue;
                shown[t] = t.text;
                Console.WriteLine("[screen] " + PathOf(t.transform) + ": " + t.text.Replace("\n", " / "));
            }
        }
    }

    // The folder that holds CSV/ (Application.dataPath), found above this program.
    public static string FindSrc()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "CSV"))) return Path.Combine(d.FullName, "src");
        throw new DirectoryNotFoundException("no src/CSV above " + AppContext.BaseDirectory);
    }

    // DataBase as the first scene holds it: the shipped tables as TextAssets and a blank atlas; it
    // wakes when its fields are set.
    public static DataBase NewDataBase()
    {
        GameObject go = New("DataBase", null, false);
        DataBase db = go.AddComponent<DataBase>();
        db.csvStaff = Csv("Staff");
        db.csvBaseParameter = Csv("BaseParameter");
        db.csvPlayer = Csv("Player");
        db.csvEnemy = Csv("Enemy");
        db.csvStage = Csv("Stage");
        db.csvBullet = Csv("Bullet");
        db.csvItem = Csv("Item");
        db.csvChest = Csv("Chest");
        db.csvText = Csv("Text");
        db.csvPandora = Csv("Pandora");
        db.csvSpecial = Csv("Special");
        db.csvShop = Csv("Shop");
        db.atlas = new SpriteAtlas();
        go.SetActive(true);
        return db;
    }

    static TextAsset Csv(string name) => new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "CSV", name + ".csv")));

    // The logo scene: the shared scenes' loader, and the move on to the title.
    static void BuildLogo()
    {
        New("SceneCtrlLoad").AddComponent<SceneCtrlLoad>();
        NextSceneVer2 next = New("Logo").AddComponent<NextSceneVer2>();
        next.nextScene = SceneCtrl.SceneType.NewTitle;
        next.changeMethod = NextSceneVer2.ChangeMethod.NextSceneSingleLoad;
    }

    // The title scene: DataBase, the camera, Info with its UI, the shared scenes' loader, the title
    // and its menu with the menu's entries (templates the menu instantiates).
    static void BuildTitle()
    {
        NewDataBase();
        GameObject cam = New("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        GameObject io = New("Info");
        Info info = io.AddComponent<Info>();
        io.AddComponent<AdMob>();
        info.exptable = io.AddComponent<EXP>();
        info.exptable_enemy = io.AddComponent<EXP>();
        info.cameraCtrl = cam.AddComponent<CameraControl>();
        Transform ui = New("Canvas", io.transform).transform;
        info.superCool = Add<Toggle>("SuperCoolToggle", ui);
        info.japanese = Add<Toggle>("Japanese", ui);
        info.SuperCoolImage = New("SuperCool", ui);
        info.speedImage = Add<Image>("Speed", ui);
        info.fpstext = Add<Text>("FPS", ui);
        info.messagePos = Add<Text>("Message", ui).gameObject;
        info.imageBlack = Add<Image>("Black", ui);
        info.imageGameOver = Add<Image>("GameOver", ui);
        info.fadeImage = Add<Image>("Fade", ui);
        info.pointNum = Add<NumSprite>("Point", ui);
        info.pointNum.sprites = Sprites("num", 10);
        New("SceneCtrlLoad").AddComponent<SceneCtrlLoad>();

        Transform canvas = New("Canvas").transform;
        GameObject to = New("Title", canvas);
        NewTitle title = to.AddComponent<NewTitle>();
        title.key = to.AddComponent<Key2>();
        NextSceneVer2 toPlay = to.AddComponent<NextSceneVer2>();
        toPlay.isNextFlag = true;
        toPlay.nextScene = SceneCtrl.SceneType.Play;
        title.titleImages = New("TitleImages", canvas);
        title.title = Add<Image>("Logo", title.titleImages.transform).rectTransform;
        title.startPanel = New("StartPanel", canvas);

        SpriteArray frames = Add<SpriteArray>("RollFrames", canvas);
        frames.sprite = Sprites("roll", 4);
        Roll2 roll = Roll(New("Menu", canvas, false), frames);
        title.rollMenu = title.rollMenuTutorial = roll;
        Menu menu = roll.gameObject.AddComponent<Menu>();
        menu.roll = roll;
        menu.key = roll.GetComponent<Key2>();
        menu.isClose = false;
        menu.text = Add<Text>("Text", roll.data.transform);
        menu.iconPos = (RectTransform)New("Icons", roll.data.transform).transform;
        menu.button = New("Button", roll.data.transform);
        NewButton("Left", menu.button.transform, () => menu.ButtonIndexAdd(-1));
        NewButton("Right", menu.button.transform, () => menu.ButtonIndexAdd(1));
        NewButton("Select", menu.button.transform, menu.ButtonSelect);
        menu.key.isNoPPP_L = menu.key.isNoPPP_R = false;
        menu.instantParent = New("Entries", canvas).transform;
        menu.snsTextID = 1200;

        GameObject start = Host.NewPrefab("Start");
        start.SetActive(false);
        start.AddComponent<TitleTextID>().textID = 1600;
        start.AddComponent<GameStart>().nextScene = toPlay;
        menu.prefabs = new[] { start, Characters(menu, frames), Settings(frames), History(frames), About(frames), Profile(frames) };
        menu.rolls = new GameObject[menu.prefabs.Length];

        Roll2 sns = Entry("Share", 1606, frames);
        MenuSNS ms = sns.gameObject.AddComponent<MenuSNS>();
        ms.main = sns;
        ms.tweetMain = Add<Text>("Text", sns.data.transform);
        ms.tweetButton = Add<Text>("ButtonText", sns.data.transform);
        menu.tweet = sns.gameObject;

        Roll2 review = Entry("Review", 1607, frames);
        MenuReview mr = review.gameObject.AddComponent<MenuReview>();
        mr.main = review;
        mr.tweetMain = Add<Text>("Text", review.data.transform);
        mr.tweetButton = Add<Text>("ButtonText", review.data.transform);
        menu.review = review.gameObject;
    }

    static GameObject Characters(Menu menu, SpriteArray frames)
    {
        Roll2 roll = Entry("Characters", 1601, frames);
        Transform d = roll.data.transform;
        MenuChar mc = roll.gameObject.AddComponent<MenuChar>();
        NextSceneVer2 next = roll.gameObject.AddComponent<NextSceneVer2>();
        next.isNextFlag = true;
        next.nextScene = SceneCtrl.SceneType.Play;
        mc.menu = menu;
        mc.roll = roll;
        mc.key = roll.GetComponent<Key2>();
        mc.iconPos = (RectTransform)New("Icons", d).transform;
        mc.charIcon = New("CharIcon", mc.iconPos);
        mc.charIcon.AddComponent<Image>();
        mc.charIcon.AddComponent<ImageAnime>().anime = new Sprite[2];
        mc.objLock = New("Lock", d);
        mc.objUnlock = New("Unlock", d);
        mc.imageLock = Add<Image>("LockImage", d);
        mc.imageFace = Add<Image>("Face", d);
        mc.imageBody = Add<Image>("Body", d);
        mc.textName = Add<Text>("Name", d);
        mc.textPoint = Add<Text>("Point", d);
        mc.textStatus = Add<Text>("Status", d);
        mc.textUnlocked = Add<Text>("Unlocked", d);
        mc.textComment = Add<Text>("Comment", d);
        mc.tudukeruRoll = New("Continue", d, false);
        mc.start = Roll(New("Choose", d, false), frames);
        MenuChoose choose = mc.start.gameObject.AddComponent<MenuChoose>();
        choose.key = mc.start.GetComponent<Key2>();
        choose.arrow = New("Arrow", mc.start.data.transform);
        choose.leftText = Add<Text>("Left", mc.start.data.transform);
        choose.rightText = Add<Text>("Right", mc.start.data.transform);
        return roll.gameObject;
    }

    // Each row of fields is a main button over a sub field of dropdowns or one of sliders; a unit
    // holds its own label.
    static GameObject Settings(SpriteArray frames)
    {
        Roll2 roll = Entry("Settings", 1602, frames);
        MenuSetting_new ms = roll.gameObject.AddComponent<MenuSetting_new>();
        ms.scroll = Add<ScrollRect>("Scroll", roll.data.transform);
        ms.scroll.viewport = (RectTransform)New("Viewport", ms.scroll.transform).transform;
        ms.scroll.verticalScrollbar = Add<Scrollbar>("Scrollbar", ms.scroll.transform);
        ms.content = (RectTransform)New("Content", ms.scroll.viewport).transform;
        ms.content.gameObject.AddComponent<VerticalLayoutGroup>();
        ms.parent = ms.content;
        ms.mainField = New("Field", ms.content);
        Add<Text>("Text", Add<Button>("MainButton", ms.mainField.transform).transform);
        Add<Dropdown>("Dropdown", Add<Text>("Unit", New("SubField", ms.mainField.transform).transform).transform);
        Slider slider = Add<Slider>("Slider", Add<Text>("Unit", New("SubFieldSlider", ms.mainField.transform).transform).transform);
        slider.maxValue = 4;
        GameObject speaker = New("Speaker", slider.transform);
        speaker.AddComponent<Image>();
        speaker.AddComponent<ImageAnime>().anime = Sprites("speaker", 2);
        ms.muteSprite = art.GetSprite("speaker_mute");
        return roll.gameObject;
    }

    static GameObject History(SpriteArray frames)
    {
        Roll2 roll = Entry("History", 1603, frames);
        MenuHistory mh = roll.gameObject.AddComponent<MenuHistory>();
        mh.parent = New("List", roll.data.transform).transform;
        mh.unit = New("Unit", mh.parent);
        Add<Text>("Text", mh.unit.transform);
        Add<Text>("Text_Dead", mh.unit.transform);
        return roll.gameObject;
    }

    static GameObject About(SpriteArray frames)
    {
        Roll2 roll = Entry("Info", 1604, frames);
        Transform d = roll.data.transform;
        MenuInfo mi = roll.gameObject.AddComponent<MenuInfo>();
        mi.verText = Add<Text>("Version", d);
        mi.devText = Add<Text>("Developer", d);
        mi.siteText = Add<Text>("Site", d);
        mi.twitterText = Add<Text>("SNS", d);
        mi.privacyText = Add<Text>("Privacy", d);
        mi.copylightText = Add<Text>("Copyright", d);
        return roll.gameObject;
    }

    static GameObject Profile(SpriteArray frames)
    {
        Roll2 roll = Entry("Profile", 1605, frames);
        Transform d = roll.data.transform;
        MenuProfile mp = roll.gameObject.AddComponent<MenuProfile>();
        mp.input = Add<InputField>("Input", d);
        mp.enterName = Add<Text>("Name", d);
        mp.titleName = Add<Text>("NameTitle", d);
        mp.titlePlayTime = Add<Text>("PlayTimeTitle", d);
        mp.titlePlayTime2 = Add<Text>("PlayTime2Title", d);
        mp.titleBestF = Add<Text>("BestTitle", d);
        mp.playTime = Add<Text>("PlayTime", d);
        mp.playTime2 = Add<Text>("PlayTime2", d);
        mp.bestF = Add<Text>("Best", d);
        return roll.gameObject;
    }

    // A menu entry template: hidden until its menu opens it, with the id of its title text.
    static Roll2 Entry(string name, int textID, SpriteArray frames)
    {
        GameObject go = Host.NewPrefab(name);
        go.SetActive(false);
        go.AddComponent<TitleTextID>().textID = textID;
        return Roll(go, frames);
    }

    // A panel that rolls open (Roll2): its image, its keys, and the content shown once it is open.
    static Roll2 Roll(GameObject go, SpriteArray frames)
    {
        go.AddComponent<Image>();
        Roll2 roll = go.AddComponent<Roll2>();
        roll.sprite = frames;
        roll.data = New("Data", go.transform, false);
        go.AddComponent<Key2>();
        return roll;
    }

    // Slot 0 and 1 play music, the rest effects; one clip for each sound id the game plays.
    static void BuildSound()
    {
        GameObject go = New("Sound");
        for (int i = 0; i < 8; i++) go.AddComponent<AudioSource>();
        var clips = new AudioClip[47];
        for (int i = 0; i < clips.Length; i++) clips[i] = AudioClip.Create("sound" + i, 44100, 1, 44100, false);
        go.AddComponent<Sound>().audioClip = clips;
    }

    static void BuildBlackFade()
    {
        GameObject go = New("BlackFade");
        Image panel = Add<Image>("Panel", go.transform);
        panel.color = new Color(0, 0, 0, 1);
        go.AddComponent<BlackFade>().panel = panel;
    }

    static GameObject New(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => New(name, parent).AddComponent<T>();

    // An on-screen button whose touch calls the handler the scene wires to it.
    static Button NewButton(string name, Transform parent, UnityEngine.Events.UnityAction call)
    {
        Button b = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        Host.AddPersistentListener(b.onClick, call);
        return b;
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = art.GetSprite(name + "_" + i);
        return sprites;
    }

    static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : t.name;
}
