using UnityEngine;

/// <summary>
/// A box with one localised text and one button, which closes it.
/// </summary>
public class Alpha_MsgBox : MessageBox
{
    public StringIDLabel m_pobjLabel;
    public StringIDLabel m_pobjButtonLabel;

    public void Init(string stringID, string buttonStringID)
    {
        m_pobjLabel.stringID = stringID;
        m_pobjButtonLabel.stringID = buttonStringID;
    }

    private void OnCloseButton()
    {
        UISystem.Instance.DestroyMessageBox(gameObject);

        if (m_pfunCallback != null)
        {
            m_pfunCallback(1);
        }
    }
}
