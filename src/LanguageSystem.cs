using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The language in use and the table of localised UI strings (Resources/strings: id, a tab, the text; "\n" in a text
/// is a line break).
/// </summary>
public class LanguageSystem : Singleton<LanguageSystem>
{
    public class StringTable
    {
        private Dictionary<string, string> m_strings = new Dictionary<string, string>();

        public StringTable(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    m_strings[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }

        /// <summary>
        /// The text of the id, or null for an id the table does not hold.
        /// </summary>
        public string GetUIString(string id)
        {
            string text;
            if (id != null && m_strings.TryGetValue(id, out text))
            {
                return text;
            }
            return null;
        }
    }

    /// <summary>
    /// "AR" takes the right-to-left branches of the screens.
    /// </summary>
    public string CurrentLanguage = "EN";

    public StringTable IDTable = new StringTable(((TextAsset)Resources.Load("strings")).text);
}
