/*
 * Fills one award row from a JSON award record: an optional login date plus the type name go into
 * the name label, and the AwardType string decides how the value label and picture are set. Amount
 * types 1, 2, 3, 6 and 7 show the amount with localized text and a fixed header icon. Card and
 * rune types 4, 5 and 8 look the item up in its database, show its name, load its image through a
 * callback into the texture and show its star count. Each type branch returns, so only one branch
 * ever runs.
 */
using System;
using UnityEngine;
using LitJson;
using Protocol;
using IFaceBookForUnity;
using IPhone;

/// <summary>
/// Row component whose public widgets are assigned in the inspector and filled by Init.
/// </summary>
public class AwardPrefab : MonoBehaviour {

	public UITexture m_uitexCardTex;
	public UISprite m_uiHeaderSprite;
	public StarNumManager m_StarNumManager;
	public UILabel m_LabelName;
	public UILabel m_LabelValue;
    public UISprite m_Sprite_CardTreating;

	/// <summary>
	/// TypeName, AwardType and AwardValue are read without any Contains check, while TypeTime and
	/// AwardNum are optional. An AwardType outside 1 to 8 sets only the name label.
	/// </summary>
	public void Init(JsonData data){
        DebugLog.Log(data.ToJson());
        // The treatment marker and header icon start hidden, and only the branches that use them
        // switch them back on.
        m_Sprite_CardTreating.gameObject.SetActive(false);
        m_uiHeaderSprite.gameObject.SetActive(false);
		m_LabelName.text = string.Empty;
		string strTypeTime = string.Empty;
		// A TypeTime of 1 marks a login award. For example, a Time on March 5 gives "3/5" plus the
		// Award_login text and two spaces before TypeName. Because of int.Parse, a non-numeric
		// TypeTime throws.
		if(data.Contains("TypeTime") && data["TypeTime"]!=null && int.Parse(data["TypeTime"].ToString()) == 1)
		{
			System.DateTime newDate = Common.GetTime(data["Time"].ToString());
			strTypeTime = newDate.Month.ToString()+"/"+newDate.Day.ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_login")+ "  ";
			m_LabelName.text = newDate.Month.ToString()+"/"+newDate.Day.ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_login")+ "  ";
		}
		strTypeTime += data["TypeName"].ToString();
		m_LabelName.text = strTypeTime;
        // Amount awards work like this: an AwardValue of 500 with type 1 gives "500" followed by
        // the Award_1 text.
        if (data["AwardType"].ToString() == "1")
        {
			// For Arabic the order is reversed: the Award_ text comes first, then two spaces, then
			// the amount.
			if("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
			{
				m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString())+"  "+data["AwardValue"].ToString();
			}else{
				m_LabelValue.text = data["AwardValue"].ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString());
			}
			m_uiHeaderSprite.spriteName = "coin.jpg";
			m_uiHeaderSprite.gameObject.SetActive(true);
            return;
        }

        if (data["AwardType"].ToString() == "2")
        {
			if("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
			{
				m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString())+"  "+data["AwardValue"].ToString();
			}else{
				m_LabelValue.text = data["AwardValue"].ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString());
			}
			m_uiHeaderSprite.spriteName = "icon_crash3";
			m_uiHeaderSprite.gameObject.SetActive(true);
			return;
		}

        if (data["AwardType"].ToString() == "3")
        {
			if("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
			{
				m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString())+"  "+data["AwardValue"].ToString();
			}else{
				m_LabelValue.text = data["AwardValue"].ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString());
			}
			m_uiHeaderSprite.spriteName = "cash.jpg";
			m_uiHeaderSprite.gameObject.SetActive(true);
			return;
		}

		if (data["AwardType"].ToString() == "6")
		{
			if("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
			{
				m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString())+"  "+data["AwardValue"].ToString();
			}else{
				m_LabelValue.text = data["AwardValue"].ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString());
			}
			m_uiHeaderSprite.spriteName = "button_rect_stimina";
			m_uiHeaderSprite.gameObject.SetActive(true);
			return;
		}

        if (data["AwardType"].ToString() == "4")
        {
            // For a card award, AwardValue is a card id. An unknown id returns before the value
            // label, texture or stars are touched.
            CardInfo foInfo = CardDataBase.Instance.GetCardForID(data["AwardValue"].ToString());
            if (foInfo == null)
                return;

            m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.CardName;
            if (data.Contains("AwardNum"))
            {
                // When AwardNum is present, it replaces the label with the same text plus " * "
                // and the count, for example "name * 3".
                m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.CardName + " * " + data["AwardNum"];
            }
            // The texture is assigned in the load callback, so the widget is switched on before
            // its image may have arrived.
            ResourceSystem.Load(Common.GetCardHeadPath(foInfo.CardId), delegate(UnityEngine.Object asset)
            {
                m_uitexCardTex.mainTexture = asset as Texture;
            });
            m_uitexCardTex.gameObject.SetActive(true);

            m_StarNumManager.setStarNum(foInfo.Star);
            m_StarNumManager.gameObject.SetActive(true);

            return;
        }

        if (data["AwardType"].ToString() == "5")
        {
            // Rune awards follow the card path but use the rune database and rune image path.
            RuneInfo foInfo = RuneDataBase.Instance.GetRuneForID(data["AwardValue"].ToString());
            if (foInfo == null )
                return;

            m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.RuneName;
            ResourceSystem.Load(Common.GetRuneImgPath(foInfo.RuneId), delegate(UnityEngine.Object asset)
            {
                m_uitexCardTex.mainTexture = asset as Texture;
            });
            m_uitexCardTex.gameObject.SetActive(true);

            m_StarNumManager.setStarNum(foInfo.Star);
            m_StarNumManager.gameObject.SetActive(true);
            if (data.Contains("AwardNum"))
            {
                m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.RuneName + " * " + data["AwardNum"];
            }
            return;
        }
		if (data["AwardType"].ToString() == "7")
		{
			if("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
			{
				m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString())+"  "+data["AwardValue"].ToString();
			}else{
				m_LabelValue.text = data["AwardValue"].ToString()+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString());
			}
			m_uiHeaderSprite.spriteName = "Icon_CountryWar";
			m_uiHeaderSprite.gameObject.SetActive(true);
			return;
		}

        if (data["AwardType"].ToString() == "8")
        {
            // Type 8 is shown like a card award but also turns on the treatment sprite. The header
            // icon stays hidden.
            CardInfo foInfo = CardDataBase.Instance.GetCardForID(data["AwardValue"].ToString());
            if (foInfo == null)
                return;

            m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.CardName;
            ResourceSystem.Load(Common.GetCardHeadPath(foInfo.CardId), delegate(UnityEngine.Object asset)
            {
                m_uitexCardTex.mainTexture = asset as Texture;
            });
            m_uitexCardTex.gameObject.SetActive(true);

            m_StarNumManager.setStarNum(foInfo.Star);
            m_StarNumManager.gameObject.SetActive(true);

            m_Sprite_CardTreating.gameObject.SetActive(true);
            if (data.Contains("AwardNum"))
            {
                m_LabelValue.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Award_" + data["AwardType"].ToString()) + " " + foInfo.CardName + " * " + data["AwardNum"];
            }

            return;
        }

    }

    /// <summary>
    /// Only logs the pause flag when the application pauses or resumes.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
    }

}
