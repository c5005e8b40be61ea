/*
 * Opens the main layer, clicks the world tree button, and expects UIMain hidden and UIWorldTree
 * shown; "rror" catches both "Error" and "error" anywhere in the captured output.
 */
using Xunit;

public class WorldTreeTests
{
    [Fact]
    public void WorldTreeButtonOpensTheWorldTreeFromTheMainScreen()
    {
        Harness.Start();
        string shown = Harness.Run("layer Main/UIMain\nclick UIMain/Bottom_Button/WorldTreeButton\ndump");
        Assert.Contains("UIMain (inactive)", shown);
        Assert.Contains("UIWorldTree", shown);
        Assert.DoesNotContain("rror", Harness.Out);
    }
}
