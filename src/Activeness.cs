/*
 * Drives a daily activeness panel. Init clears the task rows and chest effects, then requests task
 * info; SetInfo fills the view from the reply. The reward thresholds 40, 60, 80 and 100 map to the
 * _wood, _silver, _gold and _top chests, each an ActivenessEle. Reset first marks each chest as
 * claimed or not, then UpdateNumber draws the point total as digit sprites and calls Init on each
 * chest whose threshold the total has reached. The task rows are built once into _items and
 * rebuilt only after Init empties that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activeness : MonoBehaviour
{
    public GameObject _wood;
    public GameObject _silver;
    public GameObject _gold;
    public GameObject _top;
    public GameObject _list;
    public GameObject _listItem;
    public UISprite _backgroud;
    /// <summary>
    /// Claimed flags for the 40, 60, 80 and 100 point chests, recomputed from the Rewarded list on
    /// each reply that has entries.
    /// </summary>
    private bool _reward1 = false;
    private bool _reward2 = false;
    private bool _reward3 = false;
    private bool _reward4 = false;
    /// <summary>
    /// Task rows keyed by their ActionRecord key. SetInfo builds rows only while this is empty, so
    /// Init has to clear it to force a rebuild.
    /// </summary>
    private Dictionary<string, GameObject> _items = new Dictionary<string, GameObject>();
    /// <summary>
    /// Together with _cardID, holds the Num and CardChipIds of the reward from the last successful
    /// reply; OnTop reads both, and they are null until a reply succeeds.
    /// </summary>
    private string _strNum;
    private string[] _cardID;
 
    private static bool _isFirst = false;
    /// <summary>
    /// Hides the effect on all four chests without touching their labels.
    /// </summary>
    private void RestEff()
    {
        _wood.GetComponent<ActivenessEle>().RestEff();
        _silver.GetComponent<ActivenessEle>().RestEff();
        _gold.GetComponent<ActivenessEle>().RestEff();
        _top.GetComponent<ActivenessEle>().RestEff();
    }
    public void Init()
    {
        // The loop only reads the dictionary and Clear comes after it, because changing the
        // dictionary while enumerating its Keys would throw.
        foreach (var item in _items.Keys)
        {
            GameObject o;
            if (_items.TryGetValue(item, out o))
            {
                Destroy(o);
            }
        }
        _items.Clear(); 
        RestEff();
        // The reply arrives later through SetInfo, which does all the drawing.
        HttpClient.Instance.Request("task.php?do=GetDailyTaskInfo", null, SetInfo);
  
    }

    private void SetInfo(Response res)
    { 
        // On a failed reply nothing is redrawn, so the view stays as Init left it.
        if (res.Success)
        {
            _strNum = res.Data["Reward"]["Num"].ToString();
            // Copies each chip id as a string, in reply order.
            _cardID = new string[res.Data["Reward"]["CardChipIds"].Count];
            for (int i = 0; i < res.Data["Reward"]["CardChipIds"].Count; i++)
            {
                _cardID[i] = res.Data["Reward"]["CardChipIds"][i].ToString();
            }
            Debug.LogError(res.Data["Rewarded"].Count+"____");
            // No chest claimed yet, so every chest is shown unclaimed.
            if (res.Data["Rewarded"].Count == 0)
            {
                Debug.Log("count is 0000");
                Reset(false, false, false, false);
                UpdateNumber(res.Data["Point"].ToString(), false, false, false, false);
            }
            else
            {
                 
                // Flags are cleared first so a chest claimed in an earlier reply does not stay
                // set. Each Rewarded entry is matched against the four thresholds: for example
                // [40, 80] sets only _reward1 and _reward3, and any other value is ignored.
                _reward1 = _reward2 = _reward3 = _reward4 = false;
                for (int i = 0; i < res.Data["Rewarded"].Count; i++)
                {
                    Debug.Log(i+"++++++++++" + res.Data["Rewarded"][i]);
                    if ((int)res.Data["Rewarded"][i] == 40)
                    {
                         _reward1 = true;
                    }
                    if ((int)res.Data["Rewarded"][i] == 60)
                    {
                        _reward2 = true;
                    }
                    if ((int)res.Data["Rewarded"][i] == 80)
                    {
                        _reward3 = true;
                    }
                    if ((int)res.Data["Rewarded"][i] == 100)
                    {
                        _reward4 = true;
                    }
                }
                // Reset must run before UpdateNumber: it gives every chest its base label, and
                // UpdateNumber then overrides only the chests whose threshold the total has
                // reached.
                Reset(_reward1, _reward2, _reward3, _reward4);
                UpdateNumber(res.Data["Point"].ToString(), _reward1, _reward2, _reward3, _reward4);
            }

            // Rows are built only on the first reply after Init; a later reply without Init leaves
            // existing rows and their counts as they were.
            if (_items.Count == 0)
            {
                foreach (string key in res.Data["ActionRecord"].Keys)
                {
                    GameObject row = Instantiate(_listItem) as GameObject;
                    row.name = key;
                    // Each row starts at the list's origin; the grid's Reposition after the loop
                    // lays them out.
                    row.transform.parent = _list.transform; 
                    row.transform.localScale = Vector3.one; 
                    row.transform.localPosition = Vector3.zero;
                    row.transform.FindChild("name").GetComponent<UILabel>().text = res.Data["ActionRecord"][key]["Desc"].ToString();
                    // Times is capped at MaxTimes for display: Times 5 with MaxTimes 3 shows
                    // "3/3".
                    if (int.Parse(res.Data["ActionRecord"][key]["Times"].ToString()) >= int.Parse(res.Data["ActionRecord"][key]["MaxTimes"].ToString()))
                    {
                        row.transform.FindChild("number").GetComponent<UILabel>().text = res.Data["ActionRecord"][key]["MaxTimes"].ToString() + "/" + res.Data["ActionRecord"][key]["MaxTimes"].ToString();
                    }
                    else
                    {
                        row.transform.FindChild("number").GetComponent<UILabel>().text = res.Data["ActionRecord"][key]["Times"].ToString() + "/" + res.Data["ActionRecord"][key]["MaxTimes"].ToString();

                    }
                    // The row background is the "Ok" sprite when Done is "1" and "No" for any
                    // other value.
                    if (res.Data["ActionRecord"][key]["Done"].ToString() == "1")
                    {
                        row.transform.FindChild("backgroud").GetComponent<UISprite>().spriteName = "Ok";
                    }
                    else
                    {
                        row.transform.FindChild("backgroud").GetComponent<UISprite>().spriteName = "No"; 
                    }
                    row.transform.FindChild("point").GetComponent<UILabel>().text = res.Data["ActionRecord"][key]["Point"].ToString();
                    _items.Add(key, row); 
                }
                // Lays out the new rows once all of them have been added.
                _list.GetComponent<UIGrid>().Reposition();
            }
        }
    }
    /// <summary>
    /// Shows the total through up to three digit sprites, each named by one character of point. For
    /// example "7" sets Number/1 to "7" and hides the others, and "45" shows "4" and "5" and
    /// initialises only the wood chest. A total under 40 initialises no chest, so each keeps the
    /// label Reset gave it. point must parse as an integer, or int.Parse throws.
    /// </summary>
    private void UpdateNumber(string point,bool get1,bool get2,bool get3,bool get4)
    {
        Debug.LogError("POINT_____" + point);
        if (int.Parse(point) < 10)
        {
            transform.FindChild("Number/1").GetComponent<UISprite>().spriteName = point;
            transform.FindChild("Number/2").gameObject.SetActive(false);
            transform.FindChild("Number/3").gameObject.SetActive(false);
        }
        if (int.Parse(point) >= 10 && int.Parse(point) < 100)
        {
            transform.FindChild("Number/1").GetComponent<UISprite>().spriteName = point.Substring(0, 1);
            transform.FindChild("Number/2").gameObject.SetActive(true);
            transform.FindChild("Number/2").GetComponent<UISprite>().spriteName = point.Substring(1, 1);
            transform.FindChild("Number/3").gameObject.SetActive(false);
            if (int.Parse(point) >= 40 && int.Parse(point) < 60)
            {
                _wood.GetComponent<ActivenessEle>().Init(point, get1);
               
            }
            if (int.Parse(point) >= 60 && int.Parse(point) < 80)
            {
                _wood.GetComponent<ActivenessEle>().Init(point, get1);
                _silver.GetComponent<ActivenessEle>().Init(point, get2);
            }
            if (int.Parse(point) >= 80 && int.Parse(point) < 100)
            {
                _wood.GetComponent<ActivenessEle>().Init(point, get1);
                _silver.GetComponent<ActivenessEle>().Init(point, get2);
                _gold.GetComponent<ActivenessEle>().Init(point, get3);
            }
            if (int.Parse(point) >= 100)
            {
                _wood.GetComponent<ActivenessEle>().Init(point, get1);
                _silver.GetComponent<ActivenessEle>().Init(point, get2);
                _gold.GetComponent<ActivenessEle>().Init(point, get3);
                _top.GetComponent<ActivenessEle>().Init(point, get4); 
            }
        }
        // A total of 100 or more, such as "110", shows three digits and initialises all four chests.
        if (int.Parse(point) >= 100)
        {
            transform.FindChild("Number/1").GetComponent<UISprite>().spriteName = point.Substring(0, 1);
            transform.FindChild("Number/2").gameObject.SetActive(true);
            transform.FindChild("Number/2").GetComponent<UISprite>().spriteName = point.Substring(1, 1);
            transform.FindChild("Number/3").gameObject.SetActive(true);
            transform.FindChild("Number/3").GetComponent<UISprite>().spriteName = point.Substring(2, 1);
            _wood.GetComponent<ActivenessEle>().Init(point, get1);
            _silver.GetComponent<ActivenessEle>().Init(point, get2);
            _gold.GetComponent<ActivenessEle>().Init(point, get3);
            _top.GetComponent<ActivenessEle>().Init(point, get4);
        }
    }
    /// <summary>
    /// Gives each chest its claimed or unfinished label through ActivenessEle.Rest, which also
    /// hides its effect and back.
    /// </summary>
    private void Reset(bool get1, bool get2, bool get3, bool get4)
    {
        _wood.GetComponent<ActivenessEle>().Rest(get1);
        _silver.GetComponent<ActivenessEle>().Rest(get2);
        _gold.GetComponent<ActivenessEle>().Rest(get3);
        _top.GetComponent<ActivenessEle>().Rest(get4);
    }
    /// <summary>
    /// Broadcasts UpdateActivenessButtonEffEx through UISystem before hiding the panel.
    /// </summary>
    void OnClose()
    {
        UISystem.Instance.BroadcastMessage("UpdateActivenessButtonEffEx");
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens a message box with the Activeness_40 text and the dialog_sclose key; OnSilver and
    /// OnGold do the same with the 60 and 80 keys.
    /// </summary>
    void OnWood()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
        {
            Alpha_MsgBox alpha_Mb = layer.GetComponent<Alpha_MsgBox>();
            alpha_Mb.Init("Activeness_40", "dialog_sclose");
            UISystem.Instance.DestroyMessageBox(gameObject);
            
        }
        );
    }
    void OnSilver()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
        {
            Alpha_MsgBox alpha_Mb = layer.GetComponent<Alpha_MsgBox>();
            alpha_Mb.Init("Activeness_60", "dialog_sclose");
            UISystem.Instance.DestroyMessageBox(gameObject);
             
        }
        );
    }
    void OnGold()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
        {
            Alpha_MsgBox alpha_Mb = layer.GetComponent<Alpha_MsgBox>();
            alpha_Mb.Init("Activeness_80", "dialog_sclose");
            UISystem.Instance.DestroyMessageBox(gameObject);
             
        }
        );
    }
    /// <summary>
    /// Uses the extended box, which also receives the chip ids and takes _strNum as its single
    /// format argument. Both come from the last successful SetInfo.
    /// </summary>
    void OnTop()
    {
        UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBoxEx", UISystem.Layer.Layer_MessageBox_High, delegate(GameObject layer)
        {
            Alpha_MsgBoxEx alpha_Mb = layer.GetComponent<Alpha_MsgBoxEx>();
            string[] formatInfo = new string[1];
            formatInfo[0] = _strNum;
            alpha_Mb.Init("Activeness_100", "dialog_sclose",_cardID);
            alpha_Mb.setFormatInfo(formatInfo);
            UISystem.Instance.DestroyMessageBox(gameObject);
            
        }
        );
    }
}
