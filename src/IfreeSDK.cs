/*
 * Connects the game to a passport and payment service manager and exposes payment queries and
 * purchases to the rest of the client. The constructor runs InitIfreeSDK once. That call builds
 * endpoint URLs from the game client's base URLs, picks a language and a release channel, then
 * initializes and stores the user, payment and GS services. Payment methods search the payment
 * service's PayChanelInfos, call the service asynchronously and hand the integer return code back
 * to the caller through Loom.QueueOnMainThread or GameClient.NextTick. Purchases that end with a
 * non-zero code also show a message box keyed by that code.
 */
using UnityEngine;
using System;
using System.Security;

using Ifree;
using Ifree.Model;
using Ifree.Service;
using Ifree.Enum;
using Ifree.Writer;
using Ifree.Reader;
using Ifree.Annotation;
using Ifree.Plugin.Factory;
using Ifree.Service.Listener;
using Ifree.Service.Async;
using Ifree.Network;
using Ifree.Network.Entity;
using Ifree.Service.Parser;
using Ifree.Plugin;
using Ifree.Utils;

public class IfreeSDK : Singleton<IfreeSDK>
{
    /// <summary>
    /// Because of the m_bInit guard, a later explicit call to InitIfreeSDK does nothing after
    /// construction.
    /// </summary>
    public IfreeSDK() { InitIfreeSDK(); }
    /// <summary>
    /// 服务器地址
    /// pp_server: "httpService.do",//second ui  payment--server
    /// pp_loginWeb: "start.do",//first ui
    /// pp_paymentWeb: "v2Pay.do",//pay ui  payment--web
    /// pp_payment: "pay.do",//payment--payment
    /// </summary>
    public const string sm_pp_server = "httpService.do";
    public const string sm_pp_paymentWeb = "v2Pay.do";
    public const string sm_pp_loginWeb = "start.do";
    public const string sm_pp_payment = "pay.do";

    /// <summary>
    /// Set before any setup work, so setup is attempted at most once per instance, even if a step
    /// partway through throws.
    /// </summary>
    private bool m_bInit = false;
    private Ifree.Service.UserService m_IfreeUserService;
    private Ifree.Service.GSService m_IfreeGSService;
    public Ifree.Service.PaymentService m_IfreePaymentService;

    //FaceBook
    static private string m_strFacebookToken = null;
    private const string m_strFacebookTokenKey = "FacebookToken";
    private const string m_strAppID = "YOUR_FACEBOOK_APP_ID";
    private const string m_strFaceBookURL = "https://www.facebook.com/connect/login_success.html";
    static private string m_strFacebookID;

    //vk
    private const string m_strvkAppkey = "YOUR_VK_APP_KEY"; 
    private const string m_strvkAppSecret = "YOUR_VK_APP_SECRET";
    private const string m_strvkURL = "https://oauth.vk.com/blank.html";

    /// <summary>
    /// Returns null until InitIfreeSDK has stored the user service.
    /// </summary>
    public Ifree.Model.UserInfo IfreeSDKUserInfo
    {
        get
        {
            if (null == m_IfreeUserService)
                return null;
            return m_IfreeUserService.UserInfo;
        }
    }

