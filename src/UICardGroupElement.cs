/*
 * Shows one deck slot in one of three states: locked, unlocked but empty, or holding a card with
 * its frame, name, level, attack, HP, stars and art. setLock and setCardID switch between these
 * and keep m_bIsLock, m_bEquipCard and m_strID in step with what is visible; UICardMain drives
 * both. Clicking a filled slot opens the card's details, whose first button asks the parent screen
 * to open the card set dialog.
 */
using UnityEngine;
using System;

public class UICardGroupElement : MonoBehaviour 
{
	public UISprite m_uisprCardBackground;
	public GameObject m_objCardLock;
    public GameObject m_objCardLock_sprite;
	public GameObject m_objCardUnLock;
	public UITexture m_uitexCardTex;
    public UILabel m_labelNextLevel;
	
	public StarNumManager m_StarNumManager;
	
	public UILabel m_labelName;
	
	public UILabel m_labelAttack;
	
	public UILabel m_labelHP;
	
	public UILabel m_labelLevel;
	
	string m_strID;

    bool m_bEquipCard;

    /// <summary>
    /// Slot index, -1 until UICardMain.Start assigns it.
    /// </summary>
    int m_n32Pos = -1;

    public string CardID
    {
        get { return m_strID; }
    }

    public int Pos
    {
        get { return m_n32Pos; }
        set { m_n32Pos = value; }
    }

    public bool IsEquipCard
    {
        get { return m_bEquipCard; }
    }

    public bool IsLock
    {
        get { return m_bIsLock; }
    }

    bool m_bIsLock = true;

    /// <summary>
    /// Always empties the slot and hides the next-level label; bLock only decides whether the lock
    /// sprite shows over the empty frame.
    /// </summary>
    public void setLock(bool bLock)
    {
        m_bIsLock = bLock;
        m_objCardLock.SetActive(true);
        m_objCardUnLock.SetActive(false);
        m_labelNextLevel.gameObject.SetActive(false);
        m_objCardLock_sprite.SetActive(m_bIsLock);
        m_bEquipCard = false;
        m_strID = null;
    }

    public void SetNextLevel(int level)
    {
        m_labelNextLevel.gameObject.SetActive(true);
        m_labelNextLevel.text = "Lv." + level.ToString();
    }
	
	public void setCardID(string id)
	{
		// Filling a locked slot unlocks it first.
		if(m_bIsLock)
			 setLock(false);
		
		if(string.IsNullOrEmpty(id))
		{
			m_objCardLock.SetActive(true);
			m_objCardUnLock.SetActive(false);
            m_labelNextLevel.gameObject.SetActive(false);
            m_objCardLock_sprite.SetActive(false);
			m_bEquipCard = false;
			
			m_strID = null;
			
			return;
		}
		
		m_objCardLock.SetActive(false);
		m_objCardUnLock.SetActive(true);
		m_bEquipCard = true;
		
		m_strID = id;
		
		// If the card is not in the player's collection the slot counts as equipped but keeps
		// whatever labels and art it showed before.
		UserCardInfo cardInfo = UserData.Instance.CardGroup.GetUserCardInfo(m_strID);
		if(cardInfo == null){
			return;
		}
		CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(cardInfo.CardId);
		
		if(info != null)
		{
			m_uisprCardBackground.spriteName = CardDataBase.GetCardFrameSmall(info.Race);
			m_labelName.text = info.CardName;
			// Names of 2, 3 or 4 characters get trailing spaces; other lengths are shown as they
			// are.
			if (info.CardName.Length == 3)
            {
				m_labelName.text = info.CardName + "      ";
			}
			else if (info.CardName.Length == 4)
            {
				m_labelName.text = info.CardName + "   ";
			}
			else if (info.CardName.Length == 2)
            {
				m_labelName.text = info.CardName + "           ";
			}

			m_labelLevel.text = "Lv." + cardInfo.Level.ToString();
			// Attack and HP arrays are indexed by the card's level.
			m_labelAttack.text = "AT:" + (info.AttackArray[cardInfo.Level]).ToString();
			
			m_labelHP.text = "HP:" + info.HpArray[cardInfo.Level].ToString();
			
			m_StarNumManager.setStarNum(info.Star);
			
			// The art loads asynchronously and is set on the texture when it arrives.
			ResourceSystem.Load(Common.GetCardImgPath(info.CardId), delegate(UnityEngine.Object asset) 
			{
                m_uitexCardTex.mainTexture = asset as Texture;
			});
		}
		else
		{
			Debug.LogWarning("cardInfo not find : " + cardInfo.CardId);
		   
            m_uisprCardBackground.spriteName = null;
            m_uitexCardTex.mainTexture = null;
	
			m_labelName.text = string.Empty;
			m_labelLevel.text = "0";
			m_labelAttack.text = "0";
			m_labelHP.text = "0";
			
			m_StarNumManager.setStarNum(0);
		}
	}

    void OnClick()
    {
        if (!String.IsNullOrEmpty(m_strID))
        {
			TiptopCardDetails.CreateCardID (m_strID,"round_peizhikapai","round_queding", 
			                               delegate(string id, int btnid) 
			                               {
				// Button 0 sends OnGUIShowGroupSet up this object's parents, where UICardGroup has
				// a handler that opens the card set dialog.
				if(btnid == 0)SendMessageUpwards("OnGUIShowGroupSet");
					
			});
        }
    }
}
