/*
 * Loads a CSV table of localized strings from the Resources asset named localization and answers
 * text lookups for the player's chosen language. The choice is stored in PlayerPrefs under
 * CurrentLanguage as a settings key such as MS_Settings_Languages_french, defaulting from the
 * system language, and Locale turns it into a two-letter code that picks the column. Lookups go
 * through Instance, and the first one loads the table if LoadLocalization has not run yet.
 */
using CustomTools.Extensions.Core;
using CustomTools.Extensions.Core.Action;
using CustomTools.ReadWriteCsv;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationManager
{
    /// <summary>
    /// Rows keyed by the first CSV column; null until LoadLocalization runs.
    /// </summary>
    private Dictionary<string, LocalizationTextContainer> localizationDictionary;
    /// <summary>
    /// Header cell text mapped to its column index, starting at 1 because column 0 holds the key.
    /// </summary>
    private Dictionary<string, int> localesList;
    private string[] languages;
    public static event Action OnLocalChanged;

    private static LocalizationManager instance;

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static LocalizationManager Instance => instance ?? (instance = new LocalizationManager());

    /// <summary>
    /// Read from PlayerPrefs on each access, so a SelectLanguage call takes effect on the next
    /// lookup.
    /// </summary>
    public string Locale => GetLanguageKey(LocaleValue);
    public string LocaleValue => PlayerPrefs.GetString("CurrentLanguage", GetDefaultLanguage());

    public void SelectLanguage(string language)
    {
        PlayerPrefs.SetString("CurrentLanguage", language);
        OnLocalChanged.SafeInvoke();
    }

    public static string GetText(int id)
    {
        return GetText(id.ToString());
    }

    public static string GetText(string id)
    {        
        return Instance.getText(id);
    }

    private string GetLanguageKey(string language)
    {
        switch (language)
        {
            case "MS_Settings_Languages_russian":
                return "RU";
            case "MS_Settings_Languages_english":
                return "EN";
            case "MS_Settings_Languages_duch":
                return "DE";
            case "MS_Settings_Languages_spanish":
                return "ES";
            case "MS_Settings_Languages_french":
                return "FR";
            case "MS_Settings_Languages_italian":
                return "IT";
            case "MS_Settings_Languages_portuguese":
                return "PT";
            case "MS_Settings_Languages_chinese":
                return "ZH";
        }

        // Any unrecognized key falls back to English, matching the default in GetDefaultLanguage.
        return "EN";
    }

    public string GetDefaultLanguage()
    {
        switch (Application.systemLanguage)
        {
            // Ukrainian and Belarusian system languages share the Russian key.
            case SystemLanguage.Ukrainian:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Russian:
                return "MS_Settings_Languages_russian";
            case SystemLanguage.English:
                return "MS_Settings_Languages_english";
            case SystemLanguage.German:
                return "MS_Settings_Languages_duch";
            case SystemLanguage.Spanish:
                return "MS_Settings_Languages_spanish";
            case SystemLanguage.French:
                return "MS_Settings_Languages_french";
            case SystemLanguage.Italian:
                return "MS_Settings_Languages_italian";
            case SystemLanguage.Portuguese:
                return "MS_Settings_Languages_portuguese";
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return "MS_Settings_Languages_chinese";
        }

        return "MS_Settings_Languages_english";
    }

    public void LoadLocalization()
    {
        // If the asset is absent, the CSV reader gets this empty array instead.
        var localizationData = new byte[0];

        var localizationAsset = Resources.Load<TextAsset>("localization");
        if (!localizationAsset.IsNull())
        {
            localizationData = localizationAsset.bytes;
            Resources.UnloadAsset(localizationAsset);
        }

        using (var ms = new MemoryStream(localizationData))
        {
            using (var csv = new CsvFileReader(ms))
            {
                var row = new CsvRow();
                // The first row is the header naming each locale column.
                if (csv.ReadRow(row))
                {
                    CreateLocalesList(row);
                }

                localizationDictionary = new Dictionary<string, LocalizationTextContainer>();
                while (csv.ReadRow(row))
                {
                    // A duplicate key is logged and its later row is dropped, so the first
                    // occurrence wins.
                    if (localizationDictionary.ContainsKey(row[0]))
                    {
                        Debug.LogError("LocalizationManager, Doublicate localization key: " + row[0]);
                        continue;
                    }

                    localizationDictionary.Add(row[0], new LocalizationTextContainer(row, localesList));
                }
            }
        }
    }

    private void CreateLocalesList(CsvRow stringList)
    {
        localesList = new Dictionary<string, int>();
        for (int i = 1; i < stringList.Count; i++)
        {
            localesList.Add(stringList[i], i);
        }
    }

    protected string getText(string id)
    {
        if (id.IsNullOrEmpty())
        {
            return "[null/empty]";
        }

        if (localizationDictionary.IsNull())
        {
            LoadLocalization();
        }

        if (localizationDictionary.ContainsKey(id))
        {
            // Picks the column for the current Locale code, e.g. FR when the stored key is
            // MS_Settings_Languages_french.
            return localizationDictionary[id].textLocals[Locale];
        }

        // A numeric id that is not a key falls back to position: id 3 returns the third entry in
        // the dictionary's enumeration order, counting from 1.
        int idInt = 0;
        if (int.TryParse(id, out idInt))
        {
            var i = 1;
            foreach(var pair in localizationDictionary)
            {
                if(i++ == idInt)
                {
                    return pair.Value.textLocals[Locale];
                }
            }
        }

        // A missing id returns a visible marker with the id instead of throwing.
        return "[not_find] " + id;
    }
}
