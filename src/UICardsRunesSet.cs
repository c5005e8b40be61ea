/*
 * Init builds one label row per owned card or rune from the hidden template and marks in yellow
 * the rows whose user id is in the deck being edited. It then has the grid lay the rows out.
 * IsCreateNewGroup must be set before Init, which reads it to decide whether to skip the deck
 * lookup.
 */
using System;
using UnityEngine;

/// <summary>
/// The card or rune set screen ("CardGroup/CardsRunesSet"): lists the player's cards or runes, those in the deck
/// being edited in yellow (none for a new deck).
/// </summary>
public class UICardsRunesSet : MonoBehaviour
{
    public UIGrid m_Grid;
    public GameObject m_objItem;                // row template, a label, kept hidden

    bool m_bIsCreateNewGroup;

    public bool IsCreateNewGroup
    {
        get { return m_bIsCreateNewGroup; }
        set { m_bIsCreateNewGroup = value; }
    }

    public void Init(bool bShowCards, UICardGroup cardGroup)
    {
        UserCardGroupData data = UserData.Instance.CardGroup;
        string[] inGroup = new string[0];
        // A new deck has no members yet, so the empty array leaves every row white.
        if (!m_bIsCreateNewGroup)
        {
            // The group is used without a null check, so EditCardModel's deck id must name a
            // loaded deck.
            UserCardGroupData.UserCardGroup group = data.GetUserCardGroup(EditCardModel.Instance.CurrentEditCardGroupId);
            inGroup = bShowCards ? group.GetUserCardIDs() : group.GetUserRuneIDs();
        }
        if (bShowCards)
        {
            foreach (UserCardInfo card in data.Cards)
            {
                AddItem(card.UserCardId, CardDataBase.Instance.GetCardForID(card.CardId).CardName, card.Level, inGroup);
            }
        }
        else
        {
            foreach (UserRuneInfo rune in data.Runes)
            {
                AddItem(rune.UserRuneId, RuneDataBase.Instance.GetRuneForID(rune.RuneId).RuneName, rune.Level, inGroup);
            }
        }
        // Reposition runs once, after every row has been parented to the grid.
        m_Grid.Reposition();
    }

    void AddItem(string id, string name, int level, string[] inGroup)
    {
        GameObject item = Instantiate(m_objItem) as GameObject;
        item.name = id;
        item.transform.parent = m_Grid.transform;
        // The template is kept hidden, so each copy has to be switched on.
        item.SetActive(true);
        UILabel label = item.GetComponent<UILabel>();
        label.text = name + " Lv." + level.ToString();
        label.color = Array.IndexOf(inGroup, id) < 0 ? Color.white : Color.yellow;
    }

    void OnGUIBack()
    {
        UISystem.Instance.Backward(gameObject);
    }
}
