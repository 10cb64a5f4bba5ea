// The title scene (Scenes/NewTitle): its menu and the menu's entries.
using UnityEngine;
using UnityEngine.UI;

public static partial class Example
{
    // The title scene: DataBase, the camera, Info with its UI and FillIn, the shared scenes' loader,
    // the title and its menu with the menu's entries (templates the menu instantiates).
    static void BuildTitle()
    {
        // DataBase is made before anything else in the scene, so its tables are set and it wakes
        // before Info, the menus and the entries are built.
        NewDataBase();
        GameObject cam = New("Main Camera");
        // The tag is what Unity's Camera.main looks for, so this camera is the scene's main camera
        // that NewInfo hands its CameraControl to.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        // Place.none marks the title as no place of a run; NewInfo also puts the on-screen keys'
        // row (NewButtonUI) beside Info, so the typed keys reach the title too.
        NewInfo(cam, Info.Place.none);
        NewFillIn(cam.transform, null);
        // The title adds its own loader of the shared scenes as the logo scene does.
        New("SceneCtrlLoad").AddComponent<SceneCtrlLoad>();

        Transform canvas = New("Canvas").transform;
        GameObject to = New("Title", canvas);
        NewTitle title = to.AddComponent<NewTitle>();
        title.key = to.AddComponent<Key2>();
        // This door to the tower sits on the title object; StartEntry hands it to the normal
        // menu's Start as GameStart.nextScene.
        NextSceneVer2 toPlay = to.AddComponent<NextSceneVer2>();
        toPlay.isNextFlag = true;
        toPlay.nextScene = SceneCtrl.SceneType.Play;
        title.titleImages = New("TitleImages", canvas);
        title.title = Add<Image>("Logo", title.titleImages.transform).rectTransform;
        title.startPanel = New("StartPanel", canvas);

        // Each later RollFrames call on this canvas finds the "RollFrames" child and returns it,
        // so every roll in the title shares one SpriteArray.
        SpriteArray frames = RollFrames(canvas);
        // A new player's first key opens rollMenuTutorial, whose Start goes to the prologue and the
        // tutorial (Scenes/Title); once they are seen it opens rollMenu, whose Start goes to the tower.
        Menu first = NewMenu("MenuTutorial", canvas, frames), menu = NewMenu("Menu", canvas, frames);
        first.isClose = menu.isClose = false;       // the title's menu stays open
        first.snsTextID = menu.snsTextID = 1200;
        title.rollMenu = menu.roll;
        title.rollMenuTutorial = first.roll;
        NextSceneVer2 toPrologue = New("Prologue", canvas).AddComponent<NextSceneVer2>();
        toPrologue.isNextFlag = true;
        toPrologue.nextScene = SceneCtrl.SceneType.Title;
        menu.prefabs = new[] { StartEntry(toPlay), Characters(menu, frames), Settings(frames), History(frames), About(frames), Profile(frames) };
        // Clone copies only the array, so the two menus share the Settings, History, About and
        // Profile templates. Start gets its own copy because it leads to the prologue, and
        // Characters because its MenuChar points back at its own menu.
        first.prefabs = (GameObject[])menu.prefabs.Clone();
        first.prefabs[0] = StartEntry(toPrologue);
        first.prefabs[1] = Characters(first, frames);
        // Each menu gets one rolls slot per template, six here; first's slots use menu's length,
        // which is the same because the clone keeps it.
        menu.rolls = new GameObject[menu.prefabs.Length];
        first.rolls = new GameObject[menu.prefabs.Length];

        // What the auto-start after the tutorial slides into place.
        title.back2 = Add<Image>("Back2", title.titleImages.transform).rectTransform;
        title.back = Add<Image>("Back", title.titleImages.transform).rectTransform;
        title.moon = Add<Image>("Moon", title.titleImages.transform).rectTransform;
        title.tower = Add<Image>("Tower", title.titleImages.transform).rectTransform;
        title.front = Add<Image>("Front", title.titleImages.transform).rectTransform;
        title.front2 = Add<Image>("Front2", title.titleImages.transform).rectTransform;
        Rise(title);

        // Share and Review are given to both menus apart from prefabs; their title ids 1606 and
        // 1607 follow the 1600 to 1605 of the six entries.
        Roll2 sns = Entry("Share", 1606, frames);
        MenuSNS ms = sns.gameObject.AddComponent<MenuSNS>();
        ms.main = sns;
        ms.tweetMain = Add<Text>("Text", sns.data.transform);
        // The button's label is a child Text of the "Share" object, so "tap Share" finds it by
        // object name as well as by label.
        ms.tweetButton = Add<Text>("Text", NewButton("Share", sns.data.transform, ms.OnTweet).transform);
        menu.tweet = first.tweet = sns.gameObject;

        Roll2 review = Entry("Review", 1607, frames);
        MenuReview mr = review.gameObject.AddComponent<MenuReview>();
        mr.main = review;
        mr.tweetMain = Add<Text>("Text", review.data.transform);
        mr.tweetButton = Add<Text>("Text", NewButton("Review", review.data.transform, mr.OnReview).transform);
        menu.review = first.review = review.gameObject;
    }

    // The menu's Start: it goes through the door to the scene given.
    static GameObject StartEntry(NextSceneVer2 next)
    {
        GameObject start = Host.NewPrefab("Start");
        // Hidden like Entry's templates, so the template itself never runs; the menu shows the
        // copies it instantiates.
        start.SetActive(false);
        start.AddComponent<TitleTextID>().textID = 1600;
        start.AddComponent<GameStart>().nextScene = next;
        return start;
    }

