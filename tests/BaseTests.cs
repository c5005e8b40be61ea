/*
 * Opens the plain message box and checks that its text and button label come from the string table
 * and that its close button removes it.
 */
using Xunit;

public class BaseTests
{
    [Fact]
    public void AlphaBoxShowsLocalisedTextAndItsButtonClosesIt()
    {
        Harness.Start();
        string shown = Harness.Run("box CommonWindows/Alpha_MsgBox\ncall Alpha_MsgBox.Init \"Activeness_40\" \"dialog_sclose\"\ndump");
        LanguageSystem.StringTable table = Singleton<LanguageSystem>.Instance.IDTable;
        Assert.Contains("m_pobjLabel label \"" + table.GetUIString("Activeness_40") + "\"", shown);
        Assert.Contains("m_pobjButtonLabel label \"Close\"", shown);
        Assert.DoesNotContain("Alpha_MsgBox", Harness.Run("click Alpha_MsgBox OnCloseButton\ndump"));
    }
}
