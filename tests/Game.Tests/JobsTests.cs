using Xunit;

// One short test a job, through the start as a player drives it.
public class JobsTests
{
    [Fact]
    public void MainMenuMovesBetweenPanels()
    {
        var output = Play.Run("_Main", "show", "click BtnCustomGame", "show", "click BtnBack", "show");
        Assert.Contains("text VersionLabel: " + Constants.APPLICATION_VERSION, output);
        Assert.Contains("BtnGenerate", output);
    }
}
