using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts by key from the text resource "Localization": one "key=value" a line, "\n" in a value is a
/// line break, blank lines and lines starting with '#' are skipped. Loaded on first use.
/// </summary>
public static class LocalizationManager
{
    private const string RESOURCE_PATH = "Localization";

    private static Dictionary<string, string> _texts;

    public static bool Exists(string key)
    {
        return key != null && Texts.ContainsKey(key);
    }

    /// <summary>
    /// A missing key is logged and returned as the text.
    /// </summary>
    public static string Get(string key)
    {
        string text;
        if (key != null && Texts.TryGetValue(key, out text))
            return text;
        LogUtils.LogWarning("No localization for key " + key);
        return key;
    }

    public static void Localize(Text label, string key)
    {
        label.text = Get(key);
    }

    private static Dictionary<string, string> Texts
    {
        get { return _texts ?? (_texts = Load()); }
    }

    private static Dictionary<string, string> Load()
    {
        var texts = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH);
        if (asset == null)
        {
            LogUtils.LogWarning("No localization resource " + RESOURCE_PATH);
            return texts;
        }
        foreach (string rawLine in asset.text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            if (line.Length == 0 || line[0] == '#')
                continue;
            int separator = line.IndexOf('=');
            if (separator <= 0)
            {
                LogUtils.LogWarning("Bad localization line: " + line);
                continue;
            }
            texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
        }
        return texts;
    }
}
