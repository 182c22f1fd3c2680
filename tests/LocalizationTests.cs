/*
 * Checks that screen texts follow the selected language and its font, that every key the game uses
 * has text in each language, and that the CSV reader behind the localization table splits cells as
 * expected.
 */
using System.IO;
using System.Linq;
using System.Text;
using CustomTools.ReadWriteCsv;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void ScreenTextsComeInTheDeviceLanguage_SelectLanguageChangesEveryTextAndTheFont_ChineseHasItsOwn()
    {
        // The ru-RU culture selects Russian at start; each GuiTextLocalization text is then
        // expected to change on switching to English and return to the same Russian strings.
        Play.Load(1, "ru-RU");
        Play.Wait(1);
        var texts = Object.FindObjectsOfType<GuiTextLocalization>();
        Assert.Equal("Играть", Play.Text("PlayCaption"));
        Assert.All(texts, text => Assert.Equal("Cyrillic", text.Target.font.name));
        var russian = texts.Select(text => text.Target.text).ToList();

        LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_english");
        Assert.Equal("Play", Play.Text("PlayCaption"));
        Assert.All(texts.Zip(russian), pair => Assert.NotEqual(pair.Second, pair.First.Target.text));
        Assert.All(texts, text => Assert.Equal("Latin", text.Target.font.name));

        LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_russian");
        Assert.Equal(russian, texts.Select(text => text.Target.text));
        Assert.All(texts, text => Assert.Equal("Cyrillic", text.Target.font.name));

        LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_chinese");
        Assert.All(texts, text => Assert.Equal("Chinese", text.Target.font.name));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void EveryKeyTheGameUsesHasATextInEveryLanguage_FormatKeysKeepTheirPlaceholder_RowsKeepTheirCells_AMissingKeySaysSo()
    {
        Play.Load();
        var formats = MissionManager.Instance.Missions.Select(mission => mission.DecsriptionKey)
            .Concat(new[] { "GUI_Daily_Day", "GUI_Loose_Best", "GUI_Store_Days_count" }).ToList();
        // Keys come from every root object including inactive children, plus keys used only from
        // code; format keys must keep their {0} placeholder in every language.
        var keys = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
            .SelectMany(root => root.GetComponentsInChildren<GuiTextLocalization>(true)).Select(text => text.Key)
            .Concat(new[] { "GUI_Startline_Start", "GUI_Startline_Continue" }).Concat(formats).ToList();
        foreach (var language in new[] { "english", "russian", "duch", "spanish", "french", "italian", "portuguese", "chinese" })
        {
            LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_" + language);
            // A key counts as missing when its text is blank or starts with [not_find], which is
            // what GetText returns for an unknown key.
            Assert.All(keys, key => Assert.False(string.IsNullOrWhiteSpace(LocalizationManager.GetText(key)) || LocalizationManager.GetText(key).StartsWith("[not_find]"), language + " " + key));
            Assert.All(formats, key => Assert.Contains("{0}", LocalizationManager.GetText(key)));
        }
        Assert.Equal("[not_find] NO_SUCH_KEY", LocalizationManager.GetText("NO_SUCH_KEY"));
        using var csv = new CsvFileReader(new MemoryStream(Resources.Load<TextAsset>("localization").bytes));
        var row = new CsvRow();
        csv.ReadRow(row);
        var columns = row.Count;
        // Every row after the header must have as many cells as the header; the row's first cell
        // names it when it fails.
        while (csv.ReadRow(row))
            Assert.True(row.Count == columns, row[0]);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void CsvCellsKeepQuotedCommasLineBreaksAndQuotes_EmptyCells_WindowsLineEndings_ALastRowWithoutLineBreak()
    {
        // Rows end in \r\n or a bare \n; a quoted cell keeps its comma, doubled quotes and inner
        // line break, a trailing comma adds an empty cell, and the last row has no line break.
        var csv = "KEY,EN\r\nA,\"one, two\"\nB,\"say \"\"hi\"\"\r\nnow\",\r\nC,last";
        using var reader = new CsvFileReader(new MemoryStream(Encoding.UTF8.GetBytes(csv)));
        var row = new CsvRow();
        // The same CsvRow is passed each time, so ReadRow must replace its previous cells.
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "KEY", "EN" }, row);
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "A", "one, two" }, row);
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "B", "say \"hi\"\r\nnow", "" }, row);
        Assert.True(reader.ReadRow(row));
        Assert.Equal(new[] { "C", "last" }, row);
        // With no row left, ReadRow returns false.
        Assert.False(reader.ReadRow(row));
    }
}
