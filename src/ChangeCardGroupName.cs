using UnityEngine;

/// <summary>
/// The rename box of the deck screen (UICardGroup.m_objNameSetPrefab) for the deck being edited: OK keeps the name
/// under the deck's id and tells the screen; both buttons close the box.
/// </summary>
public class ChangeCardGroupName : MonoBehaviour
{
    public UIInput m_Input;

    public void Init()
    {
        m_Input.value = PlayerPrefs.GetString(EditCardModel.Instance.CurrentEditCardGroupId);
    }

    void OnClickOK()
    {
        PlayerPrefs.SetString(EditCardModel.Instance.CurrentEditCardGroupId, m_Input.value);
        SendMessageUpwards("UICardGroupChangeName");
        Destroy(gameObject);
    }

    void OnClickCancel()
    {
        Destroy(gameObject);
    }
}
