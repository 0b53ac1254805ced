/*
 * Builds two fixed lookup tables when the type is initialised, each mapping LabelKey values 0 to 4
 * to a decoded string. Primary and secondary labels are served from them.
 */
using Svelto.IoC;
using UnityEngine;
using System.Collections.Generic;

internal static class LocalizationKeys
{
    static LocalizationKeys()
    {
        Dictionary<LabelKey, string> dictionary = new Dictionary<LabelKey, string>();
        dictionary.Add((LabelKey)0, StringDecoder.GetString(-1602784526));
        dictionary.Add((LabelKey)1, StringDecoder.GetString(-1602784539));
        dictionary.Add((LabelKey)2, StringDecoder.GetString(-1602784492));
        dictionary.Add((LabelKey)3, StringDecoder.GetString(-1602784505));
        dictionary.Add((LabelKey)4, StringDecoder.GetString(-1602784458));
        LocalizationKeys.primaryLabels = dictionary;
        dictionary = new Dictionary<LabelKey, string>();
        dictionary.Add((LabelKey)0, StringDecoder.GetString(-1602810810));
        dictionary.Add((LabelKey)1, StringDecoder.GetString(-1602784455));
        dictionary.Add((LabelKey)2, StringDecoder.GetString(-1602784479));
        dictionary.Add((LabelKey)3, StringDecoder.GetString(-1602810762));
        dictionary.Add((LabelKey)4, StringDecoder.GetString(-1602784471));
        LocalizationKeys.secondaryLabels = dictionary;
    }

    public static string GetPrimaryLabel(LabelKey key)
    {
        // The indexer throws KeyNotFoundException for a LabelKey outside 0 to 4, since only those
        // five keys are filled.
        return LocalizationKeys.primaryLabels[key];
    }

    public static string GetSecondaryLabel(LabelKey key)
    {
        return LocalizationKeys.secondaryLabels[key];
    }

    /// <summary>
    /// Both tables are filled once in the static constructor and only read afterwards; readonly
    /// stops reassignment but not edits to the contents.
    /// </summary>
    private static readonly Dictionary<LabelKey, string> primaryLabels;

    private static readonly Dictionary<LabelKey, string> secondaryLabels;
}
