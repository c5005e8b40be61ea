/*
 * Fills in a battle result message box. Init picks the win or loss banner and background and hides
 * the world tree group. The caller then shows one layout through SetRankGroup, SetRongyu or
 * SetWorldTreeResult, and writes numbers through SetCoins and SetExp, which change no visibility.
 * SetHint, SetCondition and SetHornor share the hint label, so the last call decides its text.
 * OnSureButton destroys the box and then passes 1 to the stored callback if one is set.
 */
using System;
using RTLService;
using UnityEngine;

public class Battle_Result_MsgBox : MessageBox
{
    public UISprite m_pobjSpriteWinSmall;
    public UITexture m_pobjSpriteWinBG;
    public UILabel m_pobjLabelCoins;
    public UILabel m_pobjLabelExp;
    public UILabel m_pobjLabelRongyu;
    public UILabel m_pobjLabelCoins2;
    public UILabel m_pobjLabelExp2;
    public UILabel m_pobjLabelRongyu2;
    public StringIDLabel m_pobjLabelHint;
    public GameObject QitaGroup;
    public GameObject RongyuGroup;
    public GameObject RankGroup;
    public GameObject WorldTreeGroup;
    public UISprite m_Sprite_Score;
    public UISprite m_Sprite_Combo;
    public UILabel m_Label_Score;
    public UILabel m_Label_Combo;
    /// <summary>
    /// Combo multiplier label, shown and hidden together with the combo badge in
    /// SetWorldTreeResult.
    /// </summary>
    public UILabel m_Label_ScoreX;
    public UILabel m_Label_ComboX;
    public UnityEngine.Texture winbg;
    public UnityEngine.Texture lostbg;

    /// <summary>
    /// The banner sprite name must be set before MakePixelPerfect at the end resizes the banner to
    /// it.
    /// </summary>
    public void Init(bool win)
    {
        if (win)
        {
            m_pobjSpriteWinSmall.spriteName = "youwin";
            m_pobjSpriteWinBG.mainTexture = winbg;
        }
        else
        {
            m_pobjSpriteWinSmall.spriteName = "youlose";
            m_pobjSpriteWinBG.mainTexture = lostbg;
        }

        // This fires on every won battle's result screen while FreshStep holds exactly one entry.
        if (win && UserData.Instance.Info.FreshStep.Count==1)
        {
            MixpanelControlInterface.Instance.SendEvent("113_Frame_Quest1-1Victory");
            FlurryControlInterface.flurryTrackEvent("113_Frame_Quest1-1Victory");
        }
        WorldTreeGroup.gameObject.SetActive(false);
        m_pobjSpriteWinSmall.MakePixelPerfect();
    }

    /// <summary>
    /// Hides the world tree, rongyu and other groups before showing the rank group, and writes the
    /// three strings unchanged.
    /// </summary>
    public void SetRankGroup(string exp, string coin, string caifu)
    {
        WorldTreeGroup.gameObject.SetActive(false);
        RongyuGroup.SetActive(false);
        QitaGroup.SetActive(false);
        RankGroup.SetActive(true);
        m_pobjLabelCoins2.text = coin;
        m_pobjLabelExp2.text = exp;
        m_pobjLabelRongyu2.text = caifu;
    }

    /// <summary>
    /// Only writes the label. Whether it is visible depends on QitaGroup, which SetRongyu,
    /// SetRankGroup and SetWorldTreeResult hide.
    /// </summary>
    public void SetCoins(int n32Coins)
    {
        m_pobjLabelCoins.text = n32Coins.ToString();
    }

    /// <summary>
    /// Leaves RankGroup untouched, so a rank group shown by an earlier SetRankGroup call stays
    /// visible next to the rongyu group.
    /// </summary>
    public void SetRongyu(int n32Coins)
    {
        RongyuGroup.SetActive(true);
        QitaGroup.SetActive(false);
        WorldTreeGroup.gameObject.SetActive(false);
        m_pobjLabelRongyu.text = n32Coins.ToString();
    }

    /// <summary>
    /// Example: combo 1 hides the badge sprite and both combo labels, combo 4 shows sprite "4", and
    /// combo 7 shows "max". The combo label always receives comboScore.
    /// </summary>
    public void SetWorldTreeResult(int score, int combo, int comboScore)
    {
        WorldTreeGroup.gameObject.SetActive(true);
        RongyuGroup.SetActive(false);
        QitaGroup.SetActive(false);
        RankGroup.SetActive(false);
        m_Label_Score.text = score.ToString();
        m_Label_Combo.text = comboScore.ToString();
        if (combo <= 1)
        {
            m_Sprite_Combo.gameObject.SetActive(false);
            m_Label_ComboX.gameObject.SetActive(false);
            m_Label_Combo.gameObject.SetActive(false);
      
        }
        else
        {
            m_Sprite_Combo.gameObject.SetActive(true);
            m_Label_ComboX.gameObject.SetActive(true);
            m_Label_Combo.gameObject.SetActive(true);
            if (combo >=5)
            {
                m_Sprite_Combo.spriteName = "max";
            }
            else
            {
                m_Sprite_Combo.spriteName = combo.ToString();
            }
        }

    }

    /// <summary>
    /// Like SetCoins, this writes text only and changes no visibility.
    /// </summary>
    public void SetExp(int n32Exp)
    {
        m_pobjLabelExp.text = n32Exp.ToString();
    }

    /// <summary>
    /// Random.Range(1, 38) with ints yields 1 to 37, so "0" becomes a key from hint1 to hint37. The
    /// text is always the heading, a space, then the tip, with no language check.
    /// </summary>
    public void SetHint(string hintID)
    {
        if (hintID == "0")
            hintID = UnityEngine.Random.Range(1, 38).ToString();

        m_pobjLabelHint.stringID = string.Empty;
        m_pobjLabelHint.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint") + " " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint" + hintID);
    }

    /// <summary>
    /// Picks the finished or unfinished template, then formats condition into it. When GameClient
    /// reports Arabic, condition first passes through RTL.GetText with Hindi digits.
    /// </summary>
    public void SetCondition(string condition, bool finished)
    {
        if (finished)
        {
            m_pobjLabelHint.stringID = "stageFinished";
        }
        else
        {
            m_pobjLabelHint.stringID = "stageUnFinished";
        }
        if (GameClient.Instance.m_strLanguage == "AR")
        {
            m_pobjLabelHint.Format(new string[] { RTLService.RTL.GetText(condition, RTLService.RTL.NumberFormat.Hindi, false, 0) });
        }
        else
        {
            m_pobjLabelHint.Format(new string[] { condition });
        }
    }

    /// <summary>
    /// With hornor 15, the label reads the honor string followed by ": +15".
    /// </summary>
    public void SetHornor(int hornor)
    {
        m_pobjLabelHint.stringID = null;
        m_pobjLabelHint.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("honor") + ": +" + hornor;
    }

    private void OnSureButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
    }
}
