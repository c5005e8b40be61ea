/*
 * Drives the deck screen: it fetches the player's card groups, lays them out as numbered slots,
 * and shows one slot at a time with its cards, runes, name and arrow buttons. OnLoad starts a
 * fetch through UserData, and OnGetUserNewCardGroup builds the slot maps once through
 * setCommonGroupData. It then renders through setEquipCardsRunes, which fills UICardMain and
 * UIRuneMain and refreshes UICardUserInfo. Moving to a real group first makes it the server-side
 * default and refetches, while placeholder slots (ids starting with "g") are shown locally. Buying
 * a group clears the maps so the next fetch rebuilds them with the larger slot count.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class UICardGroup : MonoBehaviour 
{
	const string m_strGroupRunesSetPrefab = "GUI/CardGroup/CardsRunesSet";
	
	public GameObject m_objNameSetPrefab;
	
    GameObject m_objHeadersSet;

    UICardsRunesSet m_UICardsRunesSet;

	public UIRuneMain m_UIRuneMain;

	public UICardMain m_UICardMain;

	public UICardUserInfo m_UICardUserInfo;

    public UILabel m_CardName;

	int m_n32GetUserCardGroupCnt;
	
	/// <summary>
	/// Id of the real group on show, or "0" while a placeholder slot is shown;
	/// OnGetUserNewCardGroup resets CurrentId to the default group only when this is "0".
	/// </summary>
	string m_strNowGroupId;

    /// <summary>
    /// True while a placeholder slot is shown; passed to the CardsRunesSet dialog as
    /// IsCreateNewGroup.
    /// </summary>
    bool m_bIsCreateNewGroup;

    /// <summary>
    /// Maps each slot key to its slot index: real group ids, and "g" plus the index for empty
    /// slots. CardGroupIdIndexList is the inverse, so the two are cleared and filled together.
    /// </summary>
    Dictionary<String, int> CardGroupIdList = new Dictionary<String, int>();
    Dictionary<int, String> CardGroupIdIndexList = new Dictionary<int, String>();

    /// <summary>
    /// Localization keys; only the first is read, for the war deck in slot 0.
    /// </summary>
    private string[] g_szCardGroupTxtKey ={"势力战卡组","第一卡组", "第二卡组" ,"第三卡组","第四卡组"};
    public UIButton m_BtnLeft;					// card group left
    public UIButton m_BtnRight;					// card group right
    public UIButton m_SetCard;					// set card button
    public UIButton m_SetRune;					// set rune button
    public UIButton m_BuyCardGroup;				// buy a new card group
    public UIButton m_ChangeCardGroupName;		// change the name of card group

    string CurrentId;							// id of current card group
    /// <summary>
    /// One entry per slot in display order; null entries are slots with no group yet.
    /// </summary>
    JsonData[] GroupData;
    int countryWarGroupId;						//势力战的卡组ID
    int rmbGroupNum;							//RMB购买的卡组数量
    int rmbGroupCash;							//RMB购买卡组价格
    bool BuyCard = false;						//是否购买卡组

	private void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	    ClearData();
	}

    void ClearData()
    {
        CardGroupIdList.Clear();
        CardGroupIdIndexList.Clear();
        m_strNowGroupId = "0";
    }

	void OnRefresh(UISystem.LoadOperation op)
	{
		
	}

	void OnGUIExitGardGroup()
	{
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.ClickButtonBack);
		UISystem.Instance.Backward(gameObject);
	}

	void OnGUIShowGroupSet()
	{
	    showCardsRunesSet(true);   
	}
    void OnGUIShowRunesSet()
    {
        showCardsRunesSet(false);
    }

    #region modify the character's current CardGroup
	void OnGUIShowCardGroupChg()
	{
	}

    void OnClickCardGroupChg(int id)
	{
	}
    #endregion

    #region get CardGroups Datas
    void OnGUIGetCardGroup()
    {
        UserData.Instance.RequestUserNewCardGroup();
    }

    void OnGetUserNewCardGroup(Response ret)
    {
        // A failed fetch ends the loading state and leaves the screen, so nothing below runs.
        if (ret.NetError || !ret.Success)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            UISystem.Instance.Backward(gameObject);
            return;
        }

        UISystem.Instance.OnLoadOK(gameObject);
        Singleton<GuideSystem>.Instance.OnEvent(GuideCondition.EnterCardRuneGroup);

        // The maps are built only when empty: on the first fetch and after buyCardGroupBack clears
        // them. Refetches after a default switch reuse the existing layout, and Dictionary.Add
        // would throw on the repeated ids anyway.
        if (CardGroupIdList.Count == 0)
        {
            setCommonGroupData(ret.Data);
        }
        // After a purchase CurrentId is kept so the same slot stays on show; otherwise a
        // placeholder selection ("0") falls back to the player's default group.
        if (BuyCard)
        {
            BuyCard = false;
        }
        else
        {
            if (m_strNowGroupId == "0")
            {
                CurrentId = UserData.Instance.Info.DefaultGroup;
            }
        }
        
        // Must come after the map build, since setEquipCardsRunes looks CurrentId up in
        // CardGroupIdList.
        setEquipCardsRunes(CurrentId);

        m_UICardUserInfo.updateAck();
    }

    /*
     * common group is where you get a default value of your character's CardGroup    
     * also it put all date into a CardGroupIdList
     * also it sort a default value
     */
    void setCommonGroupData(JsonData data)
    {
        // Each field is read only when present, so a missing one keeps the value from an earlier
        // call; int.Parse throws if a value is not an integer string.
        if (data.Contains("legionWarGroupId"))
        {
            countryWarGroupId = int.Parse(data["legionWarGroupId"].ToString());
        }
        if (data.Contains("RmbGroupNum"))
        {
            rmbGroupNum = int.Parse(data["RmbGroupNum"].ToString());
        }
        if(data.Contains("RmbGroupCash"))
        {
            rmbGroupCash = int.Parse(data["RmbGroupCash"].ToString());
        }
        // Slot count grows with level: below 15 one slot, below 25 two, below 35 three. From 35 it
        // is four plus the bought groups, plus one more slot when RmbGroupCash is nonzero, which
        // setEquipCardsRunes turns into the buy slot. For example level 40 with rmbGroupNum 2 and
        // cash 50 gives 4 + 2 + 1 = 7 slots.
        int level = UserData.Instance.Info.Level;
        if (countryWarGroupId == 0)
        {
			if(level < 35){
	            if (level < 15)
	            {
	                GroupData = new JsonData[1];
	            }
	            else if (level < 25)
	            {
	                GroupData = new JsonData[2];
	            }
	            else if(level < 35)
	            {
	                GroupData = new JsonData[3];
	            }
			}
			else if (rmbGroupCash == 0) {
				GroupData = new JsonData[4 + rmbGroupNum];
			}
			else{
				GroupData = new JsonData[4 + rmbGroupNum + 1];
			}
			for (int i = 0; i < data["Groups"].Count; i++)
			{
				GroupData[i] = data["Groups"][i];            
			}

        }
        else
        {
            // With a war deck each tier from level 15 gets one extra slot (3, 4, then 5 plus
            // bought groups); below 15 it stays at one.
            if (level < 35)
            {
                if (level < 15)
                {
                    GroupData = new JsonData[1];
                }
                else if (level < 25)
                {
                    GroupData = new JsonData[3];
                }
				else if (level < 35)
                {
                    GroupData = new JsonData[4];
                }
            }
			else if (level >= 35) {
				if(rmbGroupCash == 0){
					GroupData = new JsonData[5 + rmbGroupNum];
				}else{
					GroupData = new JsonData[5 + rmbGroupNum + 1];
				}
			}
            // Groups are copied in server order, but the war deck is swapped into slot 0 and
            // whatever sat there moves to its position. E.g. Groups [101, 102, 900] with war id
            // 900 end as slots [900, 102, 101].
            for (int i = 0; i < data["Groups"].Count; i++)
            {
                if (countryWarGroupId == int.Parse(data["Groups"][i]["GroupId"].ToString()))
                {
                    JsonData warGroup = GroupData[0];
                    GroupData[i] = warGroup;
                    GroupData[0] = data["Groups"][i];
                }
                else
                {
                    GroupData[i] = data["Groups"][i];
                }
            }
        }

        // Empty slots get "g" plus their index as key. E.g. 3 slots holding groups 101 and 102 map
        // 101→0, 102→1, g2→2.
        for (int i = 0; i < GroupData.Length; i++)
        {
            if (GroupData[i] != null)
            {
                CardGroupIdList.Add(GroupData[i]["GroupId"].ToString(), i);
                CardGroupIdIndexList.Add(i, GroupData[i]["GroupId"].ToString());
            }
            else
            {
                CardGroupIdList.Add("g" + i.ToString(), i);
                CardGroupIdIndexList.Add(i, "g" + i.ToString());
            }
                        
        }
    }
    #endregion

    // on load data into ui
	void OnLoad(UISystem.LoadOperation op)
	{
		op.bInLoading = true;
        m_strNowGroupId = UserData.Instance.Info.DefaultGroup;
        CurrentId = UserData.Instance.Info.DefaultGroup;
		OnGUIGetCardGroup();
		
		m_UICardUserInfo.updateUserInfo();
	}

	// create a CardsRunesSet dialog
    void showCardsRunesSet(bool bShowCards)
	{
        // The callback hands the new dialog the current placeholder flag, this screen, and
        // bShowCards: true from OnGUIShowGroupSet for cards, false from OnGUIShowRunesSet for
        // runes.
        UISystem.Instance.CreateLayer("CardGroup/CardsRunesSet", 
            new UISystem.OnLayerCreate((GameObject layer) =>
            {
                UICardsRunesSet m_UICardsRunesSet = layer.GetComponent<UICardsRunesSet>();
                m_UICardsRunesSet.IsCreateNewGroup = m_bIsCreateNewGroup;
                m_UICardsRunesSet.Init(bShowCards, this);

            }));
	}

    public void OnGUIUpdateCardGroup()
    {
    }


    // get and set currentId
	public string NowGroupId
	{
		get {return m_strNowGroupId;}
		set {m_strNowGroupId = value;}		
	}

    // set card button and rune button and total attack and total energy
    void setEquipCardsRunes(String groupID)
    {
        // Every slot is locked and emptied before the level limits reopen the allowed ones, so no
        // card from the previous group remains.
        CurrentId = groupID;
        m_UICardMain.cleanEquipCards();
        m_UIRuneMain.cleanEquipRunes();

        int cardMaxNum = UserInfo.CardSlotThatLevel(UserData.Instance.Info.Level);
        int cardMaxNextLv = UserInfo.CardNextSlotLevel(UserData.Instance.Info.Level);
        m_UICardMain.setMaxEquipNum(cardMaxNum, cardMaxNextLv);

        int runeMaxNum = UserInfo.RuneSlotThatLevel(UserData.Instance.Info.Level);
        int runeMaxNextLv = UserInfo.RuneNextSlotLevel(UserData.Instance.Info.Level);
        m_UIRuneMain.setMaxEquipNum(runeMaxNum, runeMaxNextLv);

        #region CardName and CardGroup turn
        m_BtnLeft.gameObject.SetActive(true);
        m_BtnRight.gameObject.SetActive(true);
        m_BuyCardGroup.gameObject.SetActive(false);
        m_ChangeCardGroupName.gameObject.SetActive(false);
        m_SetCard.gameObject.SetActive(true);
        m_SetRune.gameObject.SetActive(true);
        // A name saved in PlayerPrefs under the group id wins; otherwise the label is built from
        // the slot index. With a war deck, slot 0 uses the war-deck key and slot n reads as deck
        // n; without one, slot n reads as deck n + 1. E.g. slot 2 reads as deck 3 without a war
        // deck and deck 2 with one.
        if (!PlayerPrefs.HasKey(groupID))
        {
            string[] jsstr = new string[1];
            if(countryWarGroupId != 0)
            {
                if(CardGroupIdList[groupID] == 0)
                {
                    m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Singleton<LanguageSystem>.Instance.IDTable.GetUIString(g_szCardGroupTxtKey[CardGroupIdList[groupID]]);
                }
                else
                {
                    jsstr[0] = (CardGroupIdList[groupID]).ToString();
                    m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), jsstr);
                }
            }
            else
            {
                jsstr[0] = (CardGroupIdList[groupID] + 1).ToString();
                m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "   " + Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组"), jsstr);
            }
        }
        else
        {
            m_CardName.text = "No." + CardGroupIdList[groupID].ToString() + "  " + PlayerPrefs.GetString(groupID);
        }
        #endregion

        // is a new card
        if (String.IsNullOrEmpty(groupID) || groupID.StartsWith("g"))
        {
            // Placeholder slot: nothing is equipped, and the method returns before any group data
            // is read.
            m_ChangeCardGroupName.gameObject.SetActive(false);

            m_bIsCreateNewGroup = true;
            m_strNowGroupId = "0";
            // From level 35, when RmbGroupCash is nonzero the last slot is the purchase slot: the
            // buy button replaces the card and rune buttons.
            if (UserData.Instance.Info.Level >= 35)
            {
                if (CardGroupIdList[groupID] == CardGroupIdList.Count - 1)
                {
                    m_BtnRight.gameObject.SetActive(false);
                    if (UserData.Instance.CardGroup.RmbGroupCash == 0)
                    {
                        m_BuyCardGroup.gameObject.SetActive(false);
                        m_SetCard.gameObject.SetActive(true);
                        m_SetRune.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BuyCardGroup.gameObject.SetActive(true);
                        m_UICardMain.cleanEquipCards();
                        m_UIRuneMain.cleanEquipRunes();
                        m_SetCard.gameObject.SetActive(false);
                        m_SetRune.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (CardGroupIdList[groupID] == CardGroupIdList.Count - 1)
                {
                    m_BtnRight.gameObject.SetActive(false);
                }
            }

            return;
        }

        // Real group: it becomes the edit target and the selection, and "No." plus its slot index
        // is broadcast; UICardUserInfo has a matching UpdateGroupId that writes such text to its
        // group label.
        EditCardModel.Instance.CurrentEditCardGroupId = groupID;
        m_strNowGroupId = groupID;
        m_bIsCreateNewGroup = false;
        UISystem.Instance.BroadcastMessage("UpdateGroupId", ("No."+ CardGroupIdList[groupID].ToString()));
        // Cards fill free unlocked slots in order; any beyond the unlocked count are only logged
        // by EquipCard.
        string[] groups = UserData.Instance.CardGroup.GetUserCardGroup(groupID).GetUserCardIDs();
        
        for (int i = 0; i < groups.Length; ++i)
        {
            m_UICardMain.EquipCard(groups[i]);
        }

        // Runes come from the default group, not groupID; real groups reached by the arrows are
        // made default before they render, so the two match there.
        string[] runes = UserData.Instance.CardGroup.GetUserCardGroup(UserData.Instance.Info.DefaultGroup).
            GetUserRuneIDs();
        for (int i = 0; i < runes.Length; ++i)
        {
            m_UIRuneMain.EquipRune(runes[i]);
        }
        if(groupID == countryWarGroupId.ToString())
        {
            m_BuyCardGroup.gameObject.SetActive(false);
            m_ChangeCardGroupName.gameObject.SetActive(false);
        }
        else
        {
            m_ChangeCardGroupName.gameObject.SetActive(true);
        }

        // Arrows are hidden at the ends, which keeps the index ±1 lookups in OnCardGroupLeftBtn
        // and OnCardGroupRightBtn inside the maps.
        if(CardGroupIdList[groupID] == 0)
        {
            m_BtnLeft.gameObject.SetActive(false);
        }
        if(CardGroupIdList[groupID] == (CardGroupIdList.Count -1))
        {
            m_BtnRight.gameObject.SetActive(false);
        }
    }
    
    #region Siwtch the character's current CardGroup
    /// <summary>
    /// Asks the server to make DefaultGroup the default, then shows it and reloads. On failure
    /// DefaultGroup goes back to oldGroupId and the deck on show stays.
    /// </summary>
    void ShowCardGroupView(string oldGroupId)
    {
        UISystem.Instance.ShowLoading(gameObject);
        WWWForm param = new WWWForm();
        param.AddField("GroupId", UserData.Instance.Info.DefaultGroup);
        HttpClient.Instance.Request("card.php?do=SetDefalutGroup", param,
        (Response ret) =>
        {
            UISystem.Instance.OnLoadOK(gameObject);
            if (ret.Success)
            {
				// chear data and get new CardGroup Data and change nowGroupId
				m_strNowGroupId = UserData.Instance.Info.DefaultGroup;
				// With m_strNowGroupId already set to the new default, OnGetUserNewCardGroup keeps
				// this CurrentId, and since the maps are not cleared the slot layout stays the
				// same.
				CurrentId = UserData.Instance.Info.DefaultGroup;
				OnGUIGetCardGroup();
            }
            else
            {
                UserData.Instance.Info.DefaultGroup = oldGroupId;   // 设值默认卡组
            }
        }
        );
    }
    #endregion

    void OnCardGroupLeftBtn()
    {
        // Steps one slot left through both maps: e.g. CurrentId 102 at slot 1 leads to whatever id
        // holds slot 0.
        DealDefaultCardGroup(CardGroupIdIndexList[CardGroupIdList[CurrentId] - 1]);
    }

    void OnCardGroupRightBtn()
    {
        DealDefaultCardGroup(CardGroupIdIndexList[CardGroupIdList[CurrentId] + 1]);
    }

    void DealDefaultCardGroup(String id)
    {
        // Placeholder slots render locally with no server call. Real groups are set as default
        // before the request, keeping the previous default so it can be put back.
        if (id.StartsWith("g"))
        {
            m_strNowGroupId = String.Empty;
            setEquipCardsRunes(id);
        }
        else
        {
            string oldGroupId = UserData.Instance.Info.DefaultGroup;
            UserData.Instance.Info.DefaultGroup = id;
            ShowCardGroupView(oldGroupId);
        } 
    }

	void OnGUIShowCardGroupChangeName(){
		m_objHeadersSet = Instantiate(m_objNameSetPrefab) as GameObject;
		
		m_objHeadersSet.transform.parent = gameObject.transform;
		m_objHeadersSet.transform.localScale = Vector3.one;
		m_objHeadersSet.transform.localPosition = new Vector3(0,0,-10);
        m_objHeadersSet.GetComponent<ChangeCardGroupName>().Init();
	}

    void UICardGroupChangeName()
    {
        // Redraws the name label from the PlayerPrefs entry for CurrentId; without one only the
        // slot number shows.
        if (!PlayerPrefs.HasKey(CurrentId))
        {
            m_CardName.text = "No." + CardGroupIdList[CurrentId].ToString();
        }else{
            m_CardName.text = "No." + CardGroupIdList[CurrentId].ToString() + "  " + PlayerPrefs.GetString(CurrentId);
        }
    }

    #region buy a new card group
    void OnGUIShowCardGroupBuy()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/Agree_Cancel_Buy_MsgBox",
           new UISystem.OnLayerCreate((GameObject layer) =>
           {
               Agree_Cancel_Buy_MsgBox msg = layer.GetComponent<Agree_Cancel_Buy_MsgBox>();
               string[] js = new string[1];
               js[0] = UserData.Instance.CardGroup.RmbGroupCash.ToString();
               msg.Init("buyNewCardGroup", js);
               msg.SetCallback(new MessageBox.MessageBoxCallback(buyCardGroup));
           }));
    }

    void buyCardGroup(int i)
    {
        // Only choice 1 sends the purchase request; any other value does nothing.
        if (i == 1)
        {
            UISystem.Instance.ShowLoading(gameObject);
            HttpClient.Instance.Request(Url.NEWCARDGROUP_BUYNEWCARD, null, buyCardGroupBack);
        }
    }

    void buyCardGroupBack(Response res)
    {
        UISystem.Instance.OnLoadOK(gameObject);

        if (res.NetError || !res.Success)
        {
            return;
        }
        // The price comes off the local cash balance, and both maps are cleared so the refetch
        // rebuilds the layout with the new group; BuyCard keeps CurrentId through that refetch.
        UserData.Instance.Info.Cash = UserData.Instance.Info.Cash - UserData.Instance.CardGroup.RmbGroupCash;
        CardGroupIdIndexList.Clear();
        CardGroupIdList.Clear();
        BuyCard = true;
        UserData.Instance.RequestUserNewCardGroup();
    }
    #endregion
}
