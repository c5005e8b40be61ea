/*
 * Checks how the chat window renders chat replies and what its links open. Chats wraps raw chat
 * objects into a successful chat.GetChats reply, so a test can feed exactly the lines it needs;
 * tests without it read the default replies. Lines prefixes the paths of rendered lines, whose
 * links are addressed as link0, link1 and onward within each line.
 */
using System.Collections.Generic;
using Xunit;

public class ChatTests
{
    const string Lines = "ChatUI/m_pobjLines/";

    static string Chats(string chats)
    {
        return "{\"status\":1,\"data\":{\"Chats\":[" + chats + "]}}";
    }

    [Fact]
    public void ChatWindowShowsEachChatWithChannelColourAndLinks()
    {
        Harness.Start();
        string shown = Harness.Run("layer Chat/ChatUI\ndump");
        // System lines take the [System] tag, keep a line break as <br> and are drawn yellow.
        Assert.Contains("Line0 html \"[System]Server restarts at 04:00.<br>See you soon.\" RGBA(1.000, 0.920, 0.016", shown);
        // Sender names become user links carrying uid and name, card links keep their markup, and
        // a full-width colon separates name and text.
        Assert.Contains("[World]<a href=\"event:user_10002##Nils\"><u>Nils</u></a>：Look at my <a href=\"event:card_105\"><u>card</u></a>", shown);
        // Advert-like parts of this line are each replaced by *.
        Assert.Contains("：* at * or mail *, *5 onlynow\"", shown);
        Assert.Contains("html \"[Legion]<a href=\"event:user_10001##Rowan\"><u>Rowan</u></a>：Maxed: <a href=\"event:card_101_10_2_3_1\"><u>my best card</u></a>\" RGBA(0.000, 1.000, 0.000", shown);
        Assert.Contains("html \"[Whisper]You whisper to <a href=\"event:user_10003##Mira\"><u>Mira</u></a>: ready for a spar?\" RGBA(1.000, 0.500, 1.000", shown);
        Assert.Contains("html \"[Whisper]<a href=\"event:user_10003##Mira\"><u>Mira</u></a> whispers to you: any time\"", shown);
        Assert.Contains("html \"Your mail has arrived.\"", shown);
        Assert.Contains("html \"[Forest]<a href=\"event:user_10005##Oskar\"><u>Oskar</u></a>：Defend the border tonight\" RGBA(1.000, 1.000, 1.000", shown);
        Assert.Contains("html \"A boss has come to Ember Vale: <a href=\"event:card_106\"><u>Sand Scout</u></a>, guarded by <a href=\"event:card_102\"><u>Iron Knight</u></a>!\"", shown);
        // Each link also gets a label child holding its visible text.
        Assert.Contains("link1 label \"my best card\"", shown);
    }

    [Fact]
    public void LinksOpenCardDetailsAndTheUserBoxActions()
    {
        Harness.Start();
        string card = Harness.Run("layer Chat/ChatUI\nclick " + Lines + "Line3/link1\ndump TiptopCardDetails\nclick TiptopCardDetails OnClose");
        Assert.Contains("m_labelName label \"Forest Archer\"", card);
        Assert.Contains("m_labelLevel label \"10\"", card);
        Assert.Contains("m_labelSkill label \"3\"", card);
        Assert.Contains("m_labelEquip label \"2\"", card);
        // Line1's first link is Nils's name, and the friend request posts his uid and confirms in
        // a message box.
        string friend = Harness.Run("click " + Lines + "Line1/link0\nclick UserOperationMsgBox OnFriend\ndump");
        Assert.Contains("POST /friend.php?do=Apply FUid=10002", Harness.Out);
        Assert.Contains("label \"Your friend request has been sent.\"", friend);
        string whisper = Harness.Run("click Alpha_MsgBox OnCloseButton\nclick " + Lines + "Line5/link0\nclick UserOperationMsgBox OnWisper\ndump ChatUI/m_pobjLabelTarget");
        Assert.Contains("label \"Whisper to Mira:\"", whisper);
        string spar = Harness.Run("click " + Lines + "Line1/link0\nclick UserOperationMsgBox OnSpar\ndump");
        Assert.Contains("POST /battle.php?do=FreeBattle FUid=10002", Harness.Out);
        Assert.Contains("m_labelEnemy label \"Nils\"", spar);
        Assert.Contains("m_pobjLabelExp label \"120\"", spar);
        Assert.Contains("m_pobjLabelCoins label \"350\"", spar);
        // Closing the result box removes the battle ground and leaves the chat window active.
        string back = Harness.Run("click Battle_NewResult_MsgBox OnSureButton\ndump");
        Assert.DoesNotContain("BattleGround", back);
        Assert.DoesNotContain("ChatUI (inactive)", back);
    }

    [Theory]
    [InlineData(1, "[Kingdom]")]
    [InlineData(3, "[Wildlands]")]
    [InlineData(4, "[Inferno]")]
    public void CountryChannelIsNamedAfterThePlayersForce(int force, string name)
    {
        Harness.Start();
        // The country channel's tag follows force_id, which is set before the window opens.
        CountryData.Instance.Info.force_id = force;
        Assert.Contains("html \"" + name + "<a href", Harness.Run("layer Chat/ChatUI\ndump"));
    }