    public void InitIfreeSDK()
    {
        if (m_bInit)
            return;
        m_bInit = true;
        Ifree.PPConfigs.PP_SERVER_URL = GameClient.Instance.m_strPassPortLoginURL + sm_pp_server;
        Ifree.PPConfigs.PP_PaymentWebUrl = GameClient.Instance.m_strPassPortPayURL + sm_pp_paymentWeb;
        Ifree.PPConfigs.PP_LoginWebUrl = GameClient.Instance.m_strPassPortLoginURL + sm_pp_loginWeb;
        // The direct payment endpoint is built on the login base, while the payment web page uses
        // the pay base.
        Ifree.PPConfigs.PP_PaymentUrl = GameClient.Instance.m_strPassPortLoginURL + sm_pp_payment;

        Ifree.PPConfigs ppConfig = new Ifree.PPConfigs();
        ppConfig.setDebug(false, false);
        // Stays CHINESE for any code not listed below, so "FR" or a null language gives Chinese.
        Language eLanguage = Ifree.Enum.Language.CHINESE;
        switch (GameClient.Instance.m_strLanguage)
        {
            case "EN":
                eLanguage = Ifree.Enum.Language.ENGLISH;
                break;
            case "ZH_CN":
                eLanguage = Ifree.Enum.Language.CHINESE;
                break;
            case "RU":
                eLanguage = Ifree.Enum.Language.RUSSIAN;
                break;
            case "JP":
                eLanguage = Ifree.Enum.Language.JAPANESE;
                break;
        }
        ppConfig.init(GameClient.Instance.m_strGameName, Ifree.Enum.ClientType.GAME_CLIENT, Ifree.Enum.ReleaseChannel.RC_GOOGLE, eLanguage);
        Ifree.PPServiceManager passportServiceManager = Ifree.PPServiceManager.GetInstance();
        passportServiceManager.Init(ppConfig);
        // Each service is initialized here before the getters below read it.
        passportServiceManager.InitUserService(null);
        passportServiceManager.InitPaymentService(null);
        passportServiceManager.InitGSService(null);
        m_IfreeUserService = passportServiceManager.GetUserService();
        m_IfreeGSService = passportServiceManager.GetGSService();
        m_IfreePaymentService = passportServiceManager.GetPaymentService();
    }
    public static void ShareData()
    {
        if (UserData.Instance.Info == null)
            return;
    }
    ///////////////////////////////////IFREE//////////////////////////////////

    /// <summary>
    /// 获取支付渠道
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool GetIfreePayChannel(CallbackInt callback)
    {
        // Returns false without ever invoking the callback; true only means the request was
        // issued.
        if (null == m_IfreePaymentService)
            return false;
        // The service's reply is queued onto the main thread before the callback runs, so the
        // callback can touch Unity objects.
        m_IfreePaymentService.GetPayChannels(null, delegate(Ifree.Model.ServerResultMsg result)
        {
            Loom.QueueOnMainThread(delegate()
            {
                callback.Invoke(result.returnCode);
            });
        });
        return true;
    }

    /// <summary>
    /// 获取支付渠道产品列表
    /// </summary>
    /// <param name="channelID"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool GetIfreePayChannelProduct(string channelID, CallbackInt callback)
    {
        if (null == m_IfreePaymentService)
            return false;
        // Channels are matched by pcId. With no match, nothing is requested, no callback fires,
        // and the method still returns true.
        foreach (Ifree.Model.PayChanelInfo payChanelInfo in m_IfreePaymentService.PayChanelInfos)
        {
            if (payChanelInfo.pcId == channelID)
            {
                // Products are fetched only once per channel. When they are already cached, the
                // callback is scheduled on the next tick with 0 as the result.
                if (null == payChanelInfo.PayChannelProductInfo)
                {
                    m_IfreePaymentService.GetPayChannelProducts(payChanelInfo.pcId, null, delegate(Ifree.Model.ServerResultMsg serverReturnResult)
                    {
                        Loom.QueueOnMainThread(delegate()
                        {
                            callback.Invoke(serverReturnResult.returnCode);
                        });
                    });

                }
                else
                {
                    GameClient.Instance.NextTick(callback, 0);
                }
                // Stops at the first channel with a matching pcId.
                break;
            }
        }
        return true;
    }

