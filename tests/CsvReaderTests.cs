/*
 * Checks CsvReader against small inline CSV text. NewArray fills the table, and then DeleteComment
 * and DeleteHeadNull prune it in that order. The parse helpers read empty cells as zero.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CsvReaderTests
{
    [Fact]
    public void ReadsQuotedFieldsAndDropsCommentAndEmptyLeadingRows()
    {
        var table = new ArrayList();
        // Of the four rows, ",x" (empty first cell) and ";comment,1" are dropped. A quoted "a,b"
        // stays one cell, and doubled quotes collapse to one.
        CsvReader.NewArray(new TextAsset(",x\n;comment,1\n1,\"a,b\",\"say \"\"hi\"\"\"\n2,plain,3\n"), ref table);
        CsvReader.DeleteComment(ref table);
        CsvReader.DeleteHeadNull(ref table);

        Assert.Equal(2, table.Count);
        var row = (ArrayList)table[0];
        Assert.Equal(1, CsvReader.Int(row[0]));
        Assert.Equal("a,b", row[1]);
        Assert.Equal("say \"hi\"", row[2]);
        Assert.Equal("plain", ((ArrayList)table[1])[1]);
    }

    [Fact]
    public void EmptyCellsReadAsZeroAndRangesSplit()
    {
        int min = 0, max = 0;
        CsvReader.IntSplit(ref min, ref max, "3-7");
        Assert.Equal((3, 7), (min, max));
        Assert.Equal(0, CsvReader.Int(""));
        Assert.Equal(0f, CsvReader.Float(""));
        Assert.Equal(1.5f, CsvReader.Float("1.5"));
    }
}
