/*
 * Drives the daily activity panel through the host Harness and checks what it draws from the task
 * replies. Every test starts the harness and opens the panel with Open. It then reads either a
 * text dump of the scene or the compact Shown summary. TaskInfo builds a GetDailyTaskInfo reply
 * with a chosen point total and rewarded list, so the theory can walk the chests through each
 * point band. Other tests feed refused replies or a local server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ActivenessTests
{
    /// <summary>
    /// Opens the panel layer and calls Init once; tests append a second Init, clicks or dumps after
    /// it.
    /// </summary>
    const string Open = "layer Activeness/Activeness\ncall Activeness.Init";

    static string TaskInfo(string point, string rewarded)
    {
        // Only Point and Rewarded vary: TaskInfo("79", "40") yields Point 79 and Rewarded [40],
        // while the Reward block stays fixed.
        return "{\"status\":1,\"data\":{\"Point\":" + point + ",\"Rewarded\":[" + rewarded +
            "],\"Reward\":{\"Num\":2,\"CardChipIds\":[\"105\"]},\"ActionRecord\":{}}}";
    }

    /// <summary>The digits shown, then each chest: "ready" when it can be claimed, else its text.</summary>
    static string Shown()
    {
        Activeness panel = (Activeness)Object.FindObjectOfType(typeof(Activeness));
        string digits = string.Concat(new[] { "1", "2", "3" }.Select(d => panel.transform.Find("Number/" + d))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<UISprite>().spriteName));
        // Chests are read in the order wood, silver, gold, top, and a lit effect takes precedence
        // over the label, so a claimable chest reports ready whatever its text says.
        IEnumerable<string> chests = new[] { panel._wood, panel._silver, panel._gold, panel._top }
            .Select(c => c.GetComponent<ActivenessEle>()).Select(e => e._effect.activeSelf ? "ready" : e._text.text);
        // With point 65 and digit 3 hidden the digits part is "65"; with no active digit it is
        // empty, which gives the leading space in " ,,,".
        return digits + " " + string.Join(",", chests);
    }

    [Fact]
    public void PanelShowsPointsTasksChestsAndDescriptions()
    {
        Harness.Start();
        // Init runs twice here, and the count of five task names below shows that the second call
        // adds no rows.
        string shown = Harness.Run(Open + "\ncall Activeness.Init\ndump Activeness");
        Assert.Contains("Number\n    1 sprite \"6\"\n    2 sprite \"5\"\n    3 (inactive)", shown);
        Assert.Contains("_wood\n    _back (inactive)\n    _text label \"Claimed\" RGBA(0.500, 0.500, 0.500, 1.000)\n    _effect (inactive)", shown);
        Assert.Contains("_silver\n    _back\n    _text (inactive) label \"Not reached\" RGBA(1.000, 0.920, 0.016, 1.000)\n    _effect\n", shown);
        Assert.Contains("_gold\n    _back (inactive)\n    _text label \"Not reached\" RGBA(1.000, 0.920, 0.016, 1.000)", shown);
        Assert.Contains("    Battle @(0, -60, 0)\n      name label \"Win battles\"\n      number label \"3/3\"\n      backgroud sprite \"Ok\"\n      point label \"30\"", shown);
        Assert.Contains("    Chat @(0, -180, 0)\n      name label \"Chat in the world channel\"\n      number label \"2/3\"\n      backgroud sprite \"No\"", shown);
        Assert.Equal(5, Regex.Matches(shown, "name label").Count);

        shown = Harness.Run("click Activeness OnWood\nclick Activeness OnSilver\nclick Activeness OnGold\nclick Activeness OnTop\ndump");
        LanguageSystem.StringTable table = Singleton<LanguageSystem>.Instance.IDTable;
        foreach (string id in new[] { "Activeness_40", "Activeness_60", "Activeness_80" })
        {
            Assert.Contains("m_pobjLabel label \"" + table.GetUIString(id) + "\"", shown);
        }
        // The top chest's description has its {0} placeholder filled with 5 from the default
        // replies.
        Assert.Contains("m_pobjLabel label \"" + table.GetUIString("Activeness_100").Replace("{0}", "5") + "\"", shown);
        Assert.Contains("m_pobjCardLabel label \"Storm Mage, Shadow Queen\"", shown);
        Assert.Contains("Activeness (inactive)", Harness.Run("click Activeness OnClose\ndump"));
    }

    [Fact]
    public void ClaimingAChestPostsItsPointAndShowsItClaimed()
    {
        Harness.Start();
        string shown = Harness.Run(Open + "\nclick Activeness/_silver OnClickOver\ndump");
        // Harness.Out holds the logged request, so the claim is checked on the wire as well as on
        // screen.
        Assert.Contains("POST /task.php?do=GetDailyTaskReward point=60", Harness.Out);
        Assert.Contains("_silver\n      _back (inactive)\n      _text label \"Claimed\" RGBA(0.500, 0.500, 0.500, 1.000)\n      _effect (inactive)", shown);
        Assert.Contains("m_pobjLabel label \"Reward claimed!\"", shown);
    }

    [Theory]
    [InlineData("7", "", "7 Not reached,Not reached,Not reached,Not reached")]
    [InlineData("40", "", "40 ready,Not reached,Not reached,Not reached")]
    [InlineData("79", "40", "79 Claimed,ready,Not reached,Not reached")]
    [InlineData("80", "40,60", "80 Claimed,Claimed,ready,Not reached")]
    [InlineData("100", "60,100", "100 ready,Claimed,ready,Claimed")]
    [InlineData("110", "40,100", "110 Claimed,ready,ready,Claimed")]
    public void DigitsAndChestsFollowThePointBandsAndRewarded(string point, string rewarded, string expected)
    {
        // Point 79 with 40 rewarded gives wood Claimed, silver ready since 79 passes 60, and gold
        // Not reached below 80. At 100 with 60 and 100 rewarded, wood and gold are ready while
        // silver and top show Claimed.
        Harness.Start(new Dictionary<string, string> { { "task.GetDailyTaskInfo", TaskInfo(point, rewarded) } });
        Harness.Run(Open);
        Assert.Equal(expected, Shown());
    }

    [Fact]
    public void ChestsFollowTheLatestRewardedList()
    {
        Harness.Start(new Dictionary<string, string> { { "task.GetDailyTaskInfo", TaskInfo("100", "40,80") } });
        Harness.Run(Open);
        int port = Harness.FreePort();
        using (Server.Start(Harness.Replies, port))
        {
            // The local server is stopped once this Init has run, and the panel then shows the
            // default reply's 65 points instead of the 100 loaded first.
            Harness.Run("set GameClient.m_strServerURL http://127.0.0.1:" + port + "/\ncall Activeness.Init");
        }
        Assert.Equal("65 Claimed,ready,Not reached,Not reached", Shown());
    }

    [Fact]
    public void RefusedRepliesChangeNothing()
    {
        string refused = "{\"status\":0,\"data\":{}}";
        Harness.Start(new Dictionary<string, string> { { "task.GetDailyTaskReward", refused } });
        string shown = Harness.Run(Open + "\nclick Activeness/_silver OnClickOver\ndump");
        // A refused claim leaves the silver chest ready and opens no message box.
        Assert.Equal("65 Claimed,ready,Not reached,Not reached", Shown());
        Assert.DoesNotContain("Alpha_MsgBox", shown);

        Harness.Start(new Dictionary<string, string> { { "task.GetDailyTaskInfo", refused } });
        shown = Harness.Run(Open + "\ndump Activeness/_list");
        // A last non-empty line of _list means the list has no task rows under it.
        Assert.Equal("_list", shown.Split('\n').Last(l => l.Length > 0));
        Assert.Equal(" ,,,", Shown()); // no digit and no chest text drawn
    }
}
