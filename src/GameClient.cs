using System;
using LitJson;
using UnityEngine;

public delegate void CallbackInt(int value);

/// <summary>
/// The first scene's client object: settings set in the inspector, the player fetched at start, and work deferred to
/// the next Update.
/// </summary>
public class GameClient : MonoBehaviour
{
    public static GameClient Instance;

    public string m_strLanguage = "EN";
    public string m_strPassPortLoginURL = "http://127.0.0.1:8780/passport/";
    public string m_strPassPortPayURL = "http://127.0.0.1:8780/passport/";
    public string m_strGameName = "cardgame";
    public string m_strServerURL = "http://127.0.0.1:8780/";

    public string UDID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        HttpClient.Instance.Request("user.php?do=GetUserinfo", null, delegate(Response res)
        {
            if (!res.Success)
            {
                DebugLog.LogError("GetUserinfo failed");
                return;
            }
            UserData.Instance.Info = JsonMapper.ToObject<UserInfo>(res.Data["UserInfo"].ToJson());
            CountryData.Instance.Info = JsonMapper.ToObject<CountryInfo>(res.Data["Country"].ToJson());
            PlayerPrefs.SetString("PassPort", res.Data["PassPort"].ToJson());
        });
    }

    public void GC()
    {
        System.GC.Collect();
    }

    public void NextTick(CallbackInt callback, int value)
    {
        NextTick(delegate() { callback(value); });
    }

    /// <summary>
    /// Runs the action in the next Update, through Loom's queue, since SDK callbacks call this from their own threads.
    /// </summary>
    public void NextTick(Action action)
    {
        Loom.QueueOnMainThread(action);
    }
}
