/*
 * Fills the player panel of the deck screen: name, experience, HP, cost, energy, level, server
 * name and avatar from UserData, plus the deck number, attack and energy of the default group.
 * updateUserInfo draws the player stats, while updateAck redraws the group part and sets the same
 * Energy label to the group's value. Both read the server name from a JSON string saved in
 * PlayerPrefs under "PassPort".
 */
using UnityEngine;
using System;
using LitJson;

public class UICardUserInfo : MonoBehaviour 
{
	public UILabel m_uilabHeroName;
	
	public UILabel m_uilabExpNum;
	public UISprite m_uisprExpRed;
	
	public UILabel m_uilabHP;
	public UILabel m_uilabCost;
	
	public UILabel m_uilabGroupID;
	public UILabel m_uilabAck;
	public UILabel m_uilabEnergy;
	
	public StringIDLabel m_stringIDServerName;
	public UILabel m_uilabServerName;
	
	public UILabel m_uilabLevel;
	
	public UITexture m_uitexHeadImg;
	
	private void Awake()
	{
		m_stringIDServerName.stringID = "所在服务器";
	}
	
	public void updateUserInfo()
	{
		UserInfo userInfo = UserData.Instance.Info;
		HeroName = userInfo.NickName;
		// NextExp of -1 shows a full bar with nothing left to earn. Otherwise the bar is progress
		// within the level: PrevExp 100, Exp 150, NextExp 200 gives 50 left and a 0.5 fill.
		if (userInfo.NextExp == -1)
		{
			ExpNum = 0;
			ExpVal = 1.0f;
		}
		else
		{
			ExpNum = userInfo.NextExp-userInfo.Exp;
			ExpVal = (float)(userInfo.Exp-userInfo.PrevExp) / (float)(userInfo.NextExp-userInfo.PrevExp);
		}
		 
		Hp = userInfo.HP;
		Cost = userInfo.LeaderShip;
		Energy = userInfo.Energy;
		Level = userInfo.Level;
		
		JsonData js = JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
		ServerName = (string)js["GS_DESC"];
		
		HeadTexID(userInfo.Avatar, userInfo.isMale? (int)SEX.SEX_MALE:(int)SEX.SEX_FAMALE);
	}
	
	public void updateAck()
	{
        int warGroupIndex = -1;
        UserInfo userInfo = UserData.Instance.Info;
        string[] groups = UserData.Instance.CardGroup.GetUserCardGroupIDs();
        // The war deck is moved to the front so positions follow the slot order UICardGroup uses.
        if (UserData.Instance.CardGroup.WarGroupid != "0")
        {
            // this is a card group that country give us
            for (int i = 0; i < groups.Length; ++i)
            {
                if (UserData.Instance.CardGroup.WarGroupid == groups[i])
                {
                    string str = groups[0];
                    groups[0] = groups[i];
                    groups[i] = str;
                    break;
                }
            }
        }
        // warGroupIndex stays -1 when the war deck is not among the groups.
        for (int i = 0; i < groups.Length; ++i)
        {
            if(groups[i] == UserData.Instance.CardGroup.WarGroupid)
            {
                warGroupIndex = i;
                break;
            }
        }
		for (int i = 0; i < groups.Length; ++i)
		{
			if (groups[i] == userInfo.DefaultGroup)
			{
                // Position 0 is shown as 1. With a war deck at 0, every other deck falls in the i
                // > warGroupIndex branch, so for example i = 2 gives 3, which GroupID shows as deck
                // 2.
                if(warGroupIndex == -1)
                {
    				GroupID = i + 1;
                }
                else
                {
                    if(i == warGroupIndex)
                    {
                      GroupID = 1;
                    }
                    else if(i > warGroupIndex)
                    {
                        GroupID = i + 1;
                    }
                    else
                    {
                        GroupID = i + 2;
                    }
                }
				Attack = UserData.Instance.CardGroup.GetAttack(groups[i]);
				Energy = UserData.Instance.CardGroup.GetEnergy(groups[i]);
				break;
			}
		}
		JsonData js = JsonMapper.ToObject(PlayerPrefs.GetString("PassPort"));
		ServerName = (string)js["GS_DESC"];
	}
	
    public string HeroName
	{
		set 
		{
			m_uilabHeroName.text = value;
		}
	}
	
	public int ExpNum
	{
		set 
		{
			m_uilabExpNum.text = value.ToString();
		}
	}
	
	public float ExpVal
	{
		set
		{
			m_uisprExpRed.fillAmount = value; 
		}
	}
	
	public int Hp
	{
		set 
		{
			m_uilabHP.text = value.ToString();
		}
	}
	
    public int Cost
	{
		set 
		{
			m_uilabCost.text = value.ToString();
		}
	}
	
	/// <summary>
	/// Matches the UpdateGroupId message UICardGroup broadcasts with "No." and the slot index.
	/// </summary>
	void UpdateGroupId(String id)
	{
		m_uilabGroupID.text = id;
	}
	
	public int GroupID
	{
		set 
		{
            // number one is the group we get 
			if (UserData.Instance.CardGroup.WarGroupid != "0")
			{ 
				// With a war deck, 1 shows the war-deck key and any other value n is filled in as
				// n - 1; without one, n is filled in unchanged.
				if(value == 1)
				{
					string groupId = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("势力战卡组");
					m_uilabGroupID.text = groupId;
				}else{
					string str = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组");
					string[] stringarr = new string[1];
					stringarr[0] = (value - 1).ToString();
					m_uilabGroupID.text = Common.FillString(str, stringarr);
				}
			}
			else
			{
				string str = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("第几组");
				string[] stringarr = new string[1];
				stringarr[0] = value.ToString();
				m_uilabGroupID.text = Common.FillString(str, stringarr);
			}
		}
	}
	
	public int Attack
	{
		set
		{
			m_uilabAck.text = value.ToString();
		}
	}
	
	public int Energy
	{
		set
		{
			m_uilabEnergy.text = value.ToString();
		}
	}
	
	public int Level
	{
		set 
		{
			m_uilabLevel.text = value.ToString();
		}
	}
	
	public string ServerName
	{
		set
		{
			m_uilabServerName.text = value;
		}
	}
	
	public void HeadTexID(String id, int sex)
	{
		// The avatar loads asynchronously; sex is passed as its numeric string.
		ResourceSystem.Load(Common.GetCardHeadPath(id, sex.ToString()), delegate(UnityEngine.Object asset) {
			m_uitexHeadImg.mainTexture = asset as Texture;
		});
	}
	
	void OnApplicationPause(bool pause)
	{
		DebugLog.Log("OnApplicationPause = " + pause);
		// Pausing or resuming only logs the state.
		if (pause)
		{
			return ;
		}
	}
}
