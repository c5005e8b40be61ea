/*
 * Static entry points look up a card or rune, then open the details prefab through UISystem and
 * fill the new box in a delegate. Open hides both buttons before each fill, so only CreateCardID,
 * which works on a player's own card, shows them and stores the user card id and callback on the
 * box. ShowCard builds on Show, adding attack and HP read from the card's arrays at the given
 * level. Closing with a button destroys the box first and then reports the stored id and the
 * button index.
 */
using System;
using UnityEngine;

// The card (or rune) details box: name, stars, level, and a card's attack and HP at that level.
// Its two buttons (shown only for a player's own card) close it and call back 0 or 1.
public class TiptopCardDetails : MonoBehaviour
{
    public delegate void ButtonCallback(string id, int button);

    public UITexture m_uitexImg;
    public UILabel m_labelName;
    public UILabel m_labelStar;
    public UILabel m_labelLevel;
    public UILabel m_labelAttack;
    public UILabel m_labelHP;
    public UILabel m_labelSkill;
    public UILabel m_labelEquip;
    public UILabel m_labelAdvance;
    public StringIDLabel m_labelButton1;
    public StringIDLabel m_labelButton2;

    private string m_strID;
    private ButtonCallback m_pfunCallback;

    /// <summary>
    /// Shows the card at level 0, with skill, equip and advance all 0.
    /// </summary>
    public static void CreateBaseCardID(string id)
    {
        CreateBaseCardID(id, 0, 0);
    }

    public static void CreateBaseCardID(string id, int level, int x)
    {
        CreateBaseCardID(id, level, x, 0, 0, 0);
    }

    public static void CreateBaseCardID(string id, int level, int x, int skill, int equip, int advance)
    {
        // An unknown card id only logs a warning, and no box opens.
        CardInfo info = CardDataBase.Instance.GetCardForID(id);
        if (info == null)
        {
            DebugLog.LogWarning("TiptopCardDetails: no card " + id);
            return;
        }
        Open(delegate(TiptopCardDetails box)
        {
            box.ShowCard(info, level);
            box.m_labelSkill.text = skill.ToString();
            box.m_labelEquip.text = equip.ToString();
            box.m_labelAdvance.text = advance.ToString();
        });
    }

    public static void CreateBaseRuneID(string id)
    {
        CreateBaseRuneID(id, 0, 0);
    }

    public static void CreateBaseRuneID(string id, int level, int x)
    {
        // Rune boxes never set the attack and HP labels.
        RuneInfo info = RuneDataBase.Instance.GetRuneForID(id);
        if (info == null)
        {
            DebugLog.LogWarning("TiptopCardDetails: no rune " + id);
            return;
        }
        Open(delegate(TiptopCardDetails box)
        {
            box.Show(Common.GetRuneImgPath(id), info.RuneName, info.Star, level);
        });
    }

    public static void CreateCardID(string userCardId, string button1StringID, string button2StringID, ButtonCallback callback)
    {
        // userCardId must name one of the player's cards, because the delegate uses the lookup
        // result without a null check.
        UserCardInfo card = UserData.Instance.CardGroup.GetUserCardInfo(userCardId);
        Open(delegate(TiptopCardDetails box)
        {
            box.ShowCard(CardDataBase.Instance.GetCardForID(card.CardId), card.Level);
            // Stored so that Close can pass it back together with the button index.
            box.m_strID = userCardId;
            box.m_pfunCallback = callback;
            box.m_labelButton1.gameObject.SetActive(true);
            box.m_labelButton1.stringID = button1StringID;
            box.m_labelButton2.gameObject.SetActive(true);
            box.m_labelButton2.stringID = button2StringID;
        });
    }

    /// <summary>
    /// Every box starts with both buttons hidden, and fill then shows whatever the caller wants.
    /// </summary>
    static void Open(Action<TiptopCardDetails> fill)
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/TiptopCardDetails", delegate(GameObject go)
        {
            TiptopCardDetails box = go.GetComponent<TiptopCardDetails>();
            box.m_labelButton1.gameObject.SetActive(false);
            box.m_labelButton2.gameObject.SetActive(false);
            fill(box);
        });
    }

    void ShowCard(CardInfo info, int level)
    {
        Show(Common.GetCardImgPath(info.CardId), info.CardName, info.Star, level);
        // The level is an index into the card's arrays. Level 0 reads the first entry, and a level
        // past the end of an array throws.
        m_labelAttack.text = info.AttackArray[level].ToString();
        m_labelHP.text = info.HpArray[level].ToString();
    }

    void Show(string img, string name, int star, int level)
    {
        // ResourceSystem.Load calls back at once, so the texture is set before the labels.
        ResourceSystem.Load(img, delegate(UnityEngine.Object asset)
        {
            m_uitexImg.mainTexture = asset as Texture;
        });
        m_labelName.text = name;
        m_labelStar.text = star.ToString();
        m_labelLevel.text = level.ToString();
    }

    void OnButton1() { Close(0); }
    void OnButton2() { Close(1); }
    /// <summary>
    /// Closing without a button does not call the callback.
    /// </summary>
    void OnClose() { UISystem.Instance.DestroyMessageBox(gameObject); }

    void Close(int button)
    {
        // The box is removed before the callback runs, so the callback sees it already gone.
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (m_pfunCallback != null)
            m_pfunCallback(m_strID, button);
    }
}
