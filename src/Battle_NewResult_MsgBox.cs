/*
 * Fills in a battle result message box. Init picks the win or loss banner, background and buttons,
 * and the caller then picks a result layout by calling one of the group setters, each of which
 * switches GameObjects on and off and writes labels. SetRankGroup, SetRongyu, SetWorldTreeResult
 * and SetThiefBossResult each hide every other group. SetCoins and SetExp only show QitaGroup and
 * hide ThiefBossGroup. The hint, condition and honor setters all write the same hint label, so the
 * last one called wins. The three button handlers all close through OnSureButton, and two of them
 * then open another screen.
 */
using System;
using RTLService;
using UnityEngine;

public class Battle_NewResult_MsgBox : MessageBox
{
    public UISprite m_pobjSpriteWinSmall;
    public UITexture m_pobjSpriteWinBG;
    public UILabel m_pobjLabelCoins;
    public UILabel m_pobjLabelExp;
    public UILabel m_pobjLabelRongyu;
    public UILabel m_pobjLabelCoins2;
    public UILabel m_pobjLabelExp2;
    public UILabel m_pobjLabelRongyu2;
    /// <summary>
    /// Shared by SetHint, SetCondition and SetHornor; each one overwrites what the others put here.
    /// </summary>
    public StringIDLabel m_pobjLabelHint;
    public GameObject QitaGroup;
    public GameObject RongyuGroup;
    public GameObject RankGroup;
    public GameObject WorldTreeGroup;
    public GameObject ThiefBossGroup;
    public UISprite m_Sprite_Combo;
    public UILabel m_Label_Score;
    public UILabel m_Label_Combo;
    public StringIDLabel m_Label_Point;
    public StringIDLabel m_Label_Reduce;
    public UILabel m_Label_Gold;

    /// <summary>
    /// Background textures that Init swaps into m_pobjSpriteWinBG: winbg on a win, lostbg on a
    /// loss.
    /// </summary>
    public UnityEngine.Texture winbg;
    public UnityEngine.Texture lostbg;
    public UIButton m_Button_Qianghua;
    public UIButton m_Button_Store;


    public void Init(bool win)
    {
        // Both extra buttons show only after a loss. On a loss the Qianghua button is hidden again
        // below player level 7, so a level 5 player sees only the store button.
        m_Button_Qianghua.gameObject.SetActive(!win);
        m_Button_Store.gameObject.SetActive(!win);
        if (win)
        {
            m_pobjSpriteWinSmall.spriteName = "youwin";
            m_pobjSpriteWinBG.mainTexture = winbg;
        }
        else
        {
            m_pobjSpriteWinSmall.spriteName = "youlose";
            m_pobjSpriteWinBG.mainTexture = lostbg;
            if(UserData.Instance.Info.Level<7)
            {
                m_Button_Qianghua.gameObject.SetActive(false);
            }
        }

        // This fires on every won battle's result screen while FreshStep holds exactly one entry.
        if (win && UserData.Instance.Info.FreshStep.Count==1)
        {
            MixpanelControlInterface.Instance.SendEvent("113_Frame_Quest1-1Victory");
            FlurryControlInterface.flurryTrackEvent("113_Frame_Quest1-1Victory");
        }

        // Init hides the world tree and thief boss groups, so the result-specific setters must run
        // after Init to show them.
        ThiefBossGroup.gameObject.SetActive(false);
        WorldTreeGroup.gameObject.SetActive(false);
        // Resizes the banner to the sprite chosen above, so this call has to follow the spriteName
        // assignment.
        m_pobjSpriteWinSmall.MakePixelPerfect();
    }

    /// <summary>
    /// Rank layout: hides every other group and writes the three strings as given, with no number
    /// conversion.
    /// </summary>
    public void SetRankGroup(string exp, string coin, string caifu)
    {
        WorldTreeGroup.gameObject.SetActive(false);
        ThiefBossGroup.gameObject.SetActive(false);
        RongyuGroup.SetActive(false);
        QitaGroup.SetActive(false);
        RankGroup.SetActive(true);
        m_pobjLabelCoins2.text = coin;
        m_pobjLabelExp2.text = exp;
        m_pobjLabelRongyu2.text = caifu;
    }

    /// <summary>
    /// Leaves RongyuGroup, RankGroup and WorldTreeGroup as they are, so the coin group can end up
    /// visible next to whichever of those is already active.
    /// </summary>
    public void SetCoins(int n32Coins)
    {
        QitaGroup.SetActive(true);
        ThiefBossGroup.gameObject.SetActive(false);
        m_pobjLabelCoins.text = n32Coins.ToString();
    }

    public void SetRongyu(int n32Coins)
    {
        RongyuGroup.SetActive(true);
        QitaGroup.SetActive(false);
        ThiefBossGroup.gameObject.SetActive(false);
        RankGroup.SetActive(false);
        WorldTreeGroup.gameObject.SetActive(false);
        m_pobjLabelRongyu.text = n32Coins.ToString();
    }

    /// <summary>
    /// score goes into the score label, and comboScore, not combo, goes into the combo label. combo
    /// only picks the badge: 0 or 1 hides the badge and the label, 3 shows sprite "3", and 5 or
    /// more shows "max".
    /// </summary>
    public void SetWorldTreeResult(int score, int combo, int comboScore)
    {
        WorldTreeGroup.gameObject.SetActive(true);
        RongyuGroup.SetActive(false);
        QitaGroup.SetActive(false);
        RankGroup.SetActive(false);
        ThiefBossGroup.gameObject.SetActive(false);
        m_Label_Score.text = score.ToString();
        m_Label_Combo.text = comboScore.ToString();
        if (combo <= 1)
        {
            m_Sprite_Combo.gameObject.SetActive(false);
            m_Label_Combo.gameObject.SetActive(false);
        }
        else
        {
            m_Sprite_Combo.gameObject.SetActive(true);
            m_Label_Combo.gameObject.SetActive(true);
            if (combo >= 5)
            {
                m_Sprite_Combo.spriteName = "max";
            }
            else
            {
                m_Sprite_Combo.spriteName = combo.ToString();
            }
        }
        Debug.Log("wrold Tree__________()()()()())()");
    }

