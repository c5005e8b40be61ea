// Stand-ins for the Mixpanel and Flurry analytics wrappers: each prints the event it is sent.
public class MixpanelControlInterface
{
    public static readonly MixpanelControlInterface Instance = new MixpanelControlInterface();
    public void SendEvent(string name) { UnityEngine.Debug.Log("Mixpanel event: " + name); }
}

public static class FlurryControlInterface
{
    public static void flurryTrackEvent(string name) { UnityEngine.Debug.Log("Flurry event: " + name); }
}
