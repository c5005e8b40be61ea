/*
 * Looks up card data by id. The data is loaded on the first lookup from the "cards" text asset, a
 * JSON array, and then kept in a dictionary. GetCardFrameSmall builds a frame sprite name from a
 * race number.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CardInfo
{
    public string CardId;
    public string CardName;
    public int Star;
    public int Race;
    public int[] AttackArray;
    public int[] HpArray;
}

public class CardDataBase : Singleton<CardDataBase>
{
    private Dictionary<string, CardInfo> m_dicCards;

    public CardInfo GetCardForID(string id)
    {
        if (m_dicCards == null)
        {
            m_dicCards = new Dictionary<string, CardInfo>();
            TextAsset text = Resources.Load("cards") as TextAsset;
            foreach (CardInfo info in JsonMapper.ToObject<CardInfo[]>(text.text))
                m_dicCards[info.CardId] = info;
        }
        CardInfo ret;
        // An unknown id gives null, which Alpha_MsgBoxEx skips.
        return m_dicCards.TryGetValue(id, out ret) ? ret : null;
    }

    public static string GetCardFrameSmall(int race)
    {
        return "card_frame_small_" + race;
    }
}
