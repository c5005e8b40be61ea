/*
 * Controls one reward chest. Rest sets its claimed or unfinished label, and Init switches between
 * a gray claimed label and the active effect with its back. OnClickOver asks the server for the
 * reward at this chest's point threshold, and SetInfo switches the chest to claimed on success.
 */
using UnityEngine;

public class ActivenessEle : MonoBehaviour
{
    public GameObject _back;
    public UILabel _text;
    /// <summary>
    /// Threshold sent when claiming; Init's string argument does not change it.
    /// </summary>
    public int point;
    public GameObject _effect;
    public void RestEff()
    {
        _effect.SetActive(false);
    }
    /// <summary>
    /// When not claimed, shows the effect and back and hides the label; when claimed, shows only
    /// the gray claimed label.
    /// </summary>
    public void Init(string point,bool isGet) 
    {
        Debug.Log("iiiiiiiiiiiiii");
        if (isGet)
        {
            Debug.LogError("point__" + point);
            _text.gameObject.SetActive(true);
            _effect.SetActive(false);
            _back.gameObject.SetActive(false);
            _text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
            _text.color = Color.gray;
        }
        else
        { 
            Debug.LogError("point222__" + point);
            _effect.SetActive(true);
            _text.gameObject.SetActive(false);
            _back.gameObject.SetActive(true);
        }
    }
    public void Rest()
    {     
        _effect.SetActive(false); 
        _text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("未完成");
        _back.gameObject.SetActive(false);   
    }
    /// <summary>
    /// The label stays visible either way: gray with the 已领取 key when claimed, yellow with the 未完成
    /// key otherwise. The effect and back are hidden in both cases.
    /// </summary>
    public void Rest(bool isGet)
    {
        
      
        if (isGet)
        {
            _text.gameObject.SetActive(true);
            _text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
            _text.color = Color.gray;
        }
        else
        {
            _text.gameObject.SetActive(true);
            _text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("未完成");
            _text.color = Color.yellow;
        }
        _effect.SetActive(false);
        _back.gameObject.SetActive(false);
    }
    public void OnClickOver()
    {
        WWWForm p = new WWWForm();
        p.AddField("point", point.ToString());
        Debug.Log(point + "_________________________");
        // The point field carries this chest's threshold as text.
        HttpClient.Instance.Request("task.php?do=GetDailyTaskReward", p, SetInfo);
    }
     
    private void SetInfo(Response res)
    {
        // On failure the chest is left unchanged, so it can be clicked again.
        if (res.Success)
        {
            Debug.Log("rerer");
            _effect.SetActive(false);
            _back.gameObject.SetActive(false);
            _text.gameObject.SetActive(true);
            _text.text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString("已领取");
            _text.color = Color.gray;
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
            {
                Alpha_MsgBox alpha_Mb = layer.GetComponent<Alpha_MsgBox>();
                alpha_Mb.Init("已领取奖励", "dialog_sclose");
                UISystem.Instance.DestroyMessageBox(gameObject);

            }
            );
            
        }
    }

}