    [Fact]
    public void ChannelNameIsLeftOutOrTakenFromSystemFlag()
    {
        Harness.Start(new Dictionary<string, string> { { "chat.GetChats", Chats(
            "{\"channelName\":\"world\",\"srcUID\":\"10002\",\"srcName\":\"Nils\",\"content\":\"hi\"}," +
            "{\"channelName\":\"legion\",\"bIsSystem\":true,\"bNeedChannelName\":true,\"content\":\"war at 8\"}," +
            "{\"channelName\":\"world\",\"type\":1,\"srcUID\":\"10002\",\"srcName\":\"Nils\",\"content\":\"Vale_101\"}") } });
        string shown = Harness.Run("layer Chat/ChatUI\ndump");
        // A player's world line carries no channel tag, a system flag on another channel shows as
        // [System], and a type 1 line's content is kept as sent.
        Assert.Contains("Line0 html \"<a href=\"event:user_10002##Nils\"><u>Nils</u></a>：hi\"", shown);
        Assert.Contains("html \"[System]war at 8\" RGBA(1.000, 0.920, 0.016", shown);
        Assert.Contains("<u>Nils</u></a>：Vale_101\"", shown);
    }

    [Fact]
    public void AdvertsAreMaskedButLinksStayWhole()
    {
        Harness.Start(new Dictionary<string, string> { { "chat.GetChats", Chats(
            "{\"channelName\":\"world\",\"srcUID\":\"10002\",\"srcName\":\"Nils\",\"content\":\"go http://x.io/a?b=1 or shop dot com, call +7 912 345 67 89, skype: nils.deals; SELL GOLD, visit my shop <a href=\\\"event:card_101_2\\\"><u>Archer</u></a>\"}") } });
        string shown = Harness.Run("layer Chat/ChatUI\ndump");
        // Each advert-like run collapses to *: the web address, the spelled-out domain, the phone
        // number, the messenger handle, the sales shout and the shop invitation. The card link
        // after them is left whole and still gets its label.
        Assert.Contains("：go * or *, call *, *; *, * <a href=\"event:card_101_2\"><u>Archer</u></a>\"", shown);
        Assert.Contains("link1 label \"Archer\"", shown);
    }

    [Fact]
    public void HeightFollowsTheWidthAndLineBreaks()
    {
        Harness.Start(new Dictionary<string, string> { { "chat.GetChats", Chats(
            "{\"channelName\":\"sys\",\"bIsSystem\":true,\"content\":\"abcdefghij\\nabcdefghij\"}") } });
        // The same two ten-letter lines measure 40 at the default width and 80 once the width is
        // set to 50, so height grows as width shrinks.
        Assert.Contains("=> 40", Harness.Run("layer Chat/ChatUI\ncall ChatMessage.get_Height"));
        Assert.Contains("=> 80", Harness.Run("call ChatMessage.SetWidth 50\ncall ChatMessage.get_Height"));
    }

    [Fact]
    public void LinkBranchesOpenTheRightDetailsOrNothing()
    {
        Harness.Start(new Dictionary<string, string> { { "chat.GetChats", Chats(
            "{\"channelName\":\"world\",\"srcUID\":\"10001\",\"srcName\":\"Rowan\",\"content\":\"<a href=\\\"event:card_104_3_1_/\\\"><u>a</u></a><a href=\\\"event:rune_201\\\"><u>b</u></a><a href=\\\"event:card_999\\\"><u>c</u></a>\"}") } });
        // Clicking link0, Rowan's name, opens no user box.
        string shown = Harness.Run("layer Chat/ChatUI\nclick " + Lines + "Line0/link0\ndump");
        Assert.DoesNotContain("UserOperationMsgBox", shown);
        // A card link with extra fields shows its level, 3 here; a rune link shows the rune
        // texture with level 0; an unknown card id opens no details.
        Assert.Contains("m_labelLevel label \"3\"", Harness.Run("click " + Lines + "Line0/link1\ndump TiptopCardDetails\nclick TiptopCardDetails OnClose"));
        shown = Harness.Run("click " + Lines + "Line0/link2\ndump TiptopCardDetails\nclick TiptopCardDetails OnClose");
        Assert.Contains("texture \"Texture/Rune/201\"", shown);
        Assert.Contains("m_labelLevel label \"0\"", shown);
        Assert.DoesNotContain("m_labelName", Harness.Run("click " + Lines + "Line0/link3\ndump"));
    }

    [Fact]
    public void RefusedSparLeavesTheBattleScreen()
    {
        // A refused free battle shows neither the battle ground nor a result box.
        Harness.Start(new Dictionary<string, string> { { "battle.FreeBattle", "{\"status\":0,\"data\":{}}" } });
        string shown = Harness.Run("layer Chat/ChatUI\nclick " + Lines + "Line1/link0\nclick UserOperationMsgBox OnSpar\ndump");
        Assert.DoesNotContain("BattleGround", shown);
        Assert.DoesNotContain("Battle_NewResult_MsgBox", shown);
    }
}
