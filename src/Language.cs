/*
 * Keeps one text table per language, filled through Register and read through Get. Get chooses the
 * table from the system language on every call, so nothing is cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key per language; a key with no text registered is shown as itself.
/// </summary>
public static class Language
{
    private static readonly Dictionary<LanguageTypes, Dictionary<string, string>> _texts = new Dictionary<LanguageTypes, Dictionary<string, string>>
    {
        { LanguageTypes.EN, new Dictionary<string, string>() },
        { LanguageTypes.RU, new Dictionary<string, string>() }
    };

    public static LanguageTypes CurrentLanguage()
    {
        // Only a Russian system language selects RU; every other language falls back to EN.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return LanguageTypes.RU;
        }

        return LanguageTypes.EN;
    }

    public static void Register(LanguageTypes language, string key, string text)
    {
        // Registering the same key again overwrites the earlier text.
        _texts[language][key] = text;
    }

    public static string Get(string key)
    {
        string text;
        if (_texts[CurrentLanguage()].TryGetValue(key, out text))
        {
            return text;
        }

        return key;
    }
}
