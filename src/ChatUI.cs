/*
 * Fetches the chats when the window loads and records the sender name of each uid. It then
 * instantiates one ChatMessage line per chat under m_pobjLines, each placed below the one before.
 * The name table is shared with the lines through GetUserName, since each line gets this window in
 * Init. WisperToTarget adds a name to the same table and shows whom the input goes to.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// The chat window: on load it fetches the chats and shows a ChatMessage line for each, one under another.
public class ChatUI : MonoBehaviour
{
    public Color m_colorSystem = Color.yellow;
    public Color m_colorCommon = Color.white;
    public Color m_colorLegion = Color.green;
    public Color m_colorWisper = new Color(1f, 0.5f, 1f);
    public int m_n32LineWidth = 400;
    public GameObject m_pobjLines;
    public UILabel m_pobjLabelTarget;      // whom the input goes to

    private Dictionary<string, string> m_pobjUserNames = new Dictionary<string, string>();

    void OnLoad(UISystem.LoadOperation op)
    {
        // Loading is marked as pending here. OnLoadOK is the first call in the callback, on
        // success and failure alike.
        op.bInLoading = true;
        HttpClient.Instance.Request("chat.php?do=GetChats", null, delegate(Response res)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            if (!res.Success)
            {
                DebugLog.Log("GetChats is error");
                return;
            }
            // The Chats node is turned back into JSON text so LitJson can map it to the Chat
            // array.
            ChatCenter.Chat[] chats = JsonMapper.ToObject<ChatCenter.Chat[]>(res.Data["Chats"].ToJson());
            foreach (ChatCenter.Chat chat in chats)
            {
                // Chats without a srcUID, such as system lines, add no name. A later chat from the
                // same uid replaces the name an earlier one stored.
                if (!String.IsNullOrEmpty(chat.srcUID))
                    m_pobjUserNames[chat.srcUID] = chat.srcName;
            }
            ResourceSystem.Load("GUI/Chat/ChatMessage", delegate(UnityEngine.Object asset)
            {
                float y = 0;
                for (int i = 0; i < chats.Length; i++)
                {
                    GameObject line = (GameObject)Instantiate(asset);
                    line.name = "Line" + i;
                    line.transform.parent = m_pobjLines.transform;
                    // y sums the heights of the lines above. For example, with heights 30 and 50,
                    // the lines sit at 0, -30 and -80.
                    line.transform.localPosition = new Vector3(0, -y, 0);
                    ChatMessage msg = line.GetComponent<ChatMessage>();
                    msg.SetWidth(m_n32LineWidth);
                    msg.Init(this, chats[i]);
                    y += msg.Height;
                }
            });
        });
    }

    public string GetUserName(string uid)
    {
        string name;
        // An unknown uid comes back as the uid itself, so a caller always gets text.
        return m_pobjUserNames.TryGetValue(uid, out name) ? name : uid;
    }

    public void WisperToTarget(string uid, string name)
    {
        // The name is stored first, so later lookups of this uid find it.
        m_pobjUserNames[uid] = name;
        // The name fills the localised "Chat_wisper_to" string, and the label takes the whisper
        // colour.
        m_pobjLabelTarget.text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString("Chat_wisper_to"), new string[] { name });
        m_pobjLabelTarget.color = m_colorWisper;
    }
}
