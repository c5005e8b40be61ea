using UnityEngine;

// The box a user's link in the chat opens; each button closes it, then calls back.
public class UserOperationMsgBox : MessageBox
{
    void OnCancel() { Close(0); }
    void OnFriend() { Close(2); }
    void OnWisper() { Close(3); }
    void OnSpar() { Close(4); }

    void Close(int ret)
    {
        UISystem.Instance.DestroyMessageBox(gameObject);
        if (m_pfunCallback != null)
            m_pfunCallback(ret);
    }
}
