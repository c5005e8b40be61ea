/*
 * Parses the deck reply's data object into decks, owned cards and owned runes, then answers
 * lookups by id. Numbers are read through their text with int.Parse, and each deck's member ids
 * become string arrays through IDs. Lookups search the lists with Find, so a missing id gives null
 * and a repeated id gives its first match.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's decks, cards and runes, from the deck reply (card.php?do=GetCardGroup).
/// </summary>
public class UserCardGroupData
{
    public class UserCardGroup
    {
        public string GroupId;
        public int Attack;
        public int Energy;
        string[] m_strCardIDs;
        string[] m_strRuneIDs;

        public UserCardGroup(JsonData g)
        {
            GroupId = g["GroupId"].ToString();
            m_strCardIDs = IDs(g["UserCardIds"]);
            m_strRuneIDs = IDs(g["UserRuneIds"]);
            // A value whose text is not an integer makes int.Parse throw, which fails the whole
            // parse.
            Attack = int.Parse(g["Attack"].ToString());
            Energy = int.Parse(g["Energy"].ToString());
        }

        public string[] GetUserCardIDs()
        {
            // Returns the stored array itself, so any change a caller makes is seen by every later
            // caller.
            return m_strCardIDs;
        }

        public string[] GetUserRuneIDs()
        {
            return m_strRuneIDs;
        }
    }

    public int RmbGroupCash;
    public string WarGroupid;
    public List<UserCardInfo> Cards = new List<UserCardInfo>();
    public List<UserRuneInfo> Runes = new List<UserRuneInfo>();
    List<UserCardGroup> m_listGroups = new List<UserCardGroup>();

    public UserCardGroupData(JsonData data)
    {
        RmbGroupCash = int.Parse(data["RmbGroupCash"].ToString());
        WarGroupid = data["legionWarGroupId"].ToString();
        foreach (JsonData g in data["Groups"])
        {
            m_listGroups.Add(new UserCardGroup(g));
        }
        foreach (JsonData c in data["Cards"])
        {
            // Each card goes through JSON text so that LitJson can map its fields onto
            // UserCardInfo by name.
            Cards.Add(JsonMapper.ToObject<UserCardInfo>(c.ToJson()));
        }
        foreach (JsonData r in data["Runes"])
        {
            Runes.Add(JsonMapper.ToObject<UserRuneInfo>(r.ToJson()));
        }
    }

    static string[] IDs(JsonData list)
    {
        // list must be a JSON array, and an empty one yields an empty array.
        string[] ids = new string[list.Count];
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = list[i].ToString();
        }
        return ids;
    }

    public UserCardGroup GetUserCardGroup(string id)
    {
        return m_listGroups.Find(g => g.GroupId == id);
    }

    /// <summary>The deck ids in the reply's order, a new array each call.</summary>
    public string[] GetUserCardGroupIDs()
    {
        return m_listGroups.ConvertAll(g => g.GroupId).ToArray();
    }

    public UserCardInfo GetUserCardInfo(string userCardId)
    {
        return Cards.Find(c => c.UserCardId == userCardId);
    }

    public UserRuneInfo GetUserRuneInfo(string userRuneId)
    {
        return Runes.Find(r => r.UserRuneId == userRuneId);
    }

    public int GetAttack(string id)
    {
        // id must name a loaded deck, because an unknown id makes GetUserCardGroup return null and
        // this line dereferences it.
        return GetUserCardGroup(id).Attack;
    }

    public int GetEnergy(string id)
    {
        return GetUserCardGroup(id).Energy;
    }
}

/// <summary>A card the player owns: its own id, the card's id in CardDataBase and its level.</summary>
public class UserCardInfo
{
    public string UserCardId;
    public string CardId;
    public int Level;
}

public class UserRuneInfo
{
    public string UserRuneId;
    public string RuneId;
    public int Level;
}
