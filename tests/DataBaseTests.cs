/*
 * Compares what DataBase loaded with the shipped CSV files, parsed here by plain comma splitting
 * rather than by CsvReader. Both tests check every table's row count, sample rows of Text, Item
 * and Player, and every Stage row plus three BaseParameter values. Load must run before the
 * asserts, since it points Host.DataPath at the folder FindSrc returns before building the
 * DataBase.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// DataBase reads its tables once per process (a static flag), so these tests check what that load gave.
public class DataBaseTests
{
    /// <summary>
    /// Both tests call this, so whichever runs first may be the one that performs the load. Setting
    /// the data path before NewDataBase makes the tables come from the same folder that Rows reads.
    /// </summary>
    static void Load()
    {
        Host.DataPath = Example.FindSrc();
        Example.NewDataBase();
    }

    // The data rows of a shipped table: no ';' comment lines, no rows with an empty first cell.
    static List<string[]> Rows(string table) =>
        File.ReadAllLines(Path.Combine(Example.FindSrc(), "CSV", table + ".csv"))
            .Where(l => !l.StartsWith(";") && l.Split(',')[0] != "").Select(l => l.Split(',')).ToList();

    /// <summary>
    /// Returns the first data row whose first cell equals the key. First throws when no row
    /// matches, which fails the test instead of comparing against nothing.
    /// </summary>
    static string[] Row(string table, string first) => Rows(table).First(r => r[0] == first);
    /// <summary>
    /// An empty cell counts as 0, the same as CsvReader.Float(""). The invariant culture makes
    /// "1.5" parse the same on any machine locale.
    /// </summary>
    static float F(string s) => s == "" ? 0f : float.Parse(s, CultureInfo.InvariantCulture);

    [Fact]
    public void AwakeLoadsEveryShippedTableAndRowsReadBackAsWritten()
    {
        Load();
        Assert.Equal(Rows("Staff").Count, DataBase.dataStaff.Count);
        Assert.Equal(Rows("Player").Count, DataBase.dataPlayer.Count);
        Assert.Equal(Rows("Enemy").Count, DataBase.dataEnemy.Count);
        Assert.Equal(Rows("Stage").Count, DataBase.dataStage.Count);
        Assert.Equal(Rows("Bullet").Count, DataBase.dataBullet.Count);
        Assert.Equal(Rows("Item").Count, DataBase.dataItem.Count);
        Assert.Equal(Rows("Chest").Count, DataBase.dataChest.Count);
        Assert.Equal(Rows("Text").Count, DataBase.dataText.Count);
        Assert.Equal(Rows("Pandora").Count, DataBase.dataPandora.Count);
        Assert.Equal(Rows("Special").Count, DataBase.dataSpecial.Count);
        Assert.Equal(Rows("Shop").Count, DataBase.dataShop.Count);

        string[] t = Row("Text", "1");
        DataBase.DataText text = DataBase.dataText[1];
        // In Text.csv, column 2 is the main text and column 1 is the first language's text. Column
        // 3 becomes a flag that is true only for "1".
        Assert.Equal((t[2], t[1], t[3] == "1", int.Parse(t[4])),
            (text.text.mainText, text.text.settingLanguage[0].text, text.important, text.time));

        string[] i = Row("Item", "12");
        DataBase.DataItem item = DataBase.dataItem[12];
        Assert.Equal((i[1], i[2], int.Parse(i[7]), int.Parse(i[14]), F(i[15]), F(i[16]), F(i[17]), int.Parse(i[20])),
            (item.name.mainText, item.name.settingLanguage[0].text, item.type, item.weaponType, item.powerMin, item.powerMax, item.spRate, item.bulletID));

        string[] p = Row("Player", "2");
        DataBase.DataPlayer player = DataBase.dataPlayer[2];
        Assert.Equal((p[1], p[2], F(p[3]), F(p[5]), int.Parse(p[13]), int.Parse(p[15]), F(p[16])),
            (player.name.mainText, player.name.settingLanguage[0].text, player.hp, player.movesp, player.needpoint, player.comment, player.parameterRate));
    }

    [Fact]
    public void StageAndBaseParameterValuesComeFromTheirColumns()
    {
        Load();
        foreach (string[] r in Rows("Stage"))
        {
            DataBase.DataStage s = DataBase.dataStage[int.Parse(r[0])];
            // Columns 1 onward are compared in order, as a sequence, against these fifteen fields.
            // A Stage.csv row with an extra, missing or reordered column fails.
            Assert.Equal(r.Skip(1).Select(F), new[] { s.floorMin, s.stackY, s.stackX, s.spRate, s.interval, s.stoneRatio, s.enemyRatio,
                s.chestRatio, s.pandoraRatio, s.trapRatio, s.mimicRatio, s.doorPercente, s.innRatio, s.shopRatio, s.bossRatio });
        }
        Assert.Equal(F(Row("BaseParameter", "baseRollSP")[1]), DataBase.baseRollSP);
        // This row's key names two parameters, and column 2 holds baseKnockBackVol2.
        Assert.Equal(F(Row("BaseParameter", "baseKnockBackVol/baseKnockBackVol2")[2]), DataBase.baseKnockBackVol2);
        Assert.Equal(F(Row("BaseParameter", "baseFallPointInterval")[1]), DataBase.baseFallPointInterval);
    }
}