    /// <summary>
    ///  WebPay
    /// </summary>
    /// <param name="pcId"></param>
    /// <param name="productID"></param>
    /// <param name="callback"></param>
    public void webPay(string pcId, string productID, CallbackInt callback)
    {
        // Reads the payment service through the singleton and assumes it is already initialized.
        // When no channel and product match, the callback is never invoked.
        foreach (var chanelInfo in Instance.m_IfreePaymentService.PayChanelInfos)
        {
            if (chanelInfo.pcId == pcId)
            {
                // A matching channel with an empty product list is skipped, and the search
                // continues to any later channel with the same pcId.
                if (chanelInfo.PayChannelProductInfo.Count > 0)
                {
                    foreach (Ifree.Model.PayChannelProductInfo proinfo in chanelInfo.PayChannelProductInfo)
                    {
                        if (proinfo.productId == productID)
                        {
                            DebugLog.Log("m_IfreePaymentService.Pay: " + proinfo.productName + "   " + proinfo.productId + "  " + UserData.Instance.Info.UserName + "   " + UserData.Instance.Info.UID);
                            GameClient.Instance.GC();
                            m_IfreePaymentService.Pay(proinfo, GameClient.Instance.UDID, UserData.Instance.Info.UserName, UserData.Instance.Info.UID, null, delegate(Ifree.Model.ServerResultMsg result)
                            {
                                DebugLog.Log(" m_IfreePaymentService.Pay return ..");
                                // The user sees a message for every non-zero code, but the
                                // callback still receives the code either way.
                                if (result.returnCode != 0)
                                    ShowAlphaMsgBox("passport_" + result.returnCode.ToString());
                                GameClient.Instance.NextTick(callback, result.returnCode);
                            });
                            break;
                        }
                    }
                    // Leaves after the first matching channel that has products, whether or not
                    // the product was found in it.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Pays for a product the caller already holds; its payChanelInfo is logged. A null product
    /// does nothing and never invokes the callback.
    /// </summary>
    public void webPay(Ifree.Model.PayChannelProductInfo proinfo, CallbackInt callback)
    {
        if (null != proinfo)
        {
            Debug.Log(proinfo.payChanelInfo.payChannel);
            DebugLog.Log("m_IfreePaymentService.Pay: " + proinfo.productName + "   " + proinfo.productId + "  " + UserData.Instance.Info.UserName + "   " + UserData.Instance.Info.UID);
            GameClient.Instance.GC();
            m_IfreePaymentService.Pay(proinfo, GameClient.Instance.UDID, UserData.Instance.Info.UserName, UserData.Instance.Info.UID, null, delegate(Ifree.Model.ServerResultMsg result)
            {
                // Same result handling as the pcId overload: a message for a non-zero code, then
                // the code passed on the next tick.
                if (result.returnCode != 0)
                    ShowAlphaMsgBox("passport_" + result.returnCode.ToString());
                GameClient.Instance.NextTick(callback, result.returnCode);
            });
        }
    }

    ///////////////////////////////////UIAlpha//////////////////////////////////
    public static void ShowAlphaMsgBox(string strID)
    {
        string strmsgid = strID;
        // Checks that the id exists in the UI string table. For example, "passport_1003" with no
        // entry falls back to the generic "passport_svrerror" text.
        string strTexMsgVer = Singleton<LanguageSystem>.Instance.IDTable.GetUIString(strmsgid);
        if (null == strTexMsgVer)
        {
            DebugLog.LogWarning("passport_svrerror id:" + strID);
            strmsgid = "passport_svrerror";
        }

        // Box creation is deferred to the next tick, so this can be called from a payment callback
        // without building UI inside it.
        GameClient.Instance.NextTick(delegate()
        {
            UISystem.Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
            {
                Alpha_MsgBox alpha_Mb = layer.GetComponent<Alpha_MsgBox>();
                // The box shows the resolved message id, with "dialog_sclose" as its second id.
                alpha_Mb.Init(strmsgid, "dialog_sclose");
            }
            );
        });

    }

    /// <summary>
    /// 打开外部网页
    /// </summary>
    /// <param name="url"></param>
    public static void OpenWebBrowser(string url)
    {
    }
    /// <summary>
    /// 游戏内页面打开
    /// </summary>
    /// <param name="url"></param>
    public static void OpenWebView(string url)
    {
        // Delegates to the web view plugin factory's singleton, which opens the page inside the
        // game.
        Ifree.Plugin.Factory.WebViewPluginFactory.GetInstance().OpenWebView(url);
    }
    /// <summary>
    /// 微博分享
    /// </summary>
    public static void ShareWeiBo(string txt, CallbackInt cb)
    {
    }
}
