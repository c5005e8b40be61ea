/*
 * Exercises the IfreeSDK payment lookups and setup through the host harness. Each test starts a
 * fresh scene with Harness.Start, issues host commands or direct calls, and checks the captured
 * output text or the SDK's state.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class IfreeTests
{
    /// <summary>
    /// Counts occurrences of part as literal text; Regex.Escape keeps the parentheses in
    /// "callback(0)" from being read as a regex group.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    [Fact]
    public void WebPayShowsTheUnpaidBoxAndCallsBackWithItsCode()
    {
        Harness.Start();
        // Channel 2's products are requested twice, yet the listing must print only once while
        // three lookups report callback(0). webPay on the unpaid box then reports 7 and shows the
        // passport_7 text in a message box.
        string shown = Harness.Run("call IfreeSDK.GetIfreePayChannel\ncall IfreeSDK.GetIfreePayChannelProduct \"2\"\n" +
            "call IfreeSDK.GetIfreePayChannelProduct \"2\"\ncall IfreeSDK.webPay \"2\" \"gems_150\"\ndump");
        Assert.Equal(3, Count(shown, "callback(0)"));
        Assert.Equal(1, Count(shown, "Ifree products of channel 2"));
        Assert.Contains("callback(7)", shown);
        Assert.Contains("m_pobjLabel label \"" + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("passport_7") + "\"", shown);

        // Setting m_bPaid drives the paid path; the finally block puts it back even when an assert
        // fails.
        Ifree.Service.PaymentService payment = IfreeSDK.Instance.m_IfreePaymentService;
        payment.m_bPaid = true;
        try
        {
            // Starting at -1 means an unchanged value shows the callback never ran.
            int code = -1;
            IfreeSDK.Instance.webPay(payment.PayChanelInfos.First(c => c.pcId == "2").PayChannelProductInfo[0], v => code = v);
            // Runs the queued engine work so the callback and any box exist before the asserts.
            UnityEngine.EngineLoop.RunUntilIdle();
            Assert.Equal(0, code);
            Assert.Equal(1, Count(Harness.Run("dump"), "Alpha_MsgBox"));
        }
        finally
        {
            payment.m_bPaid = false;
        }
    }

    /// <summary>
    /// AR and a null language both fall through to CHINESE in the expected data.
    /// </summary>
    [Theory]
    [InlineData("EN", "ENGLISH")]
    [InlineData("RU", "RUSSIAN")]
    [InlineData("JP", "JAPANESE")]
    [InlineData("ZH_CN", "CHINESE")]
    [InlineData("AR", "CHINESE")]
    [InlineData(null, "CHINESE")]
    public void SetUpOnceWithGameClientsLanguageAndPassportUrls(string language, string expected)
    {
        Harness.Start();
        GameClient.Instance.m_strLanguage = language;
        // Port 9 URLs are only echoed. The expected init line shows that server, login and pay
        // build on the login base, while only payweb uses the pay base.
        GameClient.Instance.m_strPassPortLoginURL = "http://127.0.0.1:9/login/";
        GameClient.Instance.m_strPassPortPayURL = "http://127.0.0.1:9/pay/";
        // A new instance rather than IfreeSDK.Instance runs init on an object with no prior state;
        // no user info may be set by init alone.
        IfreeSDK sdk = new IfreeSDK();
        sdk.InitIfreeSDK();
        Assert.Equal(1, Count(Harness.Out, "Ifree init:"));
        Assert.Contains("RC_GOOGLE " + expected + " server http://127.0.0.1:9/login/httpService.do login http://127.0.0.1:9/login/start.do" +
            " payweb http://127.0.0.1:9/pay/v2Pay.do pay http://127.0.0.1:9/login/pay.do", Harness.Out);
        Assert.Null(sdk.IfreeSDKUserInfo);
    }

    [Fact]
    public void LookupsThatFindNothingCallNothing()
    {
        Harness.Start();
        string shown = Harness.Run("call IfreeSDK.GetIfreePayChannel\ncall IfreeSDK.GetIfreePayChannelProduct \"1\"\n" +
            "call IfreeSDK.GetIfreePayChannelProduct \"9\"\ncall IfreeSDK.webPay \"1\" \"gems_150\"\ncall IfreeSDK.webPay \"9\" \"gems_60\"\n" +
            "call IfreeSDK.webPay null\ndump");
        // Of six lookups on channel 1, unknown channel 9 and null, only two may call back, and
        // none may pay or open a box.
        Assert.Equal(2, Count(shown, "callback("));
        Assert.DoesNotContain("Ifree pay:", shown);
        Assert.DoesNotContain("Alpha_MsgBox", shown);

        // An unknown passport code is expected to fall back to the passport_svrerror text.
        shown = Harness.Run("call IfreeSDK.ShowAlphaMsgBox \"passport_99\"\ndump");
        Assert.Contains("m_pobjLabel label \"" + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("passport_svrerror") + "\"", shown);
    }
}
