using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TypedKeysMoveTheTitleMenuAndPrefsLastToTheNextStart()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "start-test-" + System.Guid.NewGuid() + ".prefs");
        try
        {
            Host.Reset();
            Example.Boot(prefs);
            Example.Frames(30);
            Example.Press("up");        // any key opens the title menu
            Menu menu = Host.Components<Menu>()[0];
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
        }
        finally
        {
            Host.Reset();
            File.Delete(prefs);
        }
    }
}
