using UnityEngine;

/// <summary>
/// The main screen. The world tree button on its bottom bar sends "OnClickWorldTree" up to here,
/// which opens the world tree screen on top.
/// </summary>
public class UIMain : MonoBehaviour
{
    private void OnClickWorldTree()
    {
        UISystem.Instance.CreateLayer("WorldTree/UIWorldTree");
    }
}
