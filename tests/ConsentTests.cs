using Xunit;

public class ConsentTests : Play
{
    [Fact]
    public void AgreeingHidesThePanelNowAndOnTheNextRun()
    {
        Start("RGRG");
        Assert.Contains("Consent Panel on", Show("panels"));
        Run("click Consent Panel.TongYi");
        Assert.Contains("Consent Panel off", Show("panels"));
        Start("RGRG");
        Assert.Contains("Consent Panel off", Show("panels"));
    }

    [Fact]
    public void RefusingQuitsAndThePanelShowsAgainOnTheNextRun()
    {
        Start("RGRG");
        Assert.Contains("Application.Quit", Run("click Consent Panel.BuTongYi"));
        Assert.True(Quit);
        Start("RGRG");
        Assert.Contains("Consent Panel on", Show("panels"));
    }

    [Fact]
    public void TheTermsGoToOpenUrl()
    {
        Start("RGRG");
        Assert.Matches(@"^OpenURL http://\S+/privacy/privacy_game.html\s+$", Run("click Consent Panel.OpenYinSi"));
        Assert.Matches(@"^OpenURL http://\S+/privacy/user_agreement_game.html\s+$", Run("click Consent Panel.OpenYongHu"));
    }
}
