using System;
using System.Collections.Generic;
using CustomTools.ReadWriteCsv;
using UnityEngine;

/// <summary>
/// One CSV row. Column 0 is the text id, and locales maps each locale name to its column index.
/// </summary>
[Serializable]
public class LocalizationTextContainer
{
    public readonly string textId;
    public readonly Dictionary<string, string> textLocals;

    public LocalizationTextContainer (CsvRow data, Dictionary<string, int> locales)
    {
        textId = data[0];
        textLocals = new Dictionary<string, string>();

        foreach (var locale in locales)
        {
            try
            {
                // Turns a literal backslash-n from the CSV into a real line break. A cell that
                // fails to read is logged and that locale gets the not-found text.
                textLocals.Add(locale.Key, data[locale.Value].Replace(@"\n", '\n'.ToString()));
            }
            catch (Exception e)
            {
                Debug.LogError("LocalizationText " + textId + "|" + locale.Key + "|" + locale.Value + "|" + data+" Exeption: "+e.Message);
                textLocals[locale.Key] = "[not_find] " + textId;
            }
        }
    }

    public string GetCurrentText ()
    {
        return textLocals[LocalizationManager.Instance.Locale];
    }
}
