/*
 * Message box with one formatted text label and two buttons. Each button closes the box; then
 * cancel passes 0 and recharge passes 1 to the stored callback.
 */
using Engine.Utility;
using UnityEngine;

public class Cancel_Buy_MsgBox : MessageBox
{

    public StringIDLabel m_pobjLabel;


    public void Init(string stringID, string[] paramList)
    {
        m_pobjLabel.stringID = stringID;

        // With a null list, only stringID is set and Format is skipped.
        if (paramList != null)
        {

            m_pobjLabel.Format(paramList);
        }

    }
    public void Init(string stringID)
    {
        Init(stringID, null);

    }
    private void OnCancelButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
        {
            m_pfunCallback(0);
        }

    }

    private void OnClickReChargeButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }

    }
}
