using UnityEngine;

/// <summary>
/// Base of the message boxes: the callback that hears which button closed the box.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public delegate void MessageBoxCallback(int ret);

    public MessageBoxCallback m_pfunCallback;

    public void SetCallback(MessageBoxCallback callback)
    {
        m_pfunCallback = callback;
    }
}
