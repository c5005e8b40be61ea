/*
 * Exercises the deck screen: renaming, buying, the card and rune set screens, slot locks, paging
 * between decks and the player panel. Game builds reply overrides from a player level, a war deck
 * id, a list of group ids and the status of the default-deck call. It reuses the stored user info
 * with only its level replaced. Paging uses the Left and Right click commands, and Name dumps the
 * deck title together with the panel's group label so both can be checked in one string.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class CardGroupTests
{
    const string Open = "layer CardGroup/UICardGroup\n";
    const string Right = "click UICardGroup OnCardGroupRightBtn\n";
    const string Left = "click UICardGroup OnCardGroupLeftBtn\n";

    static Dictionary<string, string> Game(int level, string war, string groups = "\"3\",\"5\"", string setDefault = "1")
    {
        // Each id becomes an empty deck with attack 7 and energy 9, so the default "3","5" gives
        // two decks.
        string gs = "";
        foreach (string id in groups.Split(','))
            gs += (gs == "" ? "" : ",") + "{\"GroupId\":" + id + ",\"UserCardIds\":[],\"UserRuneIds\":[],\"Attack\":7,\"Energy\":9}";
        // The level replacement changes the reply only if the stored user info contains "Level":36
        // verbatim.
        return new Dictionary<string, string> {
            { "user.GetUserinfo", File.ReadAllText(Harness.Replies + "/user.GetUserinfo.json").Replace("\"Level\":36", "\"Level\":" + level) },
            { "card.GetCardGroup", "{\"status\":1,\"data\":{\"legionWarGroupId\":\"" + war + "\",\"RmbGroupNum\":1,\"RmbGroupCash\":50,\"Groups\":[" + gs + "],\"Cards\":[],\"Runes\":[]}}" },
            { "card.SetDefalutGroup", "{\"status\":" + setDefault + ",\"data\":{}}" } };
    }

    static string Name()
    {
        // The two dumps are concatenated, which is why tests look for the title line followed
        // directly by the m_uilabGroupID line.
        return Harness.Run("dump UICardGroup/m_CardName") + Harness.Run("dump UICardGroup/m_UICardUserInfo/m_uilabGroupID");
    }

    [Fact]
    public void DeckScreenRenamesBuysOpensSetScreensAndExits()
    {
        Harness.Start();
        Assert.Contains("m_CardName label \"No.2   Deck 2\"", Harness.Run(Open + "dump"));
        // The rename goes through the ChangeCardGroupName dialog's OK button, and the input field
        // is gone from the dump afterwards.
        string shown = Harness.Run("click UICardGroup OnGUIShowCardGroupChangeName\nset UIInput.value \"Dragons\"\nclick UICardGroup/ChangeCardGroupName OnClickOK\ndump");
        Assert.Contains("m_CardName label \"No.2  Dragons\"", shown);
        Assert.DoesNotContain("m_Input", shown);
        shown = Harness.Run("click UICardGroup/m_UICardMain/Card2\nclick TiptopCardDetails OnButton1\ndump CardsRunesSet");
        Assert.Contains("3 @(400, 0, 0) label \"Storm Mage Lv.10\" RGBA(1.000, 0.920, 0.016, 1.000)\n", shown);
        Assert.Contains("6 @(1000, 0, 0) label \"Sand Scout Lv.2\"\n", shown);
        shown = Harness.Run("click CardsRunesSet OnGUIBack\nclick UICardGroup OnGUIShowRunesSet\ndump CardsRunesSet\nclick CardsRunesSet OnGUIBack");
        Assert.Contains("14 @(600, 0, 0) label \"Thunder Rune Lv.4\"\n", shown);
        // Four Right clicks from the opening deck reach the slot where a further deck is bought.
        shown = Harness.Run(Right + Right + Right + Right + "click UICardGroup OnGUIShowCardGroupBuy\ndump Agree_Cancel_Buy_MsgBox");
        Assert.Contains("label \"Buy one more deck for 50 cash?\"", shown);
        Assert.Contains("GET /card.php?do=GetCardGroup", Harness.Run("click Agree_Cancel_Buy_MsgBox OnClickReChargeButton"));
        Assert.Equal(270, UserData.Instance.Info.Cash);
        // Leaving the screen removes every layer except the inactive loading screen.
        Assert.Equal("UI Root\n  Loading (inactive)", Harness.Run("click UICardGroup OnGUIExitGardGroup\ndump").Trim());
    }

    [Fact]
    public void SlotsUnequipAndEquipCards()
    {
        Harness.Start();
        string shown = Harness.Run(Open + "dump UICardGroup/m_UICardMain/Card0\ndump UICardGroup/m_UICardMain/Card7\ndump UICardGroup/m_UIRuneMain/Rune4");
        Assert.Contains("m_labelAttack label \"AT:150\"\n    m_labelHP label \"HP:400\"\n    m_labelLevel label \"Lv.5\"", shown);
        Assert.Contains("m_labelNextLevel label \"Lv.40\"", shown);
        // At level 36 Rune4 is still locked and names Lv.45 as its unlock level, with an empty
        // texture and name.
        Assert.Contains("m_objLock\n  m_uitexRuneTex texture \"\"\n  m_labelName label \"\"\n  m_labelNextLevel label \"Lv.45\"", shown);
        // UnEquipCard empties slot 0, and EquipCard then fills it with the named card.
        Assert.Contains("m_objCardUnLock (inactive)", Harness.Run("call UICardMain.UnEquipCard \"1\"\ndump UICardGroup/m_UICardMain/Card0"));
        Assert.Contains("m_labelName label \"Shadow Queen\"", Harness.Run("call UICardMain.EquipCard \"8\"\ndump UICardGroup/m_UICardMain/Card0"));
    }

    [Fact]
    public void PlayerPanelShowsPlayerAndDefaultDeck()
    {
        Harness.Start();
        string shown = Harness.Run(Open + "dump UICardGroup/m_UICardUserInfo");
        Assert.Contains("m_uilabExpNum label \"300\"\n  m_uisprExpRed sprite \"\" fill 0.5\n  m_uilabHP label \"2400\"\n  m_uilabCost label \"96\"\n  m_uilabGroupID label \"Deck 2\"\n  m_uilabAck label \"1625\"\n  m_uilabEnergy label \"42\"", shown);
        Assert.Contains("m_uilabServerName label \"Server 3\"\n  m_uilabLevel label \"36\"", shown);
    }

    [Theory]
    [InlineData(4, "Lv.5", "m_labelNextLevel label \"Lv.15\"")]
    [InlineData(60, "Card9\n    m_objCardLock\n      m_objCardLock_sprite (inactive)", "Rune4\n    m_objLock (inactive)")]
    public void OpenSlotsFollowLevel(int level, string cards, string runes)
    {
        // At level 4 the next rune unlock reads Lv.15, while at level 60 the tenth card slot and
        // the fifth rune slot are open.
        Harness.Start(Game(level, "0", "\"3\""));
        string shown = Harness.Run(Open + "dump UICardGroup/m_UICardMain\ndump UICardGroup/m_UIRuneMain");
        Assert.Contains(cards, shown);
        Assert.Contains(runes, shown);
    }

    [Fact]
    public void UnlockEffectPlaysOnceWhenTheLevelOpensASlot()
    {
        Harness.Start(Game(40, "5"));
        // A stored tag level of 39 against player level 40 makes Card7 play the unlock effect;
        // reopening the screen no longer shows it.
        UserData.Instance.m_n32TagLevel_Card = 39;
        Assert.Contains("m_objCardUnLock (inactive)\n  fx_ui_unclock", Harness.Run(Open + "dump UICardGroup/m_UICardMain/Card7"));
        Assert.DoesNotContain("fx_ui_unclock", Harness.Run("click UICardGroup OnGUIExitGardGroup\n" + Open + "dump"));
    }

    [Theory]
    [InlineData(12, "0", 1)]
    [InlineData(20, "0", 2)]
    [InlineData(20, "5", 3)]
    [InlineData(30, "5", 4)]
    [InlineData(36, "0", 6)]
    [InlineData(36, "5", 7)]
    public void DeckCountFollowsLevelAndWarDeck(int level, string war, int count)
    {
        Harness.Start(Game(level, war, level < 15 ? "\"3\"" : "\"3\",\"5\""));
        Harness.Run(Open);
        // Right is clicked until its arrow hides, at most nine times, so the final title names the
        // last position; level 36 with war deck 5 ends at No.6, seven positions.
        for (int n = 0; n < 9 && !Harness.Run("dump UICardGroup/m_BtnRight").Contains("inactive"); n++)
            Harness.Run(Right);
        Assert.Contains("No." + (count - 1) + " ", Name());
    }

    [Fact]
    public void WarDeckComesFirstAndOthersCountFromOne()
    {
        Harness.Start(Game(36, "5", "\"3\",\"9\",\"5\""));
        // With war deck 5 the screen opens on No.2 and two Left clicks reach the war deck at No.0;
        // without a war deck, No.0 is Deck 1.
        Assert.Contains("\"No.2   Deck 2\"\nm_uilabGroupID label \"Deck 2\"", Harness.Run(Open) + Name());
        Assert.Contains("\"No.1   Deck 1\"\nm_uilabGroupID label \"Deck 1\"", Harness.Run(Left) + Name());
        Assert.Contains("\"No.0   War deck\"\nm_uilabGroupID label \"War deck\"", Harness.Run(Left) + Name());
        Harness.Start(Game(36, "0", "\"3\",\"9\""));
        Assert.Contains("\"No.0   Deck 1\"\nm_uilabGroupID label \"Deck 1\"", Harness.Run(Open) + Name());
    }

    [Fact]
    public void WarDeckListedFirstShowsAtPositionZeroWithItsCards()
    {
        // Deck 3, listed first and the player's default, becomes the war deck.
        string groups = File.ReadAllText(Harness.Replies + "/card.GetCardGroup.json");
        Harness.Start(new Dictionary<string, string> { { "card.GetCardGroup", groups.Replace("\"legionWarGroupId\":\"5\"", "\"legionWarGroupId\":\"3\"") } });
        // Opening at position zero hides the left arrow, and Right then Left must bring back the
        // same attack with no exception logged.
        string shown = Harness.Run(Open + "dump UICardGroup");
        Assert.Contains("m_BtnLeft (inactive)", shown);
        Assert.Contains("Card0\n      m_objCardLock (inactive)\n      m_objCardUnLock\n        m_uisprCardBackground sprite \"card_frame_small_1\"\n        m_uitexCardTex texture \"Texture/CardImg/101\"", shown);
        Assert.Contains("\"No.0   War deck\"\nm_uilabGroupID label \"War deck\"", Name());
        Assert.Contains("m_uilabAck label \"1625\"", Harness.Run(Right + Left + "dump UICardGroup/m_UICardUserInfo"));
        Assert.DoesNotContain("Exception", Harness.Out);
    }

    [Fact]
    public void PagingEndsHideTheArrowsAndTheLastSlotSellsADeck()
    {
        Harness.Start(Game(20, "5"));
        // At level 20 with a war deck the end comes after two Right clicks and that slot offers no
        // purchase, while at level 36 the fifth Right reaches a buy slot with the set buttons
        // hidden.
        Assert.Contains("m_BtnLeft (inactive)", Harness.Run(Open + Left + "dump UICardGroup"));
        string shown = Harness.Run(Right + Right + "dump UICardGroup");
        Assert.Contains("m_BtnRight (inactive)", shown);
        Assert.Contains("m_BuyCardGroup (inactive)", shown);
        Harness.Start(Game(36, "5"));
        shown = Harness.Run(Open + Right + Right + Right + Right + Right + "dump UICardGroup");
        Assert.Contains("m_BtnRight (inactive)\n  m_SetCard (inactive)\n  m_SetRune (inactive)\n  m_BuyCardGroup\n", shown);
    }

    [Fact]
    public void RefusedDefaultKeepsTheDeckOnShowAndTheOldDefault()
    {
        // With SetDefalutGroup refused, the stored default stays "3" however the decks are paged,
        // while the title follows the deck on show.
        Harness.Start(Game(36, "5", "\"3\",\"9\",\"5\"", "0"));
        Harness.Run(Open + Left + Left + Right + Left);
        Assert.Contains("No.3 ", Name());
        Assert.Equal("3", UserData.Instance.Info.DefaultGroup);
        Harness.Start(Game(36, "5", "\"3\",\"5\"", "0"));
        Harness.Run(Open + Right + Left);
        Assert.Contains("No.2 ", Name());
        Assert.Equal("3", UserData.Instance.Info.DefaultGroup);
    }
}
