using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tower's end from the start: the debug menu, the boss floor, the fall, the staff roll and the
// return to the title.
public class BossTests
{
    static string Scene() => SceneManager.GetSceneAt(0).name;

    static bool Shown(string text) => Host.Components<Text>().Exists(t => t.isActiveAndEnabled && t.text == text);

    // A test in a run started with the tables' debug flag set (as --debug sets it), its pause
    // menu opened on the debug entry, the last; the flag and invincibility are cleared after it.
    static void InDebug(System.Action<string> test) => PlayTests.Run(prefs =>
    {
        try
        {
            PlayTests.StartRun(prefs);
            DataBase.baseDebugMenu = 1;
            Example.Command("menu");
            Menu menu = Info.main.gameMenu2;
            while (menu.index < menu.rolls.Length - 1) Example.Press("right");
            Example.Command("up");
            test(prefs);
        }
        finally
        {
            DataBase.baseDebugMenu = 0;
            Info.muteki = false;
        }
    });

    // The level, gold and point buttons: the values shown, the points kept.
    [Fact]
    public void TheDebugButtonsRaiseTheLevelGoldAndPoints() => InDebug(prefs =>
    {
        Player pc = Info.main.pc;
        int lv = (int)pc.LV, gold = pc.Gold, point = Info.main.pointData.point;
        foreach (string tap in new[] { "Lv+1", "Gold+100", "Point+100" }) Example.Command("tap " + tap);
        Assert.Equal(lv + 1, pc.LV);
        Assert.Equal(gold + 100, pc.Gold);
        MenuDebug md = Host.Components<MenuDebug>()[0];
        Assert.Equal(new[] { "" + (lv + 1), "" + (gold + 100), "" + (point + 100) }, new[] { md.textLv.text, md.textGold.text, md.textPoint.text });
        Host.Quit();
        Host.Reset();
        Example.Boot(prefs);
        Example.Frames(60);
        Assert.Equal(point + 100, Info.main.pointData.point);
    });

    // A floor chosen from the pause menu: its blocks fall once its wait is over.
    [Fact]
    public void AFloorChosenFromThePauseMenuDropsBlocks() => InDebug(prefs =>
    {
        Example.Command("tap Floor+1");
        Example.Command("tap FloorOK");
        PlayTests.Until(() => Info.main && Info.main.GetF() == 1 && Host.Components<Block>().Count > 0, 60 * 30);
        Assert.Equal(1, Info.main.GetF());
        Assert.NotEmpty(Host.Components<Block>());
    });

    // The trial's end (FallBlock.endFloor, 5F): no block falls there and its line shows.
    [Fact]
    public void TheTrialEndsOnItsFloor() => InDebug(prefs =>
    {
        foreach (string tap in new[] { "Floor+1", "Floor+1", "Floor+1", "Floor+1", "FloorOK" }) Example.Command("tap " + tap);
        PlayTests.Until(() => Info.main && Info.main.fall.endText.activeSelf, 60 * 30);
        Assert.Equal(4, FillIn.Floor);
        Assert.True(Shown("The trial ends here. Thank you for playing!"));
        Example.Frames(600);
        Assert.Empty(Host.Components<Block>());
    });

    [Fact]
    public void TheDebugFloorLeadsToTheBossWhoseDeathDropsThePlayerIntoTheFall() => InDebug(prefs =>
    {
        Example.Command("set Invincible 1");
        foreach (string tap in new[] { "Floor+10", "Floor+10", "Floor+10", "FloorOK" }) Example.Command("tap " + tap);
        PlayTests.Until(() => Scene() == "Play" && Info.main && Info.main.GetF() == 29, 600);
        Info.main.pc.gameObject.SetActive(false);    // time runs on to BossGo (as in RiseOneFloor)
        PlayTests.Until(() => Scene() == "Boss" && Info.main.pc, 60 * 30);
        Example.Frames(120);
        Assert.True(Shown("???"));      // the place's name roll

        Enemy boss = Host.Components<Enemy>().Single(e => e.isBoss);
        Assert.Equal(DataBase.dataEnemy[90].name.GetText(), boss.charName.GetText());
        boss.Damage(Info.main.pc.gameObject, 1e6f);
        PlayTests.Until(() => Info.main.isFall, 600);
        Vector3 cam = Camera.main.transform.position;
        Example.Frames(2);
        Assert.NotEqual(cam, Camera.main.transform.position);   // shaking
        PlayTests.Until(() => Scene() == "Fall", 60 * 20);
        Assert.Equal(1, PlayerPrefs.GetInt("isFallFlag"));
    });