    /// <summary>
    /// Like SetCoins, this shows QitaGroup without hiding the rongyu, rank or world tree groups.
    /// </summary>
    public void SetExp(int n32Exp)
    {
        QitaGroup.SetActive(true);
        ThiefBossGroup.gameObject.SetActive(false);
        m_pobjLabelExp.text = n32Exp.ToString();
    }

    /// <summary>
    /// hintID "0" means pick a random tip. Random.Range with int arguments excludes the upper
    /// bound, so the key becomes hint1 through hint37. Arabic puts the numbered tip before the
    /// heading and runs both through RTL.GetText with Hindi digits; other languages print the
    /// heading, a space, then the tip.
    /// </summary>
    public void SetHint(string hintID)
    {
        if (hintID == "0")
            hintID = UnityEngine.Random.Range(1, 38).ToString();

        m_pobjLabelHint.stringID = string.Empty;

        if (Singleton<LanguageSystem>.Instance.CurrentLanguage == "AR")
        {
            m_pobjLabelHint.text = RTLService.RTL.GetText(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint" + hintID), RTLService.RTL.NumberFormat.Hindi, false, 99) + " " + RTLService.RTL.GetText(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint"), RTLService.RTL.NumberFormat.Hindi, false, 99);

        }
        else
        {
            m_pobjLabelHint.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint") + " " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("hint" + hintID);
        }
    }

    /// <summary>
    /// In Arabic, this method fills the finished or unfinished template itself with
    /// Common.FillString and leaves stringID empty. Other languages set stringID and let the label
    /// format the condition into it.
    /// </summary>
    public void SetCondition(string condition, bool finished)
    {
        if (Singleton<LanguageSystem>.Instance.CurrentLanguage == "AR")
        {
            string stringkey = string.Empty;
            if (finished)
            {
                stringkey = "stageFinished";
            }
            else
            {
                stringkey = "stageUnFinished";
            }

            m_pobjLabelHint.stringID =string.Empty;

            m_pobjLabelHint.text = Common.FillString(RTLService.RTL.GetText(Singleton<LanguageSystem>.Instance.IDTable.GetUIString(stringkey), RTLService.RTL.NumberFormat.Hindi, false, 0), new string[] { RTLService.RTL.GetText(condition, RTLService.RTL.NumberFormat.Hindi, false, 0) });
        }
        else
        {
            if (finished)
            {
                m_pobjLabelHint.stringID = "stageFinished";
            }
            else
            {
                m_pobjLabelHint.stringID = "stageUnFinished";
            }
            // This reads GameClient.Instance.m_strLanguage, not the LanguageSystem setting tested
            // above. The RTL conversion here runs only when CurrentLanguage is not "AR" but
            // m_strLanguage is.
            if (GameClient.Instance.m_strLanguage == "AR")
            {
                m_pobjLabelHint.Format(new string[] { RTLService.RTL.GetText(condition, RTLService.RTL.NumberFormat.Hindi, false, 0) });
            }
            else
            {
                m_pobjLabelHint.Format(new string[] { condition });
            }
        }

    }

    /// <summary>
    /// Example with hornor 15: other languages show the honor string followed by ": +15", while
    /// Arabic shows "15+ :" followed by the RTL-converted honor string.
    /// </summary>
    public void SetHornor(int hornor)
    {
        m_pobjLabelHint.stringID = null;
        if (Singleton<LanguageSystem>.Instance.CurrentLanguage == "AR")
        {
            m_pobjLabelHint.text = hornor + "+ :" + RTLService.RTL.GetText(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("honor"), RTLService.RTL.NumberFormat.Hindi, false, 99);
        }
        else
        {
            m_pobjLabelHint.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("honor") + ": +" + hornor;
        }
    }

    /// <summary>
    /// The reduce label is hidden when cd is exactly "0", but it is formatted with cd either way.
    /// gold is written as given, and p fills the point template.
    /// </summary>
    public void SetThiefBossResult(string gold, string p, string cd)
    {
        WorldTreeGroup.gameObject.SetActive(false);
        RongyuGroup.SetActive(false);
        QitaGroup.SetActive(false);
        RankGroup.SetActive(false);
        ThiefBossGroup.gameObject.SetActive(true);
        m_Label_Gold.text = gold;
        m_Label_Point.Format(new string[] { p });
        m_Label_Reduce.gameObject.SetActive(cd != "0");
        m_Label_Reduce.Format(new string[] { cd });
    }

    /// <summary>
    /// Closes the box and fires the callback before creating the strengthen layer, so the callback
    /// runs before that layer exists.
    /// </summary>
    private void OnQiangHua()
    {
        OnSureButton();
        UISystem.Instance.CreateLayer("StrengthenRoom/StrengthenNewMainInterface");

    }

    /// <summary>
    /// Same order as OnQiangHua: close and callback first, then open the store layer.
    /// </summary>
    private void OnStore()
    {
        OnSureButton();
        UISystem.Instance.CreateLayer("Store/UIStore");

    }
    /// <summary>
    /// Destroys the box before calling m_pfunCallback with 1, and skips a null callback. It then
    /// clears GuideFinish whenever it was set, so the flag is always false afterward.
    /// </summary>
    private void OnSureButton()

    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
        if (UserData.Instance.GuideFinish)
        {
            UserData.Instance.GuideFinish = false;
        }
        
    }


}
