// Stand-in for the i-free passport and payment SDK. Nobody signs in (UserInfo stays null); pay channels and their
// products come from Ifree/channels.json beside the program; billing, so Pay answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LitJson;

namespace Ifree
{
    public class PPConfigs
    {
        public static string PP_SERVER_URL, PP_PaymentWebUrl, PP_LoginWebUrl, PP_PaymentUrl;
        internal string m_strGame;
        internal Ifree.Enum.ClientType m_eClient;
        internal Ifree.Enum.ReleaseChannel m_eRelease;
        internal Ifree.Enum.Language m_eLanguage;

        public void setDebug(bool log, bool test) { }
        public void init(string game, Ifree.Enum.ClientType client, Ifree.Enum.ReleaseChannel release, Ifree.Enum.Language language)
        {
            m_strGame = game; m_eClient = client; m_eRelease = release; m_eLanguage = language;
        }
    }

    public class PPServiceManager
    {
        static readonly PPServiceManager sm_instance = new PPServiceManager();
        Service.UserService m_user;
        Service.GSService m_gs;
        Service.PaymentService m_payment;

        public static PPServiceManager GetInstance() { return sm_instance; }
        public void Init(PPConfigs c)
        {
            UnityEngine.Debug.Log("Ifree init: " + c.m_strGame + " " + c.m_eClient + " " + c.m_eRelease + " " + c.m_eLanguage +
                " server " + PPConfigs.PP_SERVER_URL + " login " + PPConfigs.PP_LoginWebUrl + " payweb " + PPConfigs.PP_PaymentWebUrl + " pay " + PPConfigs.PP_PaymentUrl);
        }
        public void InitUserService(object listener) { m_user = new Service.UserService(); }
        public void InitPaymentService(object listener) { m_payment = new Service.PaymentService(); }
        public void InitGSService(object listener) { m_gs = new Service.GSService(); }
        public Service.UserService GetUserService() { return m_user; }
        public Service.GSService GetGSService() { return m_gs; }
        public Service.PaymentService GetPaymentService() { return m_payment; }
    }
}

namespace Ifree.Model
{
    public class UserInfo { }
    public class ServerResultMsg { public int returnCode; }
    public class PayChanelInfo
    {
        public string pcId, payChannel;
        public List<PayChannelProductInfo> PayChannelProductInfo;
    }
    public class PayChannelProductInfo
    {
        public string productId, productName;
        public PayChanelInfo payChanelInfo;
    }
}

namespace Ifree.Service
{
    using Ifree.Model;

    public class UserService { public UserInfo UserInfo { get; private set; } }
    public class GSService { }

    public class PaymentService
    {
        // The code Pay answers when nothing was paid.
        public const int UNPAID = 7;
        // Only a test's own call sets this; then Pay answers 0.
        internal bool m_bPaid;
        public List<PayChanelInfo> PayChanelInfos = new List<PayChanelInfo>();

        static JsonData Channels()
        {
            return JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Ifree", "channels.json")))["channels"];
        }

        // Works and calls back on a thread of its own, as the SDK does; waits for it so that the host's frame loop,
        // which cannot see other threads, finds the callback's work queued when the call returns.
        static void Answer(Action<ServerResultMsg> callback, int code, Action work)
        {
            var thread = new Thread(delegate()
            {
                if (work != null) work();
                callback(new ServerResultMsg { returnCode = code });
            });
            thread.Start();
            thread.Join();
        }

        public void GetPayChannels(object listener, Action<ServerResultMsg> callback)
        {
            Answer(callback, 0, delegate()
            {
                var list = new List<PayChanelInfo>();
                foreach (JsonData c in Channels())
                    list.Add(new PayChanelInfo { pcId = (string)c["pcId"], payChannel = (string)c["payChannel"] });
                PayChanelInfos = list;
            });
        }

        public void GetPayChannelProducts(string pcId, object listener, Action<ServerResultMsg> callback)
        {
            Answer(callback, 0, delegate()
            {
                PayChanelInfo info = PayChanelInfos.Find(p => p.pcId == pcId);
                var list = new List<PayChannelProductInfo>();
                foreach (JsonData c in Channels())
                    if ((string)c["pcId"] == pcId)
                        foreach (JsonData p in c["products"])
                            list.Add(new PayChannelProductInfo { productId = (string)p["productId"], productName = (string)p["productName"], payChanelInfo = info });
                UnityEngine.Debug.Log("Ifree products of channel " + pcId + ": " + string.Join(", ", list.ConvertAll(p => p.productId)));
                if (info != null)
                    info.PayChannelProductInfo = list;
            });
        }

        public void Pay(PayChannelProductInfo product, string udid, string userName, string uid, object listener, Action<ServerResultMsg> callback)
        {
            UnityEngine.Debug.Log("Ifree pay: " + product.productId + " for " + uid + (m_bPaid ? " paid" : " unpaid"));
            Answer(callback, m_bPaid ? 0 : UNPAID, null);
        }
    }
}

namespace Ifree.Enum
{
    public enum Language { CHINESE, ENGLISH, RUSSIAN, JAPANESE }
    public enum ClientType { GAME_CLIENT }
    public enum ReleaseChannel { RC_GOOGLE }
}

namespace Ifree.Plugin.Factory
{
    public class WebViewPluginFactory
    {
        static readonly WebViewPluginFactory sm_instance = new WebViewPluginFactory();
        public static WebViewPluginFactory GetInstance() { return sm_instance; }
        public void OpenWebView(string url) { UnityEngine.Debug.Log("Ifree web view: " + url); }
    }
}

namespace Ifree.Writer { }
namespace Ifree.Reader { }
namespace Ifree.Annotation { }
namespace Ifree.Service.Listener { }
namespace Ifree.Service.Async { }
namespace Ifree.Network { }
namespace Ifree.Network.Entity { }
namespace Ifree.Service.Parser { }
namespace Ifree.Utils { }
