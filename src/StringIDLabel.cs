using UnityEngine;

/// <summary>
/// A label that shows the localised string of its stringID.
/// </summary>
public class StringIDLabel : UILabel
{
    [SerializeField]
    private string m_stringID;

    public string stringID
    {
        get { return m_stringID; }
        set
        {
            m_stringID = value;
            if (!string.IsNullOrEmpty(value))
            {
                text = Singleton<LanguageSystem>.Instance.IDTable.GetUIString(value);
            }
        }
    }

    /// <summary>
    /// Shows the localised string with {0}, {1}... filled from paramList.
    /// </summary>
    public void Format(string[] paramList)
    {
        text = Common.FillString(Singleton<LanguageSystem>.Instance.IDTable.GetUIString(m_stringID), paramList);
    }
}
