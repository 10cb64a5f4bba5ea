using NCMB;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Death and after, from the start: the game over, the result and the taps that answer it (retry,
// home, the grave), graves of earlier runs and offerings, through the ads' stand-ins.
public class DeathTests
{
    // The player falls to a blow through the game's own Damage; it returns once the result is open
    // and takes a tap.
    static Result Die(Player pc)
    {
        pc.Damage(pc.gameObject, 9999);
        PlayTests.Until(() => Info.main.rollResult.GetComponent<Roll2>().data.activeSelf, 60 * 20);
        Example.Frames(150);
        return Info.main.rollResult.GetComponent<Result>();
    }

    static Player NextRun()
    {
        PlayTests.Until(() => Info.main && Info.main.pc && !Info.main.pc.GetDeath() && !Info.main.IsResult, 600);
        Example.Frames(120);
        return Info.main.pc;
    }

    [Fact]
    public void ADeathShowsTheResultAndHomeListsTheRunInTheTitlesHistory() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        pc.GetCoin(50);
        Result result = Die(pc);
        string cause = DataBase.GetDataText((int)Message.MessageType.Kill);
        Assert.Equal(cause, result.death.text);
        Assert.Equal("50", result.gold.text);
        Assert.StartsWith("1F ", result.floor.text);    // the text after the floor keeps its space
        Assert.True(Info.main.imageGameOver.enabled);

        Example.Command("tap Result");
        Example.Command("tap Cancel");      // no retry
        Example.Command("tap Cancel");      // no grave: home
        PlayTests.Until(() => SceneManager.GetSceneAt(0).name == "NewTitle", 600);
        Example.Frames(60);
        Example.Press("up");
        Menu menu = Host.Components<Menu>().Find(m => m.isActiveAndEnabled);
        while (menu.rolls[menu.index].GetComponent<MenuHistory>() == null) Example.Press("right");
        Example.Press("up");
        Assert.Contains(Host.Components<Text>(), t => t.isActiveAndEnabled && t.name == "Text_Dead" && t.text == cause);
    });

    [Fact]
    public void ARetryAfterTheRewardedAdStartsWithTheBonusLife() => PlayTests.Run(prefs =>
    {
        Player pc = PlayTests.StartRun(prefs);
        pc.hp = 5;
        Info.main.SavePlayerData();     // saved weak: the bonus is offered
        Die(pc);
        Example.Command("tap Result");
        Example.Command("tap OK");          // retry
        Example.Command("tap Watchad");     // the bonus, after the ad
        Example.Command("tap Cancel");      // no grave
        pc = NextRun();
        Assert.Equal(2, Info.left);
        Assert.Equal(0, Info.main.GetF());
        Assert.Equal(pc.GetHpMax(), pc.hp);
    });

    [Fact]
    public void ASavedGraveStandsOnItsFloorInTheNextRunAndAnOfferingGivesEXP() => PlayTests.Run(prefs =>
    {
        try
        {
            Die(PlayTests.StartRun(prefs));
            Example.Command("tap Result");
            Example.Command("tap OK");      // retry
            Example.Command("tap OK");      // a grave, after the ad
            Player pc = NextRun();
            Grave grave = Host.Components<Grave>().Find(g => g.gameObject.activeInHierarchy);
            Assert.Equal(Info.main.myname, grave.username.text);
            Assert.Equal(Info.main.myname + " " + DataBase.dataText[1000 + (int)Message.MessageType.Kill].text.GetText(), grave.text);

            // Touching it tells its message; an offering there (what the bag's offer does) raises
            // a soul, and catching it gives EXP.
            Example.Frames(120);
            pc.transform.position = grave.transform.position;
            Example.Frames(10);
            Assert.Contains(Host.Components<Text>(), t => t.isActiveAndEnabled && t.text == grave.text);
            Assert.True(pc.isHitGrave);
            ItemList.main.SetDrop(0);
            pc.GraveOsonae();
            float exp = pc.totalEXP;
            Example.Frames(10);                 // the soul rises
            Example.Command("up 10");
            Assert.True(pc.totalEXP > exp);
        }
        finally
        {
            // The store lasts while the process runs: the graves go for the other tests.
            foreach (GraveData g in GraveOnline.graveList)
                new NCMBObject(DataBase.baseNCMBClassName) { ObjectId = g.id, ["Cause"] = 0 }.SaveAsync();
            GraveOnline.oneLoad = false;
        }
    });
}
