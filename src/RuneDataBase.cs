/*
 * Looks up rune definitions by id in the "runes" text resource, a JSON array parsed into a
 * dictionary keyed by RuneId on the first lookup.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class RuneInfo
{
    public string RuneId;
    public string RuneName;
    public int Star;
}

public class RuneDataBase : Singleton<RuneDataBase>
{
    private Dictionary<string, RuneInfo> m_dicRunes;

    public RuneInfo GetRuneForID(string id)
    {
        if (m_dicRunes == null)
        {
            m_dicRunes = new Dictionary<string, RuneInfo>();
            TextAsset text = Resources.Load("runes") as TextAsset;
            // A later entry with the same RuneId replaces an earlier one.
            foreach (RuneInfo info in JsonMapper.ToObject<RuneInfo[]>(text.text))
                m_dicRunes[info.RuneId] = info;
        }
        RuneInfo ret;
        // An id missing from the table yields null.
        return m_dicRunes.TryGetValue(id, out ret) ? ret : null;
    }
}
