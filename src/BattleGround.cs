using UnityEngine;

// The battle screen. A free battle (a spar from the chat) is fought by the server; its result is shown
// in the result box, and closing that box leaves the battle screen.
public class BattleGround : MonoBehaviour
{
    public UILabel m_labelSelf;
    public UILabel m_labelEnemy;

    public void StartFreeBattle(MessageBox.MessageBoxCallback x, string uid)
    {
        m_labelSelf.text = UserData.Instance.Info.NickName;
        WWWForm param = new WWWForm();
        param.AddField("FUid", uid);
        HttpClient.Instance.Request("battle.php?do=FreeBattle", param, delegate(Response res)
        {
            UISystem.Instance.OnLoadOK(gameObject);
            if (!res.Success)
            {
                DebugLog.Log("Free battle is error");
                UISystem.Instance.Backward(gameObject);
                return;
            }
            m_labelEnemy.text = res.Data["NickName"].ToString();
            UISystem.Instance.CreateMessageBox("CommonWindows/Battle_NewResult_MsgBox", delegate(GameObject box)
            {
                Battle_NewResult_MsgBox result = box.GetComponent<Battle_NewResult_MsgBox>();
                result.Init((bool)res.Data["Win"]);
                result.SetExp((int)res.Data["Exp"]);
                result.SetCoins((int)res.Data["Coins"]);
                result.SetHint(res.Data["Hint"].ToString());
                result.SetCallback(delegate(int ret)
                {
                    UISystem.Instance.Backward(gameObject);
                    if (x != null)
                        x(ret);
                });
            });
        });
        UISystem.Instance.ShowLoading(gameObject);
    }
}
