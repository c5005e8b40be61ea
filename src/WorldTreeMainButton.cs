using UnityEngine;
using LitJson;
using Protocol;
using IFaceBookForUnity;
using IPhone;

public class WorldTreeMainButton : MonoBehaviour {

    private void OnClick()
    {
        // Sends OnClickWorldTree up the hierarchy and requires some receiver to handle it.
        SendMessageUpwards("OnClickWorldTree", SendMessageOptions.RequireReceiver);
    }
}
