/*
 * Turns one chat record into HTML for an NGUIHTML widget and handles clicks on the links inside
 * it. Init picks a channel label and font colour from the parent ChatUI and builds a sender prefix
 * with clickable user links. It then appends the content, or fills the boss-notice template, and
 * masks matches of the ChatRex patterns and some symbols. Finally it hands the string to the
 * widget. onLinkClicked parses the event: hrefs back into card, rune or user actions. The user
 * action opens an operation box that can send a friend request, start a whisper through the parent
 * or open a battle.
 */
using System;
using UnityEngine;

public class ChatMessage : MonoBehaviour
{
    /// <summary>
    /// Copy of the chat's counter taken in Init and exposed through Counter.
    /// </summary>
    private int m_n32Counter;

    protected ChatCenter.Chat m_pobjChat = null;
    protected ChatUI m_pobjParent = null;
    /// <summary>
    /// The widget is fetched lazily here and in each size accessor, so Height, MaxWidth and
    /// SetWidth work even before Init runs.
    /// </summary>
    protected NGUIHTML m_pobjHtml = null;

    // Use this for initialization
    public void Init(ChatUI parent, ChatCenter.Chat pobjChat)
    {
        // Parent and chat are stored first because every later step reads colours, names and flags
        // from them.
        m_pobjParent = parent;
        m_pobjChat = pobjChat;
        m_n32Counter = m_pobjChat.counter;
        if (m_pobjHtml == null)
        {
            m_pobjHtml = GetComponent<NGUIHTML>();
        }

        string strChannelName = string.Empty;
        string strSrcClientInfo = string.Empty;

        // A channel name not listed here leaves the label empty and the widget colour unchanged.
        switch (m_pobjChat.channelName)
        {
            case "sys":     //! 系统频道
                strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_sys");
                m_pobjHtml.m_FontColor = m_pobjParent.m_colorSystem;
                break;

            case "world":
                strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_world");
                m_pobjHtml.m_FontColor = m_pobjParent.m_colorCommon;
                break;

            case "legion":
                strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_gonghui");
                m_pobjHtml.m_FontColor = m_pobjParent.m_colorLegion;
                break;

            case "wisper":
                strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_pri");
                m_pobjHtml.m_FontColor = m_pobjParent.m_colorWisper;
                break;
            case "Country":
                // The label key comes from the local player's force id, not the sender's. Ids 1 to
                // 4 map to fixed key strings, and any other id is used as the key itself.
                string fostr_countryid = CountryData.Instance.Info.force_id.ToString();
                 switch(fostr_countryid)
                            {
                                case "1":
                                fostr_countryid = "王国";
                                break;
                                 case "2":
                                fostr_countryid = "森林";
                                break;
                                 case "3":
                                fostr_countryid = "荒蛮";
                                break;
                                 case "4":
                                fostr_countryid = "地狱";
                                break;      
                                default:
                                    break;
                            }
                strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString(fostr_countryid);
                 m_pobjHtml.m_FontColor = m_pobjParent.m_colorCommon;
                break;

        }

        // The system flag overrides whatever label and colour the switch chose.
        if (m_pobjChat.bIsSystem)
        {
            strChannelName = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_sys");
            m_pobjHtml.m_FontColor = m_pobjParent.m_colorSystem;
        }

        // The channel tag appears only when the chat asks for it, as "[label]".
        if (m_pobjChat.bNeedChannelName)
            strSrcClientInfo = "[" + strChannelName + "]";
        else
            strSrcClientInfo = string.Empty;

        {
            // Outgoing whispers fill the Chat_pri_tip template with a link to the recipient.
            // Incoming ones append a sender link and then Chat_pri_tip2. An incoming whisper with
            // no sender UID drops the whole prefix, channel tag included.
            if (m_pobjChat.channelName == "wisper") //私聊
            {
                // 我给别人发送的
                if (m_pobjChat.srcUID == UserData.Instance.Info.UID)
                {
                    strSrcClientInfo += Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_pri_tip");
                    // Links use the form event:user_<id>##<name>, which onLinkClicked splits on ##
                    // to recover both parts.
                    strSrcClientInfo = Common.FillString(strSrcClientInfo, new string[]{
                        "<a href=\"event:user_" + m_pobjChat.dstName + "##" + m_pobjParent.GetUserName(m_pobjChat.dstName) + "\"><u>" + m_pobjParent.GetUserName(m_pobjChat.dstName) + "</u></a>"
                    });


                }
                // 别人发送给我的
                else
                {
                    if( String.IsNullOrEmpty( m_pobjChat.srcUID))
                    {
                        strSrcClientInfo = string.Empty;
                    }
                    else
                    {
                        strSrcClientInfo += "<a href=\"event:user_" + m_pobjChat.srcUID + "##" + m_pobjChat.srcName + "\"><u>" + m_pobjChat.srcName + "</u></a>";
                        strSrcClientInfo += Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_pri_tip2");
                    }
                }
            }
            else if (!m_pobjChat.bIsSystem)
            {
                // Other non-system messages append a sender link after the optional channel tag.
                if (m_pobjChat.srcUID == UserData.Instance.Info.UID)
                {
                    strSrcClientInfo += "<a href=\"event:user_" + m_pobjChat.srcUID + "##" + m_pobjChat.srcName + "\"><u>" + m_pobjChat.srcName + "</u></a>";
                }
                else
                {
                    strSrcClientInfo += "<a href=\"event:user_" + m_pobjChat.srcUID + "##" + m_pobjChat.srcName + "\"><u>" + m_pobjChat.srcName + "</u></a>";
                }
            }
        }
        // A broadcast boss notice replaces the whole prefix. The content is split on '_', and each
        // field after the first that resolves to a card becomes a card link. The array then fills
        // the bossComing template. For example, "x_101_102" keeps x and turns 101 and 102 into
        // links when those cards exist.
        if (m_pobjChat.type == Common.ChatMessageType.ChatMessageType_BossComingNotice && m_pobjChat.bBroadCast)
        {
            string[] content =  m_pobjChat.content.Split('_');
            for (int i = 1; i < content.Length; i++ )
            {
                CardInfo foInfo = CardDataBase.Instance.GetCardForID(content[i]);
                if (foInfo == null)
                    continue;

                content[i] = "<a href=\"event:card_" + foInfo.CardId + "\"><u>" + foInfo.CardName + "</u></a>";
            }
            strSrcClientInfo = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("bossComing");
            strSrcClientInfo = Common.FillString(strSrcClientInfo, content);
        }
        else
        {
            // 分割符
            if (!m_pobjChat.bIsSystem && m_pobjChat.channelName != "wisper" && !String.IsNullOrEmpty(strSrcClientInfo))
                strSrcClientInfo += "：";

            strSrcClientInfo += m_pobjChat.content;
        }
        // Break tags already in the text are removed and real newlines become <br>, so only the
        // content's own line breaks survive.
        strSrcClientInfo = strSrcClientInfo.Replace("<br>", string.Empty);
        strSrcClientInfo = strSrcClientInfo.Replace("<br/>", string.Empty);
        strSrcClientInfo = strSrcClientInfo.Replace("\n", "<br>");

        // Masking runs over the whole assembled string, generated link markup included, and each
        // match becomes a single asterisk.
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en1, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en2, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en3, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en4, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en5, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en6, "*");
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en7, "*");
        strSrcClientInfo = strSrcClientInfo.Replace("$", "*");
        strSrcClientInfo = strSrcClientInfo.Replace("€", "*");
        strSrcClientInfo = strSrcClientInfo.Replace("÷", "*");
        strSrcClientInfo = strSrcClientInfo.Replace("×", "*");
        strSrcClientInfo = strSrcClientInfo.Replace("¢", "*");
        strSrcClientInfo = strSrcClientInfo.Replace("•", "*");
        Debug.Log("ChatRex.reg_en8:" + ChatRex.reg_en8);
        // Patterns 8 and 9 are matched case-insensitively, unlike the seven earlier patterns.
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en8, "*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        strSrcClientInfo = System.Text.RegularExpressions.Regex.Replace(strSrcClientInfo, ChatRex.reg_en9, "*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        // The finished markup is assigned first and then processed by the widget.
        m_pobjHtml.html = strSrcClientInfo;
        m_pobjHtml.Process();
    }

    public float Height
    {
        get
        {
            if (m_pobjHtml == null)
            {
                m_pobjHtml = GetComponent<NGUIHTML>();
            }

            return m_pobjHtml.Height;
        }
    }

    public float MaxWidth
    {
        get
        {
            if (m_pobjHtml == null)
            {
                m_pobjHtml = GetComponent<NGUIHTML>();
            }

            return m_pobjHtml.maxLineWidth;
        }
    }

    public float CheckHeight
    {
        get
        {
            // Height minus one default font size. For example, a Height of 60 with a default size
            // of 20 gives 40.
            return Height - HTMLEngine.HtEngine.DefaultFontSize;
        }
    }

    public int Counter
    {
        get
        {
            return m_n32Counter;
        }
    }

    public void SetWidth(int width)
    {
        if (m_pobjHtml == null)
        {
            m_pobjHtml = GetComponent<NGUIHTML>();
        }

        // This sets the widget's line width, which is also what MaxWidth returns.
        m_pobjHtml.maxLineWidth = width;

        // For Arabic, the width is also stored in Common._chatuiwith, a single shared value, so
        // the most recent call sets it.
        if ("AR" == Singleton<LanguageSystem>.Instance.CurrentLanguage)
        {
            Common._chatuiwith = width;
        }
    }

    internal void onLinkClicked(GameObject senderGo)
    {
        NGUILinkText obj = senderGo.GetComponent<NGUILinkText>();
        if (obj != null)
        {
            string text = obj.linkText;
            // Links that do not start with event: are ignored.
            if (!text.StartsWith("event:"))
                return;

            text = text.Replace("event:", string.Empty);

            if (text.StartsWith("card_"))
            {
                // Card links carry an id alone, an id and a level, or an id, level, equip level,
                // skill level and advance level. For example, card_12_3_4_5_6 gives level 3, equip
                // 4, skill 5 and advance 6. A fourth field starting with / falls back to id and
                // level only.
                string[] paramslist = text.Replace("card_", string.Empty).Split('_');
                if (paramslist.Length == 1)
                {
                    TiptopCardDetails.CreateBaseCardID(paramslist[0]);
                }
                else if (paramslist.Length == 2)
                {
                    TiptopCardDetails.CreateBaseCardID(paramslist[0], int.Parse(paramslist[1]), 0);
                }
                else
                {
                    if (paramslist[3].StartsWith("/"))
                    {
                        TiptopCardDetails.CreateBaseCardID(paramslist[0], int.Parse(paramslist[1]), 0);
                    }
                    else
                    {
                        int skilllv = int.Parse(paramslist[3]);
                        int equiplv = int.Parse(paramslist[2]);
                        int advlv = int.Parse(paramslist[4]);
                        TiptopCardDetails.CreateBaseCardID(paramslist[0], int.Parse(paramslist[1]), 0, skilllv, equiplv, advlv);
                    }

                }
            }
            else
                if (text.StartsWith("rune_"))
                {
                    // Rune links give an id and optionally a level, and any further fields are
                    // ignored.
                    string[] paramslist = text.Replace("rune_", string.Empty).Split('_');
                    if (paramslist.Length == 1)
                    {
                        TiptopCardDetails.CreateBaseRuneID(paramslist[0]);
                    }
                    else
                    {
                        TiptopCardDetails.CreateBaseRuneID(paramslist[0], int.Parse(paramslist[1]), 0);
                    }
                }
                else if (text.StartsWith("user_"))
                {
                    // Splitting on ## with empty entries removed yields the user id and, when
                    // present, the name.
                    string[] paramslist = text.Replace("user_", string.Empty).Split(new string[]{"##"}, System.StringSplitOptions.RemoveEmptyEntries);
                    string userID = paramslist[0];
                    // Clicking your own name opens nothing.
                    if (userID == UserData.Instance.Info.UID)
                        return;
                    string userName = string.Empty;
                    // Without a ## part, the raw link text is used as the name.
                    if (paramslist.Length < 2)
                    {
                        userName = obj.linkText;
                    }
                    else
                    {
                        userName = paramslist[1];
                    }

                    UISystem.Instance.CreateMessageBox("CommonWindows/UserOperationMsgBox", delegate(GameObject layer)
                    {
                        MessageBox mb = layer.GetComponent<MessageBox>();
                        // A button result of 0 or 1 does nothing, 2 sends a friend request, 3
                        // starts a whisper and 4 opens a free battle against that user.
                        mb.SetCallback(delegate(int ret)
                        {
                            // 正常显示与取消
                            if (ret == 0 || ret == 1)
                            {
                                return;
                            }
                            // 好友申请
                            if (ret == 2)
                            {
                                WWWForm param = new WWWForm();
                                param.AddField("FUid", userID);
                                HttpClient.Instance.Request("friend.php?do=Apply", param, delegate(Response response)
                                {
                                    // The loading indicator shown below is cleared first in the
                                    // callback, whatever the response.
                                    UISystem.Instance.OnLoadOK(gameObject);
                                    if (!response.Success)
                                    {
                                        DebugLog.Log("Apply Friend is error");
                                        return;
                                    }
                                    UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject resbox)
                                    {
                                        Alpha_MsgBox msgBox = resbox.GetComponent<Alpha_MsgBox>();
                                        msgBox.Init("已发送好友申请", "dialog_sclose");
                                    });
                                });
                                UISystem.Instance.ShowLoading(gameObject);
                            }
                            // 悄悄话
                            else if (ret == 3)
                            {
                                m_pobjParent.WisperToTarget(userID, userName);
                            }
                            // 切磋
                            else if (ret == 4)
                            {
                                UISystem.Instance.CreateLayer("Battle/BattleGround", delegate(GameObject bg)
                                {
                                    BattleGround bgs = bg.GetComponent<BattleGround>();
                                    bgs.StartFreeBattle(null, userID);
                                });
                            }

                        });
                    });
                }
        }
    }
}
