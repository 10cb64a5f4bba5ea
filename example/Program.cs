/*
 * The host's part: what the engine's player does for this game, and no more. It builds the objects
 * of the scenes (the logo, the title and the shared scenes they load), hands the data files to
 * DataBase, names the PlayerPrefs file, runs frames, passes typed commands (one a line on standard
 * input: held keys to the game's own input handlers as the on-screen buttons do, waits, taps on
 * buttons, values for sliders, dropdowns, toggles and fields, and a look at the game's state) and
 * prints each text that changed on screen. It ends on "quit" or the end of input. With --debug the
 * tables' debug flag is set once they are loaded: every menu ends with the debug entry.
 *     dotnet run --project example [--debug] [prefs file]
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public static partial class Example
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
        Boot(Array.Find(args, a => a != "--debug") ?? "game.prefs");
        Frames(60);
        if (Array.IndexOf(args, "--debug") >= 0) DataBase.baseDebugMenu = 1;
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
        // The project's settings: gravity in the game's pixel units, layer Default (where a
        // dying character goes to leave physics) colliding with nothing, a drop's foot (DropItem)
        // standing on the blocks without stopping characters or other drops, and the tower's
        // walls (Water, a layer the game leaves free) stopping only a drop's foot.
        Physics2D.gravity = new Vector2(0, -600);
        int drop = LayerMask.NameToLayer("DropItem");
        for (int l = 0; l < 32; l++) Physics2D.IgnoreLayerCollision(0, l);
        for (int l = 0; l < 32; l++) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Water"), l, l != drop);
        Physics2D.IgnoreLayerCollision(drop, LayerMask.NameToLayer("Body"));
        Physics2D.IgnoreLayerCollision(drop, drop);
        Host.RegisterScene(FirstScene, BuildLogo);
        Host.RegisterScene("Scenes/NewTitle", BuildTitle);
        Host.RegisterScene("Scenes/Play", BuildPlay);
        Host.RegisterScene("Scenes/Title", BuildTutorial);
        Host.RegisterScene("Scenes/Boss", BuildBoss);
        Host.RegisterScene("Scenes/Fall", BuildFall);
        Host.RegisterScene("Scenes/Fall_MOVIE", BuildFallMovie);
        Host.RegisterScene("Scenes/INN", BuildInn);
        Host.RegisterScene("Scenes/Shop", BuildShop);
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
    // gives it; an input field's end of edit follows its new text; a list (ScrollRect) scrolls
    // to show that row first.
    public static void Set(string name, string value)
    {
        UIBehaviour ui = Host.Components<UIBehaviour>().Find(c => c.isActiveAndEnabled && Named(c, name)
            && (c is Slider || c is Dropdown || c is Toggle || c is InputField || c is ScrollRect));
        float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v);
        switch (ui)
        {
            case Slider s: s.value = v; break;
            case Dropdown d: d.value = (int)v; break;
            case Toggle t: t.isOn = v != 0; break;
            case ScrollRect r: r.content.anchoredPosition3D = Vector3.left * v * r.content.GetComponent<InfiniteScroll>().itemScale; break;
            case InputField f:
                f.text = value;
                f.onEndEdit.Invoke(f.text);
                Console.WriteLine("[screen] " + PathOf(f.transform) + ": " + f.text);
                break;
            default:
                Console.WriteLine("no slider, dropdown, toggle or field named " + name);
                return;
        }
        Frames(30);
    }

    // A control is named by its object's name, the end of its path, or the label shown on it or
    // beside it (its own or a child's text, else its parent's), written without spaces.
    static bool Named(Component c, string name) => c.name == name || PathOf(c.transform).EndsWith("/" + name)
        || Squash(Label(c)) == Squash(name);

    static string Label(Component c)
    {
        Text t = c.GetComponentInChildren<Text>() ?? (c.transform.parent ? c.transform.parent.GetComponent<Text>() : null);
        return t ? t.text : null;
    }

    static string Squash(string s) => s?.Replace(" ", "").ToLowerInvariant();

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
        if (ItemList.main)
        {
            // The bag's slots by number, the equipped one marked.
            var held = new List<string>();
            for (int i = 0; i < ItemList.itemBool.Length; i++)
                if (ItemList.itemBool[i]) held.Add(i + " " + DataBase.dataItem[ItemList.itemNum[i]].name.GetText() + (ItemList.e == i ? " (equipped)" : ""));
            Console.WriteLine("[look] bag " + string.Join(", ", held));
        }
        FillIn fill = FillIn.main;
        if (fill && info && info.place == Info.Place.tower)
        {
            // How many landed blocks and chests stand on the floor in each column.
            var columns = new int[fill.intervalX];
            foreach (string tag in new[] { "Block", "Chest" })
                foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
                {
                    int c = (int)Math.Floor((g.transform.position.x - fill.transform.position.x) / fill.interval + 0.5f);
                    if (c >= 0 && c < columns.Length && g.transform.position.y >= fill.GetFloorPosY() + fill.interval) columns[c]++;
                }
            Console.WriteLine("[look] columns " + string.Join(" ", columns));
        }
        var met = new List<Component>();
        met.AddRange(Host.Components<Block>());
        met.AddRange(Host.Components<CharBase>().FindAll(c => c != pc));
        met.AddRange(Host.Components<ItemDrop>());
        met.AddRange(Host.Components<Chest>());
        met.AddRange(Host.Components<Mimic>());
        met.AddRange(Host.Components<RatioDamage>());
        met.AddRange(Host.Components<Door>());
        met.AddRange(Host.Components<Grave>());
        met.AddRange(Host.Components<SoulEffect>());
        met.AddRange(Host.Components<FallBody>());
        met.AddRange(Host.Components<DamageNum>());
        foreach (Component c in met)
            if (c.gameObject.activeInHierarchy) Console.WriteLine("[look] " + (c is DamageNum ? "damage " + Shown(c) : c.name) + " at " + At(c.transform));
    }

    // The digits a damage number shows: its rows' sprites are named by digit.
    static string Shown(Component c)
    {
        string s = "";
        foreach (Transform t in c.transform)
        {
            SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            if (r.enabled && r.sprite) s += r.sprite.name[r.sprite.name.Length - 1];
        }
        return s;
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

    // Info with the UI it reads, for a scene of this place; its camera is the scene's main camera.
    static Info NewInfo(GameObject cam, Info.Place place)
    {
        GameObject io = New("Info", NewButtonUI());
        Info info = io.AddComponent<Info>();
        info.place = place;
        AdMob ad = io.AddComponent<AdMob>();
        info.exptable = NewEXP(io);
        info.exptable_enemy = NewEXP(io);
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
        info.adsWindow = New("AdsWindow", ui, false);
        ad.nowloading = Add<Text>("Loading", info.adsWindow.transform);
        ad.timeoutButton = NewButton("Close", info.adsWindow.transform, ad.OnTimeOut).gameObject;
        ad.buttonText = Add<Text>("Text", ad.timeoutButton.transform);
        info.roolDebug = NewDebugEntry(RollFrames(ui));
        return info;
    }

    // Experience by level and by floor, each the square of its part of the range: the first levels
    // come after a few kills, and a floor's enemies keep the level they had on a straight rise.
    static EXP NewEXP(GameObject go)
    {
        EXP exp = go.AddComponent<EXP>();
        exp.curveLVAndEXP.AddKey(new Keyframe(0, 0, 0, 0));
        exp.curveLVAndEXP.AddKey(new Keyframe(1, 1, 2, 2));
        exp.curveFloorAndLV.AddKey(new Keyframe(0, 0, 0, 0));
        exp.curveFloorAndLV.AddKey(new Keyframe(1, 1, 2, 2));
        return exp;
    }

    // A menu (the title's, the pause menu): it rolls open over its entries, which it instantiates
    // under its own parent; left and right repeat while held, and its buttons move and select.
    static Menu NewMenu(string name, Transform parent, SpriteArray frames)
    {
        Roll2 roll = Roll(New(name, parent, false), frames);
        Menu menu = roll.gameObject.AddComponent<Menu>();
        menu.roll = roll;
        menu.key = roll.GetComponent<Key2>();
        menu.key.isNoPPP_L = menu.key.isNoPPP_R = false;
        menu.text = Add<Text>("Text", roll.data.transform);
        menu.iconPos = (RectTransform)New("Icons", roll.data.transform).transform;
        menu.button = New("Button", roll.data.transform);
        NewButton("Left", menu.button.transform, () => menu.ButtonIndexAdd(-1));
        NewButton("Right", menu.button.transform, () => menu.ButtonIndexAdd(1));
        NewButton("Select", menu.button.transform, menu.ButtonSelect);
        menu.instantParent = New("Entries", parent).transform;
        return menu;
    }

    // A menu entry template: hidden until its menu opens it, with the id of its title text.
    static Roll2 Entry(string name, int textID, SpriteArray frames)
    {
        GameObject go = Host.NewPrefab(name);
        go.SetActive(false);
        go.AddComponent<TitleTextID>().textID = textID;
        return Roll(go, frames);
    }

    // The frames a canvas's rolls open with, made once a canvas.
    static SpriteArray RollFrames(Transform canvas)
    {
        Transform made = canvas.Find("RollFrames");
        if (made) return made.GetComponent<SpriteArray>();
        SpriteArray frames = Add<SpriteArray>("RollFrames", canvas);
        frames.sprite = Sprites("roll", 4);
        return frames;
    }

    // A trigger standing on the object's position, out of the casts for blocks and columns.
    static GameObject Trigger(GameObject go, float width, float height)
    {
        go.layer = Layer("Ignore Raycast");
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, height / 2);
        return go;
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
