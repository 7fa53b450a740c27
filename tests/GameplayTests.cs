using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
    [Fact]
    public void ATapLiftsTheTopBallAndTheNextDropsIt()
    {
        Start("RRG", "G", "-");
        Run("tap 0 0");
        Assert.Equal("(Cup): R 0.45, R 0.85", Show("Cup 0"));
        Assert.Equal("G 2", Show("held"));
        Assert.Equal("G", GameObject.FindGameObjectWithTag("Selected").name);
        Assert.Contains("Sound: Putting", Run("tap 2 0"));
        Assert.Equal("(Cup): G 0.45, G 0.85", Show("Cup 1"));
        Run("tap 2 0", "tap 4 0", "tap 4 0", "tap 4 0", "tap 5 0");
        Assert.Equal("(Cup): G 0.45", Show("Cup 2"));
        Assert.Equal("none", Show("held"));
    }

    [Fact]
    public void OnlyACupTakesATapAndAnEmptyOneGivesNoBall()
    {
        Start("RRG", "GG", "-");
        Assert.DoesNotContain("Exception", Run("tap 4 0"));
        Assert.Equal("none", Show("held"));
        Run("tap 0 0", "tap 2 0.85");
        Assert.Equal("G 2", Show("held"));
        Assert.Equal("(Cup): G 0.45, G 0.85", Show("Cup 1"));
    }

    [Fact]
    public void AFullCupRefusesTheDropUntilACupWithRoomIsTapped()
    {
        Start("RRRR", "G", "-");
        Run("tap 2 0", "tap 0 0");
        Assert.Equal("(Player): R 0.45, R 0.85, R 1.25, R 1.65", Show("Cup 0"));
        Assert.Equal("G 2", Show("held"));
        Run("tap 4 0");
        Assert.Equal("(Cup): G 0.45", Show("Cup 2"));
    }

    [Fact]
    public void ACupIsTaggedPlayerOnlyWhileItHoldsFourOfOneColour()
    {
        Start("RRRR", "GG", "GG");
        Assert.StartsWith("(Player)", Show("Cup 0"));
        Run("tap 0 0");
        Assert.StartsWith("(Cup)", Show("Cup 0"));
        Run("tap 0 0");
        Assert.StartsWith("(Player)", Show("Cup 0"));
    }

    [Fact]
    public void AMixedFullCupDoesNotCountTowardsTheWin()
    {
        Start("RRRR", "GGGR", "G");
        Run("wait 3");
        Assert.StartsWith("(Cup)", Show("Cup 1"));
        Assert.Equal("Confetti off, Completed Menu off, Title on, Consent Panel on", Show("panels"));
    }

    [Fact]
    public void FillingTheLastCupWinsWithConfettiThenTheMenuAndOneAd()
    {
        Start("RRRR", "GGG", "G");
        var win = Run("tap 4 0", "tap 2 0", "wait 1");
        Assert.Contains("Sound: Succeed", win);
        Assert.StartsWith("Confetti on, Completed Menu off", Show("panels"));
        win += Run("wait 1.2");
        Assert.StartsWith("Confetti on, Completed Menu on", Show("panels"));
        win += Run("wait 5");
        Assert.Single(Regex.Matches(win, "Sound: Succeed"));
        Assert.Single(Regex.Matches(win, "调用广告了     4   2001"));
    }
}
