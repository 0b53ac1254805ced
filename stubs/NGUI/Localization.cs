// Stand-in for NGUI's Localization: the UI language, its string table, and the notice sent to
// whoever listens when the language changes.
using System;
using System.Collections.Generic;

public static class Localization
{
    static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();
    static string current = "English";

    public static Action onLocalize;

    /// <summary>Setting another language tells the onLocalize listeners.</summary>
    public static string language
    {
        get { return current; }
        set
        {
            if (current == value) return;
            current = value;
            if (onLocalize != null) onLocalize();
        }
    }

    /// <summary>Loads the string table of a language (the host's or a test's part).</summary>
    public static void Set(string languageName, Dictionary<string, string> table)
    {
        tables[languageName] = table;
    }

    /// <summary>The text of the key in the current language, or the key itself when it has none.</summary>
    public static string Get(string key)
    {
        Dictionary<string, string> table;
        string text;
        if (tables.TryGetValue(current, out table) && table.TryGetValue(key, out text)) return text;
        return key;
    }
}
