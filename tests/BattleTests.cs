/*
 * Checks the battle result boxes and the gem purchase box through harness commands. Box restarts
 * the harness and opens a named box. Run then sends further commands with the placeholder B
 * swapped for that name, so one script can drive either result box. Shown reads a dump line by
 * line to tell whether an object appears without the inactive marker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BattleTests
{
    const string New = "Battle_NewResult_MsgBox";
    const string Old = "Battle_Result_MsgBox";

    // Host commands with the word B standing for the box's name.
    static string Run(string name, string commands)
    {
        // The \b anchors make only a standalone B match, so "call B.Init" becomes "call
        // Battle_NewResult_MsgBox.Init" while words merely containing B are kept.
        return Harness.Run(Regex.Replace(commands, @"\bB\b", name));
    }

    static string Box(string name, string commands)
    {
        Harness.Start();
        return Run(name, "box CommonWindows/B\n" + commands);
    }

    // Whether the dump shows the object named, active.
    static bool Shown(string dump, string name)
    {
        // Only the first word of a trimmed line is compared, and only that line's own (inactive)
        // marker counts, so a hidden parent does not make its child count as hidden.
        return dump.Split('\n').Any(l => l.Trim().Split(' ')[0] == name && !l.Contains("(inactive)"));
    }

    [Fact]
    public void NewResultBoxShowsALossAndOpensTheStore()
    {
        string shown = Box(New, "call B.Init false\ncall B.SetThiefBossResult \"600\" \"15\" \"30\"\ndump B");
        Assert.Contains("sprite \"youlose\"", shown);
        Assert.Contains("texture \"Texture/Battle/LoseBG\"", shown);
        Assert.Contains("m_Label_Point label \"Points: 15\"", shown);
        Assert.Contains("m_Label_Reduce label \"Cooldown -30\"", shown);
        string after = Run(New, "call B.SetCallback\nclick B OnStore\ndump");
        // After SetCallback the output reports the value passed back: 1 for the store, sure and
        // recharge buttons and 0 for cancel.
        Assert.Contains("callback(1)", after);
        Assert.Contains("UIStore", after);
        Assert.DoesNotContain(New, after);
    }

    [Fact]
    public void OldResultBoxShowsAWorldTreeWinAndCloses()
    {
        string shown = Box(Old, "call B.Init true\ncall B.SetWorldTreeResult 800 3 60\ndump B");
        Assert.Contains("texture \"Texture/Battle/WinBG\"", shown);
        Assert.True(Shown(shown, "WorldTreeGroup"));
        Assert.Contains("m_Label_Score label \"800\"", shown);
        Assert.Contains("m_Sprite_Combo sprite \"3\"", shown);
        string after = Run(Old, "call B.SetCallback\nclick B OnSureButton\ndump");
        Assert.Contains("callback(1)", after);
        Assert.DoesNotContain(Old, after);
    }

    [Fact]
    public void CancelBuyBoxFillsItsTextAndAnswersEachButton()
    {
        string box = "Cancel_Buy_MsgBox";
        Assert.Contains("label \"This costs 50 gems. Recharge now?\"", Box(box, "call B.Init \"buyForCash\" 50\ndump B"));
        Assert.Contains("callback(0)", Run(box, "call B.SetCallback\nclick B OnCancelButton"));
        string recharge = Box(box, "call B.Init \"cashNotEnough\"\ndump B\ncall B.SetCallback\nclick B OnClickReChargeButton\ndump");
        Assert.Contains("label \"Not enough gems. Recharge now?\"", recharge);
        Assert.Contains("callback(1)", recharge);
        // The search starts at the first callback, so the earlier dump, which still lists the box,
        // is ignored.
        Assert.False(Shown(recharge.Substring(recharge.IndexOf("callback")), box));
    }

    [Theory]
    [InlineData(true, 36, false, false)]
    [InlineData(false, 36, true, true)]
    [InlineData(false, 5, false, true)]
    public void InitShowsShortcutsOnlyOnALossAndStrengthenFromLevel7(bool win, int level, bool qianghua, bool store)
    {
        Box(New, "");
        // The level is set after the box opens but before Init reads it.
        UserData.Instance.Info.Level = level;
        string shown = Run(New, "call B.Init " + (win ? "true" : "false") + "\ndump B");
        Assert.Equal(qianghua, Shown(shown, "m_Button_Qianghua"));
        Assert.Equal(store, Shown(shown, "m_Button_Store"));
        Assert.DoesNotContain("113_Frame", Harness.Out);
        // The Flurry event is absent after the first Init and appears only once FreshStep is set
        // and Init runs again with a win.
        UserData.Instance.Info.FreshStep = new List<int> { 1 };
        Assert.Contains("Flurry event: 113_Frame_Quest1-1Victory", Run(New, "call B.Init true"));
    }

    [Fact]
    public void EachSetCallShowsItsGroupAndHidesTheOthers()
    {
        string[] groups = { "QitaGroup", "RongyuGroup", "RankGroup", "WorldTreeGroup", "ThiefBossGroup" };
        string[] calls = { "SetExp 5", "SetRongyu 40", "SetRankGroup \"1\" \"2\" \"3\"", "SetWorldTreeResult 900 3 60", "SetThiefBossResult \"5\" \"1\" \"0\"" };
        Box(New, "call B.Init true");
        for (int i = 0; i < calls.Length; i++)
        {
            // Calls and groups share an index, so after call i only group i may be visible.
            string shown = Run(New, "call B." + calls[i] + "\ndump B");
            for (int g = 0; g < groups.Length; g++)
                Assert.Equal(i == g, Shown(shown, groups[g]));
        }
        // The last call passed a cooldown of "0" and the reduce label stays hidden, unlike the
        // "30" case that shows "Cooldown -30".
        Assert.False(Shown(Run(New, "dump B"), "m_Label_Reduce"));
    }

    [Theory]
    [InlineData(New)]
    [InlineData(Old)]
    public void ComboHidesUpTo1ShowsItsNumberTo4AndMaxFrom5(string name)
    {
        Box(name, "call B.Init true");
        Assert.False(Shown(Run(name, "call B.SetWorldTreeResult 1 1 0\ndump B"), "m_Sprite_Combo"));
        // Of 4, 5, 6 and 9 only 4 is below 5, so it shows sprite "4" while the others show "max";
        // a combo of 1 hides the sprite.
        foreach (int combo in new[] { 4, 5, 6, 9 })
            Assert.Contains("m_Sprite_Combo sprite \"" + (combo < 5 ? "4" : "max") + "\"", Run(name, "call B.SetWorldTreeResult 1 " + combo + " 0\ndump B"));
    }

    [Fact]
    public void ArabicPutsTheTextRightToLeftInTheNewBoxOnly()
    {
        Harness.Start();
        string run = "box CommonWindows/B\nset LanguageSystem.CurrentLanguage AR\ncall B.SetHint \"5\"\ndump B\ncall B.SetHornor 30\ndump B\ncall B.SetCondition \"Win in 5 turns\" false\ndump B";
        string shown = Run(New, run);
        Assert.Contains("label \".deck a in slots rune more open levels Higher :Tip\"", shown);
        Assert.Contains("label \"30+ :Honor\"", shown);
        Assert.Contains("label \"turns \u0665 in Win :met not Goal\"", shown);
        string old = Run(Old, run);
        Assert.Contains("label \"Tip: Higher levels open more rune slots in a deck.\"", old);
        Assert.Contains("label \"Honor: +30\"", old);
        Assert.Contains("label \"Goal not met: Win in 5 turns\"", old);
        // Here only the client language is Arabic: the condition is still reversed, but the met
        // prefix stays in reading order.
        string client = Run(New, "set LanguageSystem.CurrentLanguage EN\nset GameClient.m_strLanguage AR\ncall B.SetCondition \"Win in 5 turns\" true\ndump B");
        Assert.Contains("label \"Goal met: turns \u0665 in Win\"", client);
    }

    [Fact]
    public void HintZeroPicksOneOfHint1To37()
    {
        Box(New, "");
        // Across 150 draws with hint "0" the tip label must never be left empty after its prefix.
        for (int i = 0; i < 150; i++)
            Assert.DoesNotContain("label \"Tip: \"", Run(New, "call B.SetHint \"0\"\ndump B/m_pobjLabelHint"));
    }

    [Fact]
    public void SureButtonClearsGuideFinish()
    {
        Box(New, "call B.Init true");
        UserData.Instance.GuideFinish = true;
        Run(New, "click B OnSureButton");
        Assert.False(UserData.Instance.GuideFinish);
    }
}
