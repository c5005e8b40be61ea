/*
 * Checks award rows and reward panels by matching exact lines of the dump text. A newline plus
 * two-space indent ties one member's line to the next, and "(inactive)" marks hidden objects.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RewardsTests
{
    /// <summary>
    /// Sets the language after Harness.Start, because Start resets it to "EN"; then opens
    /// AwardPrefab, calls Init with the JSON and dumps only that prefab.
    /// </summary>
    static string Row(string json, string language = "EN")
    {
        Harness.Start();
        Singleton<LanguageSystem>.Instance.CurrentLanguage = language;
        return Harness.Run("layer Award/AwardPrefab\ncall AwardPrefab.Init " + json + "\ndump AwardPrefab");
    }

    [Fact]
    public void AwardRowShowsLoginDateNameValueAndIcon()
    {
        // 2023-11-15 12:00 UTC: the 15th of November in every time zone from -11 to +11.
        string shown = Row("{\"AwardType\":1,\"AwardValue\":500,\"TypeName\":\"Daily\",\"TypeTime\":1,\"Time\":\"1700049600\"}");
        // Award type 1 shows the coin sprite with a "Coins" value, while the card texture and
        // treating sprite stay hidden.
        Assert.Contains("m_uiHeaderSprite sprite \"coin.jpg\"", shown);
        Assert.Contains("m_LabelName label \"11/15 login reward  Daily\"", shown);
        Assert.Contains("m_LabelValue label \"500 Coins\"", shown);
        Assert.Contains("m_uitexCardTex (inactive)", shown);
        Assert.Contains("m_Sprite_CardTreating (inactive)", shown);
    }

    [Fact]
    public void RewardPanelSettersShowWhatTheySay()
    {
        Harness.Start();
        // The title key "congratulations1" must resolve to English text, and each count setter
        // prefixes "X ".
        string shown = Harness.Run("box CommonWindows/MessageBoxContent\ncall MessageBoxContent.SetTitle \"congratulations1\"\n" +
            "call MessageBoxContent.SetDiscp \"Bone Dragon\"\ncall MessageBoxContent.SetCoins \"300\"\ncall MessageBoxContent.SetExp \"45\"\n" +
            "call MessageBoxContent.SetIconCount \"2\"\ncall MessageBoxContent.SetHonor \"12\"\n" +
            "call MessageBoxContent.SetTexture \"Texture/CardHead/104\"\ncall MessageBoxContent.SetStar 3\ndump MessageBoxContent");
        // Setting a texture shows the texture and hides the sprite icon.
        Assert.Contains("m_pobjTextureIcon texture \"Texture/CardHead/104\"\n  m_pobjSpriteIcon (inactive)", shown);
        Assert.Contains("m_pobjLabelTitle label \"Congratulations! You got:\"\n  m_pobjLabelDiscp label \"Bone Dragon\"", shown);
        Assert.Contains("m_pobjLabelCoins label \"X 300\"\n  m_pobjLabelExp label \"X 45\"\n  m_pobjLabelCount label \"X 2\"\n  m_Honor label \"Honor       X 12\"", shown);
        // SetStar 3 adds three Star children under the grid; the outer two sit at x -30 and 30.
        Assert.Contains("m_pobjGrid\n    Star @(-30, 0, -2) sprite \"star\"\n    Star sprite \"star\"\n    Star @(30, 0, -2) sprite \"star\"\n", shown);

        // Under AR, SetSprite followed by SetTexture leaves both icons inactive.
        Singleton<LanguageSystem>.Instance.CurrentLanguage = "AR";
        shown = Harness.Run("call MessageBoxContent.SetSprite \"coin.jpg\"\n" +
            "call MessageBoxContent.SetTexture \"Texture/Rune/202\"\ndump MessageBoxContent");
        Assert.Contains("m_pobjTextureIcon (inactive) texture \"Texture/Rune/202\"\n  m_pobjSpriteIcon (inactive) sprite \"coin.jpg\"", shown);
        UILabel discp = ((MessageBoxContent)Object.FindObjectOfType(typeof(MessageBoxContent))).m_pobjLabelDiscp;
        // The test expects the description label's lineWidth and maxLineCount to sum to 0 under
        // AR.
        Assert.Equal(0, discp.lineWidth + discp.maxLineCount);
    }

    [Fact]
    public void SixCardPanelShowsEachSlotsNameChipAndStars()
    {
        Harness.Start();
        // HideIcon false hides the first slot and the card chips.
        string shown = Harness.Run("box CommonWindows/MostIconBoxContent\ncall MostIconBoxContent.HideIcon false\ndump MostIconBoxContent");
        Assert.Contains("m_pobjLabelTitle label \"Congratulations! You got:\"\n  m_icon1 (inactive)", shown);
        MostIconBoxContent panel = (MostIconBoxContent)Object.FindObjectOfType(typeof(MostIconBoxContent));
        Assert.False(panel.m_CardChip1.gameObject.activeSelf || panel.m_CardChip6.gameObject.activeSelf);
        // Each SetTextureN takes a card id and a count; "3" turns the slot into a chip entry named
        // "chips x3" with its chip sprite shown.
        shown = Harness.Run("call MostIconBoxContent.HideIcon true\ncall MostIconBoxContent.SetTexture1 \"101\" \"0\"\n" +
            "call MostIconBoxContent.SetTexture2 \"102\" \"3\"\ncall MostIconBoxContent.SetTexture3 \"103\" \"0\"\n" +
            "call MostIconBoxContent.SetTexture4 \"104\" \"3\"\ncall MostIconBoxContent.SetTexture5 \"105\" \"0\"\n" +
            "call MostIconBoxContent.SetTexture6 \"108\" \"3\"\ndump MostIconBoxContent");
        string[] names = { "Forest Archer", "Iron Knight chips x3", "Storm Mage", "Bone Dragon chips x3", "Sun Priestess", "Shadow Queen chips x3" };
        int[] stars = { 1, 2, 3, 4, 5, 5 };
        for (int i = 0; i < 6; i++)
        {
            // Slices the dump from this slot's header; cutting again at its first m_CardChip
            // limits the star count to this slot's own grid, before later slots begin.
            string slot = shown.Substring(shown.IndexOf("  m_icon" + (i + 1) + "\n"));
            Assert.Contains("m_pobjLabelName" + (i + 1) + " label \"" + names[i] + "\"", slot);
            Assert.Contains("m_CardChip" + (i + 1) + " sprite \"card_chip\"", slot);
            string grid = slot.Substring(0, slot.IndexOf("m_CardChip"));
            // Splitting on "Star " yields one more piece than there are stars.
            Assert.Equal(stars[i], grid.Split("Star ").Length - 1);
        }
        // A five-star grid reaches out to x -60.
        Assert.Contains("Star @(-60, 0, -2)", shown);
    }

    [Theory]
    [InlineData("2", "EN", "20 Crystals", "icon_crash3")]
    [InlineData("3", "AR", " Cash  20", "cash.jpg")]
    [InlineData("6", "EN", "20 Energy", "button_rect_stimina")]
    [InlineData("7", "AR", " War merit  20", "Icon_CountryWar")]
    public void AmountAwardsShowValueTextAndSpriteInEachLanguage(string type, string language, string value, string sprite)
    {
        // Type and value are sent as JSON strings here, unlike the numbers in the login row, so
        // Init is expected to accept both forms. Under AR the label comes first: " Cash  20".
        string shown = Row("{\"AwardType\":\"" + type + "\",\"AwardValue\":\"20\",\"TypeName\":\"Gift\"}", language);
        Assert.Contains("m_uiHeaderSprite sprite \"" + sprite + "\"", shown);
        Assert.Contains("m_LabelName label \"Gift\"\n  m_LabelValue label \"" + value + "\"", shown);
    }

    [Theory]
    [InlineData("4", "104", ",\"AwardNum\":2", "Texture/CardHead/104", "Card: Bone Dragon * 2", 4, "(inactive)")]
    [InlineData("5", "203", "", "Texture/Rune/203", "Rune: Stone Rune", 3, "(inactive)")]
    [InlineData("8", "108", ",\"AwardNum\":\"3\"", "Texture/CardHead/108", "Card chips: Shadow Queen * 3", 5, "sprite")]
    public void CardAndRuneAwardsShowTextureStarsAndName(string type, string id, string num, string texture, string value, int stars, string treating)
    {
        // AwardNum arrives as a number, as a string or not at all (the rune). Only card chips
        // (type 8) show the treating sprite.
        string shown = Row("{\"AwardType\":\"" + type + "\",\"AwardValue\":\"" + id + "\",\"TypeName\":\"Boss\"" + num + "}", "AR");
        Assert.Contains("m_uitexCardTex texture \"" + texture + "\"\n  m_uiHeaderSprite (inactive)", shown);
        Assert.Contains("m_LabelValue label \"" + value + "\"", shown);
        // Star\d matches only the numbered star sprites, so each digit slot shown counts once.
        Assert.Equal(stars, Regex.Matches(shown, "Star\\d sprite").Count);
        Assert.Contains("m_Sprite_CardTreating " + treating, shown);
    }

    [Fact]
    public void UnknownCardLeavesTheRowWithoutValueOrTexture()
    {
        // Card id 999 is unknown: the texture stays empty and inactive, the star manager is
        // hidden, and the value label is left blank.
        string shown = Row("{\"AwardType\":\"4\",\"AwardValue\":\"999\",\"TypeName\":\"Bad\"}");
        Assert.Contains("m_uitexCardTex (inactive) texture \"\"", shown);
        Assert.Contains("m_StarNumManager (inactive)\n  m_LabelName label \"Bad\"\n  m_LabelValue label \"\"", shown);
    }
}
