using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The prologue and the tutorial (Scenes/Title) as the start builds it, reached by a new player's
// Start on the title.
public class TutorialTests
{
    // The tutorial's title sets the title's auto-start (a static) for the return; a test that stops
    // inside the tutorial clears it.
    static void Run(Action<string> test) => PlayTests.Run(prefs =>
    {
        try { test(prefs); }
        finally { NewTitle.autoStartFlag = false; }
    });

    // A new player's start through the title's Start and the prologue; it returns once the player
    // can walk the tutorial's floor.
    static Player StartTutorial(string prefs)
    {
        Host.Reset();
        PlayTests.OpenTitle(prefs);
        Example.Press("up");    // Start
        PlayTests.Until(() => GameObject.Find("Controls"), 1200);
        Assert.Equal("Title", SceneManager.GetSceneAt(0).name);
        Example.Frames(90);
        return Info.main.pc;
    }

    static Tutorial Spot(string name) => Host.Components<Tutorial>().Find(t => t.name == name);

    [Fact]
    public void ASpotOpensItsPopupWhichStopsPlayUntilATap() => Run(prefs =>
    {
        Player pc = StartTutorial(prefs);
        Example.Command("right 120");       // onto the first spot
        Roll2 popup = Spot("Walk").roll;
        Assert.True(popup.data.activeSelf);
        float x = pc.transform.position.x;
        Example.Command("right 60");
        Assert.Equal(x, pc.transform.position.x);
        Example.Command("tap OK");
        Assert.False(popup.gameObject.activeSelf);
        Example.Command("right 30");
        Assert.True(pc.transform.position.x > x + 10);
    });

    [Fact]
    public void TheDifficultyChosenIsSaved() => Run(prefs =>
    {
        Player pc = StartTutorial(prefs);
        pc.transform.position = Spot("SuperCool").transform.position;
        Example.Frames(90);
        Example.Command("set Difficulty 0");
        Example.Command("tap OK");
        Host.Quit();
        Host.Reset();
        Example.Boot(prefs);
        Assert.Equal(0, PlayerPrefs.GetInt("difficultyVol", 2));
    });

    [Fact]
    public void AfterTheTutorialTheTitleStartsTheRunAndALaterStartGoesToTheTower() => Run(prefs =>
    {
        Player pc = StartTutorial(prefs);
        pc.transform.position = Host.Components<Title>()[0].transform.position;    // the tower's door at the floor's end
        PlayTests.Until(() => Info.main && Info.main.place == Info.Place.tower && Info.main.pc, 60 * 30);
        Assert.Equal("Play", SceneManager.GetSceneAt(0).name);
        Host.Quit();

        Host.Reset();
        PlayTests.OpenTitle(prefs);
        Example.Press("up");    // Start
        PlayTests.Until(() => SceneManager.GetSceneAt(0).name != "NewTitle", 600);
        Assert.Equal("Play", SceneManager.GetSceneAt(0).name);
    });
}
