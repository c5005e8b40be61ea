using System;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Sends the game's requests to the server address of GameClient and hands the reply to the callback.
/// </summary>
public class HttpClient : MonoBehaviour
{
    public delegate void Callback(Response res);

    public static HttpClient Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// url is relative to the server address, for example "task.php?do=GetDailyTaskInfo". A null form sends a GET.
    /// </summary>
    public void Request(string url, WWWForm form, Callback callback)
    {
        StartCoroutine(DoRequest(GameClient.Instance.m_strServerURL + url, form, callback));
    }

    private IEnumerator DoRequest(string url, WWWForm form, Callback callback)
    {
        WWW www = form == null ? new WWW(url) : new WWW(url, form);
        yield return www;
        Response res = new Response(www);
        if (res.NetError)
        {
            DebugLog.LogWarning("request failed: " + url + " " + www.error);
        }
        callback(res);
    }
}

/// <summary>
/// A server reply: {"status":1,"data":{...}}. Status 1 is success; anything else is a refusal.
/// </summary>
public class Response
{
    public bool Success;
    public bool NetError;
    public JsonData Data;

    public Response(WWW www)
    {
        if (www.error != null)
        {
            NetError = true;
            return;
        }
        try
        {
            JsonData json = JsonMapper.ToObject(www.text);
            Success = json["status"].ToString() == "1";
            Data = json.Contains("data") ? json["data"] : null;
        }
        catch (Exception)
        {
            NetError = true;
        }
    }
}

public static class Url
{
    public const string NEWCARDGROUP_BUYNEWCARD = "card.php?do=BuyCardGroup";
}
