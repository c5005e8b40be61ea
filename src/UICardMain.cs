/*
 * Manages the row of card slots for the group on show: which slots the player's level opens and
 * which card sits in each. UICardGroup locks every slot with cleanEquipCards, reopens slots with
 * setMaxEquipNum, then calls EquipCard once per card. m_dicEquipCards records the slot each card
 * id went into so UnEquipCard can empty it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardMain : MonoBehaviour 
{
	Dictionary<string, int> m_dicEquipCards = new Dictionary<string, int>();
	
	int m_n32MaxEquipNum;
	
	public UICardGroupElement[] m_UICardGroupElements;
	
	// Use this for initialization
	void Start () 
	{
		for (int i=0; i<m_UICardGroupElements.Length; ++i)
		{
			m_UICardGroupElements[i].setLock(true);
            m_UICardGroupElements[i].Pos = i;
		}
	}

    /// <summary>
    /// Takes the first unlocked, empty slot; with none free the card is only logged.
    /// </summary>
    public void EquipCard(string id)
    {
        for (int i = 0; i < m_UICardGroupElements.Length; ++i)
        {
            if (!m_UICardGroupElements[i].IsLock && !m_UICardGroupElements[i].IsEquipCard)
            {
                m_UICardGroupElements[i].setCardID(id);
                m_dicEquipCards[id] = i;

                return;
            }
        }
        DebugLog.LogWarning("UICardMain->EquipRune err...." + id.ToString());
    }

    public void UnEquipCard(string id)
    {
        if (m_dicEquipCards.ContainsKey(id))
        {
            m_UICardGroupElements[m_dicEquipCards[id]].setCardID(null);
        }
        else
        {
            DebugLog.LogError("UICardMain->UnEquipRune err....");
        }
    }

    /// <summary>
    /// num is capped at the slot count; the first end slots are unlocked, the rest locked, and the
    /// first locked one shows the level that opens it.
    /// </summary>
    public void setMaxEquipNum(int num,int nextLevel)
    {
        m_n32MaxEquipNum = num;
        int end = num > m_UICardGroupElements.Length ? m_UICardGroupElements.Length : num;
        for (int i = 0; i < end; ++i)
        {
            if (m_UICardGroupElements[i].IsLock)
            {
                m_UICardGroupElements[i].setLock(false);
            }
        }

        // The unlock effect plays only after a level gain that changed the slot count, on the last
        // open slot. E.g. 3 slots at level 9 and 4 at level 10 put it on slot index 3. Recording
        // the level afterwards stops it repeating.
        if (end > 0 &&
            UserData.Instance.m_n32TagLevel_Card < UserData.Instance.Info.Level)
        {
            int slotNum = UserInfo.CardSlotThatLevel(UserData.Instance.Info.Level - 1);
            if (slotNum != num)
            {
                Effect.Create("fx_ui_unclock", 
                    new Effect.OnEffectCreate((Effect effect) =>
                    {
                        effect.transform.parent = m_UICardGroupElements[end - 1].transform;
                        effect.transform.localPosition = Vector3.zero;

                        
                    }));
            }
        }
        UserData.Instance.m_n32TagLevel_Card = UserData.Instance.Info.Level;
        if (end < m_UICardGroupElements.Length)
        {
            for (int i = end; i < m_UICardGroupElements.Length; ++i)
            {
                m_UICardGroupElements[i].setLock(true);
            }
            m_UICardGroupElements[end].SetNextLevel(nextLevel);
        }
    }
    /// <summary>
    /// Locking also clears each slot's card id, so this empties the whole row.
    /// </summary>
    public void cleanEquipCards()
	{
		for (int i=0; i<m_UICardGroupElements.Length; ++i)
		{
			m_UICardGroupElements[i].setLock(true);
		}
	}
}
