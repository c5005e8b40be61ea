/*
 * Fills the content area of a generic message box. It holds an icon that is either a loaded
 * texture or an atlas sprite, a title, a description, count, coin, exp and honor labels, and a row
 * of star prefabs. SetTexture and SetSprite each hide the other kind of icon, so whichever runs
 * last decides which icon shows.
 */
using System;
using RTLService;
using UnityEngine;

public class MessageBoxContent : MonoBehaviour
{
    public UITexture m_pobjTextureIcon;
    public UISprite m_pobjSpriteIcon;



    public StringIDLabel m_pobjLabelTitle;
    public UILabel m_pobjLabelDiscp;

    public UILabel m_pobjLabelCoins;
    public UILabel m_pobjLabelExp;
    public UILabel m_pobjLabelCount;
    public UILabel m_Honor;
    public GridAutoCenter m_pobjGrid;


    public StringIDLabel m_Label_Last;//上次名次及点数
    public StringIDLabel m_Label_Base;//基础奖励
    public StringIDLabel m_Label_CardExtral;
    public StringIDLabel m_Label_FinderExtral;
    public StringIDLabel m_Label_MvpExtral;
    public StringIDLabel m_Label_Total;
    public StringIDLabel m_Label_Success;
    public StringIDLabel m_label_top1;
    public StringIDLabel m_label_top2;
    public StringIDLabel m_label_top3;
    public StringIDLabel m_label_top4;
    public StringIDLabel m_label_top5;
    public StringIDLabel m_label_topList;

    public UISprite m_Sprite_Exp;


    /// <summary>
    /// Loads the star prefab and adds count copies under the grid, then recenters the grid.
    /// Existing stars are kept, so a second call adds more, and count 0 only recenters.
    /// </summary>
    public void SetStar(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid.RefreshPosition();

        });
    }

    public void SetIconCount(string count)
    {
        m_pobjLabelCount.ifUserAbLine = false;
        m_pobjLabelCount.text = "X " + count;

        m_pobjLabelCount.gameObject.SetActive(true);
    }

    /// <summary>
    /// In Arabic, lineWidth and maxLineCount of the description label are set to 0 before the icon
    /// loads. The loaded asset is cast with as, so an asset that is not a texture leaves the icon
    /// texture null.
    /// </summary>
    public void SetTexture(string iconPath)
    {
        if (Singleton<LanguageSystem>.Instance.CurrentLanguage == "AR")
        {
            m_pobjLabelDiscp.lineWidth = 0;
            m_pobjLabelDiscp.maxLineCount = 0;           
        }        
        ResourceSystem.Load(iconPath, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon.mainTexture = (asset as UnityEngine.Texture);
            
        });

        if (m_pobjSpriteIcon != null)
        {
            m_pobjSpriteIcon.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Only logs the pause flag; nothing else changes.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
    }

    public void SetTitle(string stringID)
    {
        this.m_pobjLabelTitle.stringID = stringID;
    }

    /// <summary>
    /// Formats paramList into the title, so SetTitle must have set the template first.
    /// </summary>
    public void FillTitle(string[] paramList)
    {
        this.m_pobjLabelTitle.Format(paramList);
    }

    public void SetDiscp(string name)
    {      
        this.m_pobjLabelDiscp.text = name;
    }

    public void SetSprite(string name)
    {
        this.m_pobjSpriteIcon.spriteName = name;

        if (m_pobjTextureIcon != null)
        {
            m_pobjTextureIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The coin, exp and count labels all get an "X " prefix, so coins "250" displays as "X 250".
    /// Each setter turns ifUserAbLine off first.
    /// </summary>
    public void SetCoins(string coins)
    {
        m_pobjLabelCoins.ifUserAbLine = false;
        this.m_pobjLabelCoins.text ="X "+ coins;
    }

    public void SetExp(string exp)
    {
        m_pobjLabelExp.ifUserAbLine = false;
        this.m_pobjLabelExp.text ="X "+ exp;
    }

    /// <summary>
    /// Shows the honor label and puts the localized honor string, a run of spaces and "X " before
    /// the value.
    /// </summary>
    public void SetHonor(string honor)
    {
        m_Honor.gameObject.SetActive(true);
        m_Honor.ifUserAbLine = false;
        this.m_Honor.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("honor") + "       X " + honor;
    }


}