    /// <summary>
    /// Built once per menu, so each copy's MenuChar holds the menu that opened it.
    /// </summary>
    static GameObject Characters(Menu menu, SpriteArray frames)
    {
        Roll2 roll = Entry("Characters", 1601, frames);
        Transform d = roll.data.transform;
        MenuChar mc = roll.gameObject.AddComponent<MenuChar>();
        // The entry's own door to the tower, separate from the title's toPlay and from the
        // continue panel's goOn.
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
        mc.textPoint = Add<Text>("Point", mc.objLock.transform);
        mc.textStatus = Add<Text>("Status", d);
        mc.textUnlocked = Add<Text>("Unlocked", mc.objUnlock.transform);
        mc.textComment = Add<Text>("Comment", d);
        // The entry keeps only the choice's Roll2; its MenuChoose stays reachable through that
        // object.
        mc.start = Choose("Choose", d, frames).GetComponent<Roll2>();

        // The continue panel: it wakes with the entry's content and offers a saved run.
        MenuCharJoint joint = New("Joint", d).AddComponent<MenuCharJoint>();
        NextSceneVer2 goOn = joint.gameObject.AddComponent<NextSceneVer2>();
        goOn.isNextFlag = true;
        goOn.nextScene = SceneCtrl.SceneType.Play;
        joint.key2 = mc.key;
        // One inactive object serves as both the joint's back panel and MenuChar's continue roll,
        // so either script showing it shows the other's panel too.
        joint.rollContinueBack = mc.tudukeruRoll = New("Continue", d, false);
        joint.rollContinue = Roll(New("Ask", mc.tudukeruRoll.transform, false), frames);
        joint.startText = Add<Text>("Text", joint.rollContinue.data.transform);
        joint.startText2 = Add<Text>("Run", joint.rollContinue.data.transform);
        joint.choose = Choose("Choose", mc.tudukeruRoll.transform, frames);
        joint.rollChoose = joint.choose.GetComponent<Roll2>();
        // The joint keeps two keys: key2 is the entry's own, mykey2 is the yes/no choice's.
        joint.mykey2 = joint.choose.key;
        return roll.gameObject;
    }

    // A choice of two (left and right) that rolls open.
    static MenuChoose Choose(string name, Transform parent, SpriteArray frames)
    {
        // The choice starts hidden; Roll gives it an Image, a Roll2, an inactive "Data" child and
        // a Key2.
        Roll2 roll = Roll(New(name, parent, false), frames);
        MenuChoose choose = roll.gameObject.AddComponent<MenuChoose>();
        choose.key = roll.GetComponent<Key2>();
        choose.arrow = New("Arrow", roll.data.transform);
        choose.leftText = Add<Text>("Left", roll.data.transform);
        choose.rightText = Add<Text>("Right", roll.data.transform);
        return choose;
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
        // The layout group stacks the rows MenuSetting_new makes from mainField, one under
        // another.
        ms.content.gameObject.AddComponent<VerticalLayoutGroup>();
        ms.parent = ms.content;
        ms.mainField = New("Field", ms.content);
        Add<Text>("Text", Add<Button>("MainButton", ms.mainField.transform).transform);
        // The dropdown has no Text of its own, so Named falls back to its parent "Unit" text. If
        // that unit reads "Sound Effect", "set soundeffect 1" finds it, since both sides lose
        // spaces and case.
        Add<Dropdown>("Dropdown", Add<Text>("Unit", New("SubField", ms.mainField.transform).transform).transform);
        Slider slider = Add<Slider>("Slider", Add<Text>("Unit", New("SubFieldSlider", ms.mainField.transform).transform).transform);
        // With the slider's default minimum of 0, values run from 0 to 4; "set NAME 3" stores 3,
        // and "set NAME 2.5" stores 2.5 unless the slider rounds to whole numbers.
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
        // "Unit" is the row template MenuHistory fills under "List", with one text for a run and
        // one for its death.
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
        // Each link's label is a child Text of its button, so a tap can name the button or its
        // shown label.
        mi.siteText = Add<Text>("Text", NewButton("Site", d, mi.OnSite).transform);
        mi.twitterText = Add<Text>("Text", NewButton("SNS", d, mi.OnTwitter).transform);
        mi.privacyText = Add<Text>("Text", NewButton("Privacy", d, mi.OnPrivacy).transform);
        mi.copylightText = Add<Text>("Copyright", d);
        return roll.gameObject;
    }

    static GameObject Profile(SpriteArray frames)
    {
        Roll2 roll = Entry("Profile", 1605, frames);
        Transform d = roll.data.transform;
        MenuProfile mp = roll.gameObject.AddComponent<MenuProfile>();
        mp.input = Add<InputField>("Input", d);
        // Set invokes onEndEdit after writing the text, so "set Input some name" reaches EnterName
        // with "some name", spaces kept, as the end of a touch edit would.
        Host.AddPersistentListener(mp.input.onEndEdit, mp.EnterName);
        mp.enterName = Add<Text>("Name", d);
        mp.titleName = Add<Text>("NameTitle", d);
        mp.titlePlayTime = Add<Text>("PlayTimeTitle", d);
        mp.titlePlayTime2 = Add<Text>("PlayTime2Title", d);
        mp.titleBestF = Add<Text>("BestTitle", d);
        mp.playTime = Add<Text>("PlayTime", d);
        mp.playTime2 = Add<Text>("PlayTime2", d);
        // The best floor shown here is the value Look prints as "best".
        mp.bestF = Add<Text>("Best", d);
        return roll.gameObject;
    }
}