    [Fact]
    public void TheFallEndsInTheStaffRollTheResultAndTheTitleWithTheRunReset() => PlayTests.Run(prefs =>
    {
        Host.Reset();
        // A run saved as it fell: the title's continue leads back to the fall.
        PlayerPrefs.SetInt("playerID", 2);
        PlayerPrefs.SetInt("isFallFlag", 1);
        PlayTests.OpenTitle(prefs);
        Example.Press("right");     // Characters
        Example.Press("up");
        Example.Command("up");      // continue
        PlayTests.Until(() => Scene() == "Fall" && Info.main && Info.main.pc, 600);
        Player pc = Info.main.pc;
        float x = pc.transform.position.x;
        Example.Command("right 10");
        Assert.True(pc.transform.position.x > x + 20);
        FallMain fall = Host.Components<FallMain>()[0];
        // A chest rising in the player's way opens.
        PlayTests.Until(() => Host.Components<FallBody>().Exists(f => f.chest), 600);
        FallBody chest = Host.Components<FallBody>().Find(f => f.chest);
        pc.transform.position = new Vector3(chest.transform.position.x, pc.transform.position.y);
        PlayTests.Until(() => chest.GetComponent<SpriteRenderer>().sprite == chest.chestOpen, 300);
        Assert.Equal(chest.chestOpen, chest.GetComponent<SpriteRenderer>().sprite);
        PlayTests.Until(() => fall.fadeImage.color.a == 1, 60 * 30);    // the white flash
        Assert.True(FallMain.isWhite);      // the finish was reached
        Assert.True(Shown(DataBase.dataStaff[1].text.GetText()));
        Example.Command("down 150");        // attack held: the roll rises to its end faster
        Assert.False(Info.main.IsMovie);

        Example.Command("tap StaffRoll");
        Result result = Info.main.rollResult.GetComponent<Result>();
        Assert.Equal(DataBase.GetDataText((int)Message.MessageType.Clear), result.death.text);
        Example.Command("tap Result");
        PlayTests.Until(() => Scene() == "NewTitle", 600);
        Assert.Equal(0, PlayerPrefs.GetInt("isFallFlag"));
        Assert.Equal(0, PlayerPrefs.GetInt("playerID"));
        Assert.False(Info.main.isPlayerOK);     // the title offers no continue
    });

    [Fact]
    public void ADebugListRowChosenWithOKGivesThatItemOrCharacter() => InDebug(prefs =>
    {
        Example.Command("set Items 12");    // the item list scrolled to its 12th row
        Example.Command("tap 022");
        Example.Command("tap ItemsOK");
        Assert.Contains(22, ItemList.itemNum);
        Example.Command("tap 003");
        Example.Command("tap CharactersOK");
        Assert.Equal(3, Info.main.playerID);
        Assert.Equal(3, Info.main.pc.tempID);
    });

    // Mend: Info.dbgcharID keeps the chosen row, so the list reopened selects it again.
    [Fact]
    public void TheCharacterListReopenedKeepsTheChosenCharacter() => InDebug(prefs =>
    {
        Example.Command("tap 003");
        Example.Command("tap CharactersOK");
        Example.Command("down");    // the entry closes
        Example.Command("up");      // and opens again
        Example.Command("tap CharactersOK");
        Assert.Equal(3, Info.main.playerID);
    });
}
