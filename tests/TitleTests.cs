using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The title's jobs, through the title as the start builds it and its typed commands.
public class TitleTests : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "title-test-" + Guid.NewGuid() + ".prefs");

    public TitleTests() => Host.Reset();

    public void Dispose()
    {
        Host.Reset();
        File.Delete(prefs);
    }

    // A start on the test's prefs file, through the logo to the title, with its menu opened.
    void Start() => PlayTests.OpenTitle(prefs);

    // The next start: the prefs written, the engine emptied.
    void Restart()
    {
        Host.Quit();
        Host.Reset();
        Start();
    }

    // Moves the open menu to the entry named and opens it.
    static T Open<T>(string entry) where T : Component
    {
        Menu menu = Host.Components<Menu>()[0];
        int at = Array.FindIndex(menu.rolls, r => r.name == entry + "(Clone)");
        while (menu.index != at) Example.Press(menu.index < at ? "right" : "left");
        Example.Press("up");
        return Host.Components<T>()[0];
    }

    // What the commands write to the log.
    static string Log(params string[] commands)
    {
        TextWriter screen = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { foreach (string c in commands) Example.Command(c); }
        finally { Console.SetOut(screen); }
        return log.ToString();
    }

    [Fact]
    public void SettingsAreSavedAndReappliedByTheNextStart()
    {
        Start();
        Open<MenuSetting_new>("Settings");
        Log("tap Game", "set Difficulty 0", "tap Sound", "set Music 4", "tap Language", "set Language 1");
        Restart();
        Assert.Equal(0, Info.difficultyVol);
        Assert.Equal(1f, Sound.audioSource[0].volume);     // music at level 4 of 4
        Assert.Equal(1, Info.languageType);
        Open<MenuSetting_new>("Settings");                  // opened with the second language saved
    }

    [Fact]
    public void ACharacterIsUnlockedOnlyForItsPointsAndStartsARunWithIt()
    {
        Start();
        int need = DataBase.dataPlayer[2].needpoint;
        Info.main.pointData.point = need - 1;
        MenuChar chars = Open<MenuChar>("Characters");
        string first = chars.textName.text;
        Example.Press("right");     // the second character, locked
        Assert.Equal(DataBase.dataPlayer[2].name.GetText(), chars.textName.text);
        Assert.NotEqual(first, chars.textName.text);
        Assert.Equal(DataBase.GetDataText(DataBase.dataPlayer[2].comment), chars.textComment.text);
        Assert.True(chars.textPoint.isActiveAndEnabled);        // its cost, and not "Unlocked"
        Assert.False(chars.textUnlocked.isActiveAndEnabled);
        Example.Press("up");        // refused
        Assert.False(chars.start.gameObject.activeSelf);

        Info.main.pointData.point = need;
        Example.Press("left");
        Example.Press("right");
        Example.Press("up");        // offers the unlock
        Example.Press("up");        // unlocks
        Assert.Equal(0, Info.main.pointData.point);
        Example.Press("up");        // offers the start
        Example.Press("up");        // starts
        Example.Frames(300);
        Assert.True(SceneManager.GetSceneByName("Play").IsValid());

        Restart();
        Assert.Equal(2, Info.main.playerID);
        Assert.True(Info.main.pointData.charLock[1]);
        Assert.Equal(0, Info.main.pointData.point);
    }

    [Fact]
    public void ASavedRunIsOfferedAndContinuedAfterTheInterstitial()
    {
        PlayerPrefs.SetInt("playerID", 2);      // a run was started
        Start();
        MenuChar chars = Open<MenuChar>("Characters");
        Assert.True(chars.tudukeruRoll.activeInHierarchy);
        Log("right", "up");         // no
        Assert.False(chars.tudukeruRoll.activeInHierarchy);
        Assert.True(chars.key.enabled);

        Restart();
        Open<MenuChar>("Characters");
        string log = Log("up", "wait 300");     // yes
        Assert.Contains("RequestInterstitial", log);    // the ad was shown and closed; the next loads
        Assert.True(SceneManager.GetSceneByName("Play").IsValid());
    }

    [Fact]
    public void TheProfileNameIsCutTo16BytesAndShownOnTheNextStart()
    {
        Start();
        Open<MenuProfile>("Profile");
        Log("set Input a名前はとても長い名前");     // 1 + 2 x 10 bytes
        PlayerPrefs.SetInt("best", 7);
        Info.main.totalTime = 3720;         // kept as the title closes
        Restart();
        MenuProfile profile = Open<MenuProfile>("Profile");
        Assert.Equal("a名前はとても長", profile.enterName.text);   // 15 bytes: one more character passes 16
        Assert.Equal("7F", profile.bestF.text);
        Assert.Equal("1" + DataBase.GetDataText(770) + "2" + DataBase.GetDataText(771), profile.playTime.text);
    }

    [Fact]
    public void TheHistoryListsTheKeptRunsInTheirOrder()
    {
        Start();
        MenuHistory history = Open<MenuHistory>("History");
        Assert.Equal(new[] { DataBase.GetDataText(700).Split('@')[0] + "|" }, Rows(history));
        Info.main.history.Insert(0, "run 1@Fell");      // as a run's result keeps it
        Info.main.history.Insert(0, "run 2@Crushed");
        Info.main.SaveHistory();
        Restart();
        history = Open<MenuHistory>("History");
        Assert.Equal(new[] { "run 2|Crushed", "run 1|Fell" }, Rows(history));
    }

    static List<string> Rows(MenuHistory history)
    {
        var rows = new List<string>();
        foreach (Transform row in history.parent)
            if (row.gameObject.activeSelf)
                rows.Add(row.Find("Text").GetComponent<Text>().text + "|" + row.Find("Text_Dead").GetComponent<Text>().text);
        return rows;
    }

    [Fact]
    public void InfoAndReviewTapsOpenTheirAddresses()
    {
        PlayerPrefs.SetInt("best", 9);      // the review entry shows from the 9th floor on
        Start();
        MenuInfo info = Open<MenuInfo>("Info");
        Assert.Equal(DataBase.GetDataText(1302), info.siteText.text);
        string log = Log("tap Site", "tap SNS", "tap Privacy", "down");
        Open<MenuReview>("Review");
        log += Log("tap Review");
        foreach (string url in new[] { DataBase.baseSiteURL, DataBase.baseTwitterURL, DataBase.basePrivacyURL, DataBase.baseURLAndroid })
            Assert.Contains("OpenURL: " + url + "\n", log);
    }

    [Fact]
    public void ShareSendsTheShareTextThroughTheDevice()
    {
        Start();
        Open<MenuSNS>("Share");
        string log = Log("tap Share");
        Assert.Contains("startActivity android.content.Intent: " + Info.main.ReplaceText(DataBase.GetDataText(1200)) + "\n", log);
    }
}
