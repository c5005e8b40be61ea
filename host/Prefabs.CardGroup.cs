using UnityEngine;

static partial class Prefabs
{
    static partial void AddCardGroup()
    {
        // Deck screen: ten card slots and five rune slots, as the inspector fills the arrays; the rename box is a
        // prefab of its own, not a child.
        Extra["CardGroup/UICardGroup"] = go =>
        {
            UICardGroup ui = go.GetComponent<UICardGroup>();
            Object.Destroy(Find(go, "m_objNameSetPrefab"));
            ui.m_objNameSetPrefab = Make("CardGroup/ChangeCardGroupName");
            ui.m_UICardMain.m_UICardGroupElements = new UICardGroupElement[10];
            for (int i = 0; i < 10; i++)
            {
                // A card slot: the empty frame holds the padlock and the next slot's level; the card side its picture,
                // frame, stars and labels.
                UICardGroupElement slot = Slot<UICardGroupElement>(ui.m_UICardMain, "Card" + i);
                foreach (string c in new[] { "m_uisprCardBackground", "m_uitexCardTex", "m_StarNumManager", "m_labelName", "m_labelAttack", "m_labelHP", "m_labelLevel" })
                    Find(slot.gameObject, c).transform.parent = slot.m_objCardUnLock.transform;
                slot.m_objCardLock_sprite.transform.parent = slot.m_objCardLock.transform;
                slot.m_labelNextLevel.transform.parent = slot.m_objCardLock.transform;
                ui.m_UICardMain.m_UICardGroupElements[i] = slot;
            }
            ui.m_UIRuneMain.m_UIRuneGroupElements = new UIRuneGroupElement[5];
            for (int i = 0; i < 5; i++)
                ui.m_UIRuneMain.m_UIRuneGroupElements[i] = Slot<UIRuneGroupElement>(ui.m_UIRuneMain, "Rune" + i);
        };
        // Card and rune set screen: its script is UICardsRunesSet; the row template is a hidden label.
        Extra["CardGroup/CardsRunesSet"] = go =>
        {
            Fill(go.AddComponent<UICardsRunesSet>(), 0);
            Find(go, "m_objItem").AddComponent<UILabel>();
            Find(go, "m_objItem").SetActive(false);
        };
    }

    static T Slot<T>(Component owner, string name) where T : Component
    {
        GameObject slot = new GameObject(name);
        slot.transform.parent = owner.transform;
        T made = slot.AddComponent<T>();
        Fill(made, 0);
        return made;
    }
}
