using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tower (Scenes/Play) as the start builds it, reached from the title's Start. Its helpers
// (Run, OpenTitle, Land, StartRun, Until, RiseOneFloor) serve the other tests of a run.
public class PlayTests
{
    internal static string NewPrefs() => Path.Combine(Path.GetTempPath(), "play-test-" + Guid.NewGuid() + ".prefs");

    internal static void Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Example.Frames(1);
    }

    // A start on the prefs file, through the logo to the title, with its menu opened by a key.
    internal static void OpenTitle(string prefs)
    {
        Example.Boot(prefs);
        Example.Frames(60);
        Example.Press("up");
    }

    // A landed object of the tower's kind (its block's template), of that id, where it is put.
    internal static GameObject Land(Block.Type type, int id, Vector3 at)
    {
        GameObject go = UnityEngine.Object.Instantiate(Info.main.fall.block[(int)type].GetComponent<Block>().change, at, Quaternion.identity);
        Block.SetTempID(id, type, go, "");
        return go;
    }

    // A start on the prefs file, through the title's menu and its Start to the tower; it returns
    // once the floor is shown, with the player away from where a door may have appeared.
    internal static Player StartRun(string prefs)
    {
        Host.Reset();
        PlayerPrefs.SetInt("isLoadTutorial", 1);    // the tutorial seen: Start goes to the tower
        OpenTitle(prefs);
        Example.Press("up");    // Start
        Until(() => Info.main && Info.main.pc, 600);
        Example.Frames(150);
        Example.Command("right 60");
        return Info.main.pc;
    }

    // The player leaves the blocks' way until the floor's rows have filled and it has risen.
    internal static void RiseOneFloor(Player pc)
    {
        pc.gameObject.SetActive(false);
        Until(() => Info.main.GetF() == 1, 60 * 200);
        Example.Frames(180);
    }

    internal static void Run(Action<string> test)
    {
        string prefs = NewPrefs();
        try { test(prefs); }
        finally
        {
            Host.Reset();
            File.Delete(prefs);
        }
    }

    [Fact]
    public void AHeldKeyMovesThePlayerAndUpJumps() => Run(prefs =>
    {
        Player pc = StartRun(prefs);
        Vector3 at = pc.transform.position;
        Example.Command("right 30");
        Assert.True(pc.transform.position.x > at.x + 20);
        Example.Press("up");
        Assert.True(pc.transform.position.y > at.y + 64);
        Example.Frames(120);
        Assert.Equal(at.y, pc.transform.position.y, 1);
    });

    [Fact]
    public void ADoorLeadsToItsScene() => Run(prefs =>
    {
        StartRun(prefs);
        Info.main.door.NewDoor(DataBase.baseFloorTime2, 1);    // a shop door in the player's part of the floor
        Example.Command("left 30");                             // a step back onto it
        Example.Press("up");
        Until(() => SceneManager.GetSceneAt(0).name != "Play", 300);
        Assert.Equal("Shop", SceneManager.GetSceneAt(0).name);
    });

    [Fact]
    public void TheFloorRisesAsRowsFillAndTheBestFloorIsSaved() => Run(prefs =>
    {
        Player pc = StartRun(prefs);
        float camera = Camera.main.transform.position.y;
        RiseOneFloor(pc);
        Assert.Equal(1, FillIn.Floor);
        Assert.Equal(camera + 4 * 32, Camera.main.transform.position.y, 0);
        Assert.Equal(2, PlayerPrefs.GetInt("best"));
        Assert.Contains(Host.Components<UnityEngine.UI.Text>(), t => t.isActiveAndEnabled && t.text == "2F");   // the floor's name
    });

    [Fact]
    public void AQuitRunContinuesOnItsFloor() => Run(prefs =>
    {
        Player pc = StartRun(prefs);
        pc.GetCoin(50);
        pc.hp = 20;
        RiseOneFloor(pc);
        Host.Quit();

        pc = StartRun(prefs);
        Assert.Equal(1, Info.main.GetF());
        Assert.Equal(50, pc.myCoin);
        Assert.Equal(20, (int)pc.hp);
        Assert.True(pc.JumpGroundCheck());
        Assert.Equal(FillIn.main.GetFloorPosY() + 32, pc.transform.position.y, 1);
    });

    // Mends: super-cool time (difficulty 0) goes on while attack is held.
    [Fact]
    public void ReleasingJumpWhileAttackIsHeldKeepsTheWorldMoving() => Run(prefs =>
    {
        StartRun(prefs);
        Info.difficultyVol = 0;
        Info.main.PushDownD();
        Example.Press("up");
        Assert.Equal(1f, Time.timeScale);
        Info.main.PushUpD();
        Example.Frames(2);
        Assert.Equal(0f, Time.timeScale);
    });

    [Fact]
    public void ALevelUpWhileAttackIsHeldKeepsTheWorldMoving() => Run(prefs =>
    {
        Player pc = StartRun(prefs);
        Info.difficultyVol = 0;
        Info.main.PushDownD();
        pc.AddEXP(1000);
        Example.Frames(150);
        Assert.Equal(1f, Time.timeScale);
        Info.main.PushUpD();
    });

    [Fact]
    public void ThePandoraBoxDueOnTheFirstFloorFalls() => Run(prefs =>
    {
        Info.pandoraRate = 0;   // none by the stage's rate: only the one due
        try
        {
            Player pc = StartRun(prefs);
            pc.gameObject.SetActive(false);
            Until(() => Host.Components<Block>().Exists(b => b.type == Block.Type.pandora), 60 * 60);
            Assert.Contains(Host.Components<Block>(), b => b.type == Block.Type.pandora);
        }
        finally { Info.pandoraRate = 1; }
    });
}
