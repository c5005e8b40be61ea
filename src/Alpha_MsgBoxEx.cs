using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Alpha_MsgBox with a line of card names under its text: the 100-point chest's card chips.
/// </summary>
public class Alpha_MsgBoxEx : Alpha_MsgBox
{
    public UILabel m_pobjCardLabel;

    public void Init(string stringID, string buttonStringID, string[] cardIDs)
    {
        Init(stringID, buttonStringID);
        List<string> names = new List<string>();
        if (cardIDs != null)
        {
            foreach (string id in cardIDs)
            {
                CardInfo info = CardDataBase.Instance.GetCardForID(id);
                if (info != null)
                {
                    names.Add(info.CardName);
                }
            }
        }
        m_pobjCardLabel.text = string.Join(", ", names.ToArray());
    }

    public void setFormatInfo(string[] formatInfo)
    {
        m_pobjLabel.Format(formatInfo);
    }
}
