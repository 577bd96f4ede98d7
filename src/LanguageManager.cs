using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks Chinese or English from the system language and translates the Chinese source text.
/// </summary>
public static class LanguageManager
{
    /// <summary>
    /// 0 is Chinese, 1 English.
    /// </summary>
    public static int LanguageID;

    static Dictionary<string, string> English = new Dictionary<string, string>();

    /// <summary>
    /// Picks the language and, for English, reads the table from Resources/English.txt: one
    /// "key TAB value" a line, with \n standing for a line break.
    /// </summary>
    public static void Init()
    {
        SystemLanguage lang = Application.systemLanguage;
        LanguageID = lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional ? 0 : 1;
        English.Clear();
        if (LanguageID == 0)
        {
            return;
        }
        foreach (string line in Resources.Load<TextAsset>("English").text.Split('\n'))
        {
            string[] pair = line.TrimEnd('\r').Replace("\\n", "\n").Split('\t');
            if (pair.Length == 2)
            {
                English[pair[0]] = pair[1];
            }
        }
    }

    /// <summary>
    /// The key itself in Chinese or when the table has no entry for it.
    /// </summary>
    public static string Translate(string key)
    {
        string text;
        if (LanguageID == 0 || !English.TryGetValue(key, out text))
        {
            return key;
        }
        return text;
    }
}
