/*
 * Manages an inspector-set row of rune slots. Each UIRuneGroupElement shows one slot and fills its
 * name, level and picture from the player's rune and RuneDataBase. setMaxEquipNum and
 * cleanEquipRunes both go through setLock, which empties every slot, so runes have to be equipped
 * afterwards with EquipRune.
 */
using UnityEngine;

/// <summary>
/// The rune slots of the deck screen, as UICardMain does for cards: the first num slots open, the first locked one
/// shows the level that opens it.
/// </summary>
public class UIRuneMain : MonoBehaviour
{
    public UIRuneGroupElement[] m_UIRuneGroupElements;

    public void EquipRune(string id)
    {
        for (int i = 0; i < m_UIRuneGroupElements.Length; ++i)
        {
            // A slot takes a rune only if it is unlocked and empty. When no such slot is left, the
            // rune is dropped with a warning.
            if (!m_UIRuneGroupElements[i].IsLock && m_UIRuneGroupElements[i].RuneID == null)
            {
                m_UIRuneGroupElements[i].setRuneID(id);
                return;
            }
        }
        DebugLog.LogWarning("UIRuneMain->EquipRune err...." + id);
    }

    public void setMaxEquipNum(int num, int nextLevel)
    {
        for (int i = 0; i < m_UIRuneGroupElements.Length; ++i)
        {
            // setLock also clears the slot's rune, so every slot comes out empty. For example, num
            // 2 with 5 slots opens slots 0 and 1 and locks slots 2 to 4.
            m_UIRuneGroupElements[i].setLock(i >= num);
        }
        // Only the first locked slot shows its unlocking level. When num covers every slot, no
        // slot shows it.
        if (num < m_UIRuneGroupElements.Length)
        {
            m_UIRuneGroupElements[num].SetNextLevel(nextLevel);
        }
    }

    public void cleanEquipRunes()
    {
        for (int i = 0; i < m_UIRuneGroupElements.Length; ++i)
        {
            // Locking a slot also empties it.
            m_UIRuneGroupElements[i].setLock(true);
        }
    }
}

/// <summary>One rune slot: padlock, or the rune's picture, name and level.</summary>
public class UIRuneGroupElement : MonoBehaviour
{
    public GameObject m_objLock;
    public UITexture m_uitexRuneTex;
    public UILabel m_labelName;
    public UILabel m_labelNextLevel;

    string m_strID;
    bool m_bIsLock = true;

    public string RuneID
    {
        get { return m_strID; }
    }

    public bool IsLock
    {
        get { return m_bIsLock; }
    }

    public void setLock(bool bLock)
    {
        m_bIsLock = bLock;
        // Locking or unlocking always drops the current rune, its name and its picture, and hides
        // the level label.
        m_strID = null;
        m_objLock.SetActive(bLock);
        m_labelNextLevel.gameObject.SetActive(false);
        m_labelName.text = string.Empty;
        m_uitexRuneTex.mainTexture = null;
    }

    public void SetNextLevel(int level)
    {
        m_labelNextLevel.gameObject.SetActive(true);
        m_labelNextLevel.text = "Lv." + level.ToString();
    }

    public void setRuneID(string id)
    {
        m_strID = id;
        // id is a user rune id. The rune's definition is then found in RuneDataBase through that
        // rune's RuneId.
        UserRuneInfo runeInfo = UserData.Instance.CardGroup.GetUserRuneInfo(id);
        RuneInfo info = RuneDataBase.Instance.GetRuneForID(runeInfo.RuneId);
        m_labelName.text = info.RuneName + " Lv." + runeInfo.Level.ToString();
        ResourceSystem.Load(Common.GetRuneImgPath(info.RuneId), delegate(Object asset)
        {
            m_uitexRuneTex.mainTexture = asset as Texture;
        });
    }
}
