using System.IO;
using System.Text;
using CustomTools.ReadWriteCsv;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void TextsFollowTheDeviceLanguageAndTheSelectedOne()
    {
        Play.Load();
        Assert.Equal("Play", LocalizationManager.GetText("GUI_Play"));
        LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_russian");
        Assert.Equal("Играть", LocalizationManager.GetText("GUI_Play"));
        Assert.StartsWith("[not_find]", LocalizationManager.GetText("NO_SUCH_KEY"));
    }

    [Fact]
    public void QuotedCellsKeepCommasLineBreaksAndQuotes()
    {
        var csv = "KEY,EN\nA,\"one, two\"\nB,\"say \"\"hi\"\"\nnow\"\n";
        using var reader = new CsvFileReader(new MemoryStream(Encoding.UTF8.GetBytes(csv)));
        var row = new CsvRow();
        Assert.True(reader.ReadRow(row));
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "A", "one, two" }, row);
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "B", "say \"hi\"\nnow" }, row);
        Assert.False(reader.ReadRow(row));
    }
}
