using UnityEngine;
using Xunit;

public class StartTests
{
    // A start on a new prefs file, through the logo to the title, with its menu opened by a key.
    static Menu OpenTitleMenu(string prefs)
    {
        Host.Reset();
        PlayTests.OpenTitle(prefs);
        return Host.Components<Menu>()[0];
    }

    [Fact]
    public void TypedKeysMoveTheTitleMenuAndPrefsLastToTheNextStart() => PlayTests.Run(prefs =>
    {
        Menu menu = OpenTitleMenu(prefs);
        int index = menu.index;
        string text = menu.text.text;
        Example.Press("right");
        Assert.Equal(index + 1, menu.index);
        Assert.NotEqual(text, menu.text.text);
        Assert.Equal(DataBase.GetDataText(menu.rolls[menu.index].GetComponent<TitleTextID>().textID), menu.text.text);
        Host.Quit();

        Host.Reset();
        Example.Boot(prefs);
        Assert.Equal(1, PlayerPrefs.GetInt("languageFlag"));   // written by the first start's Info
    });

    [Fact]
    public void AHeldKeyRepeatsWhereTheGameRepeatsIt() => PlayTests.Run(prefs =>
    {
        Menu menu = OpenTitleMenu(prefs);
        int index = menu.index;
        Example.Command("right 60");    // held a second: the press, then repeats after 0.6 s
        Assert.Equal(index + 3, menu.index);
        Example.Command("left");
        Assert.Equal(index + 2, menu.index);
    });
}
