using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signed-in player: filled by GameClient at start, the decks by RequestUserNewCardGroup.
/// </summary>
public class UserData : Singleton<UserData>
{
    public UserInfo Info;
    public UserCardGroupData CardGroup;
    public bool GuideFinish;
    /// <summary>
    /// The level at which the deck screen last showed its slots, so a new slot's effect plays once.
    /// </summary>
    public int m_n32TagLevel_Card;

    /// <summary>
    /// Fetches the decks, keeps them in CardGroup and tells the open screens through "OnGetUserNewCardGroup", with
    /// the Response whether it succeeded or not.
    /// </summary>
    public void RequestUserNewCardGroup()
    {
        HttpClient.Instance.Request("card.php?do=GetCardGroup", null, delegate(Response res)
        {
            if (res.Success)
            {
                CardGroup = new UserCardGroupData(res.Data);
            }
            UISystem.Instance.BroadcastMessage("OnGetUserNewCardGroup", res);
        });
    }
}

public class UserInfo
{
    /// <summary>
    /// The player levels that open each card slot and each rune slot: slot n opens at the nth level.
    /// </summary>
    private static readonly int[] m_cardSlotLevels = { 1, 1, 1, 5, 10, 20, 30, 40, 50, 60 };
    private static readonly int[] m_runeSlotLevels = { 1, 15, 25, 35, 45 };

    public int Level;
    public List<int> FreshStep = new List<int>();
    public string UID;
    public string UserName;
    public string NickName;
    public string DefaultGroup;
    public int Cash;
    public int Exp;
    public int PrevExp;
    public int NextExp;
    public int HP;
    public int LeaderShip;
    public int Energy;
    public string Avatar;
    public bool isMale;

    public static int CardSlotThatLevel(int level)
    {
        return SlotsAt(m_cardSlotLevels, level);
    }

    public static int CardNextSlotLevel(int level)
    {
        return NextSlotLevel(m_cardSlotLevels, level);
    }

    public static int RuneSlotThatLevel(int level)
    {
        return SlotsAt(m_runeSlotLevels, level);
    }

    public static int RuneNextSlotLevel(int level)
    {
        return NextSlotLevel(m_runeSlotLevels, level);
    }

    private static int SlotsAt(int[] levels, int level)
    {
        int n = 0;
        while (n < levels.Length && levels[n] <= level)
        {
            n++;
        }
        return n;
    }

    /// <summary>
    /// The level that opens the next slot, or -1 when every slot is open.
    /// </summary>
    private static int NextSlotLevel(int[] levels, int level)
    {
        int n = SlotsAt(levels, level);
        return n < levels.Length ? levels[n] : -1;
    }
}
