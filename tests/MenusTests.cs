/*
 * Drives the example scene's menu buttons through Play's Start, Run and Show helpers, then checks
 * the logged ad requests, the loaded scene, the panels, the sound and the saved level. A second
 * Start within a test is a new run that keeps the earlier PlayerPrefs, which is how the saved
 * level and the sound setting are checked across runs. Scenes read back as level number then build
 * index, which is one lower: --scene 4 is level 4 at build index 3.
 */
using UnityEngine;
using Xunit;

public class MenusTests : Play
{
    [Fact]
    public void TheLabelNamesTheLevelAndTheBannerIsRequested()
    {
        // Start returns only what the first frame logged, so this ad request has to be made during
        // startup, not on a later command.
        Assert.Contains("调用广告了     1   1", Start("--scene", "7", "RGRG"));
        Assert.Equal("关卡  7", Show("label"));
    }

    [Fact]
    public void StartGameOnAFirstRunHidesTheTitleAndStays()
    {
        Start("RGRG");
        // On a first run there is no saved level, so StartGame stays in level 1 and only hides the
        // title panel, with no exception or failed load in the log.
        Assert.DoesNotMatch("Exception|couldn't be loaded", Run("click Menus Manager.StartGame"));
        Assert.Equal("1 (build index 0)", Show("scene"));
        Assert.Contains("Title off", Show("panels"));
    }

    [Fact]
    public void StartGameLoadsTheSavedLevelOnlyOnceARun()
    {
        Start("--scene", "4", "RGRG");
        // NextLevel from level 4 saves level 5, which the next run reads.
        Run("click Menus Manager.NextLevel");
        Start("RGRG");
        Run("click Menus Manager.StartGame");
        Assert.Equal("5 (build index 4)", Show("scene"));
        // A second StartGame in the same run, even after a one-second wait, must not log the
        // startup ad request again.
        Assert.DoesNotContain("调用广告了     1   1", Run("click Menus Manager.StartGame", "wait 1"));
    }

    [Fact]
    public void NextLevelShowsAnAdLoadsTheNextSceneAndSavesIt()
    {
        Start("--scene", "3", "RGRG");
        // NextLevel logs an ad request before moving from level 3 to level 4, and the label
        // follows the new scene.
        Assert.Contains("调用广告了     3   1001", Run("click Menus Manager.NextLevel"));
        Assert.Equal("4 (build index 3)", Show("scene"));
        Assert.Equal("关卡  4", Show("label"));
        // NextLevel2 advances the same way without any ad request, and LastLevel holds the level
        // just reached, as a string.
        Assert.DoesNotContain("调用广告了     3", Run("click Menus Manager.NextLevel2"));
        Assert.Equal("5 (build index 4)", Show("scene"));
        Assert.Equal("5", PlayerPrefs.GetString("LastLevel"));
    }

    [Fact]
    public void NextLevelAfterTheLastWipesThePrefsAndGoesBackToTheFirst()
    {
        Start("--scene", "100", "RGRG");
        // Sound is turned off first, yet after wrapping from level 100 back to level 1 it reads on
        // at 0.5, so the wipe clears the sound setting along with LastLevel.
        Run("click Menus Manager.Sound", "click Menus Manager.NextLevel");
        Assert.Equal("1 (build index 0)", Show("scene"));
        Assert.Equal("TurnOn, volume 0.5", Show("sound"));
        Assert.Equal("", PlayerPrefs.GetString("LastLevel"));
    }

    [Fact]
    public void ReloadLevelShowsAnAdAndStartsTheSceneAgain()
    {
        Start("--scene", "2", "RR", "-");
        Run("tap 0 0", "tap 2 0");
        // ReloadLevel logs the same ad request as NextLevel but loads build index 1 again rather
        // than advancing.
        Assert.Contains("调用广告了     3   1001", Run("click Menus Manager.ReloadLevel"));
        Assert.Equal("2 (build index 1)", Show("scene"));
        Assert.Equal("(Cup): R 0.45, R 0.85", Show("Cup 0"));
    }

    [Fact]
    public void SoundTogglesTheVolumeAndIconAndLastsToTheNextRun()
    {
        Start("RGRG");
        Run("click Menus Manager.Sound");
        Assert.Equal("TurnOff, volume 0", Show("sound"));
        // A new run reads TurnOff and volume 0 back from the PlayerPrefs saved by the earlier run.
        Start("RGRG");
        Assert.Equal("TurnOff, volume 0", Show("sound"));
        Run("click Menus Manager.Sound");
        Assert.Equal("TurnOn, volume 0.5", Show("sound"));
    }

    [Fact]
    public void SkipLevelAdvancesWhenTheRewardIsClickedAndToastsWhenItFails()
    {
        Start("--android", "--scene", "2", "RGRG");
        // On Android, SkipLevel asks the activity for a reward with id 3001 and advances only when
        // the onAdClick reward callback arrives, which must not also request an interstitial.
        Assert.Contains("UShowReward 3001", Calls(Run("click Menus Manager.SkipLevel")));
        Assert.DoesNotContain("UShowInterstitialAd", Run("click SDKManager.onAdClick reward"));
        Assert.Equal("3 (build index 2)", Show("scene"));
        Run("click Menus Manager.SkipLevel");
        // After onAdFailed the activity shows a toast, and the onAdClick that follows leaves the
        // scene unchanged, so the failure drops the pending skip.
        Assert.Contains("makeText(currentActivity, 广告未准备好，请稍后再试！, 0)", Run("click SDKManager.onAdFailed reward"));
        Run("click SDKManager.onAdClick reward");
        Assert.Equal("3 (build index 2)", Show("scene"));
    }

    [Fact]
    public void ThePauseButtonRequestsAnInterstitial()
    {
        Start("RGRG");
        // The pause button logs the same ad request as NextLevel.
        Assert.Contains("调用广告了     3   1001", Run("click Pause Button.ShowAD"));
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheStore()
    {
        Start("RGRG");
        // Both buttons open store pages through Application.OpenURL, as logged.
        Assert.Contains("OpenURL market://details?id=com.example.cupsort", Run("click Menus Manager.RateUs"));
        Assert.Contains("OpenURL market://search?q=pub:Example Games", Run("click Menus Manager.MoreGames"));
    }
}
