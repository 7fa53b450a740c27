/*
 * Checks which Android activity calls SDKManager makes on each channel for startup, ad requests,
 * the back key and callbacks, reading them from the log through Calls. Requests runs
 * AdShowRequest_Unity on the one kept SDKManager the given number of times and reduces each call's
 * log to its activity calls, writing '-' when a request made none, so the counters that skip
 * requests show up as dashes. Without --android no activity call is logged at all.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests : Play
{
    /// <summary>The activity's calls of each request in turn, '-' for none.</summary>
    string Requests(ushort type, int id, int times = 1) => string.Join(" / ", Enumerable.Range(0, times).Select(_ =>
        Calls(Capture(() => SDKManager.GetInstance().AdShowRequest_Unity(type, id))) is var c && c != "" ? c : "-"));

    [Fact]
    public void OneSdkManagerIsKeptAcrossSceneLoads()
    {
        Start("--android", "RGRG");
        var kept = SDKManager.GetInstance();
        Assert.Equal("SDKManager", kept.gameObject.name);
        // Loading another scene must neither run UInit again nor replace the instance, and exactly
        // one untagged object named SDKManager remains.
        Assert.DoesNotContain("UInit", Run("click Menus Manager.NextLevel2", "wait 1"));
        Assert.Same(kept, SDKManager.GetInstance());
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "SDKManager");
    }

    [Fact]
    public void StartSetsUpEachChannelsSlots()
    {
        // The two-second wait after startup brings any delayed setup calls into the log too.
        string Slots(params string[] args) => Calls(Start(args.Append("RGRG").ToArray()) + Run("wait 2"));
        const string full = "UInitFullScreenVideo 2001 2 | UInitInterstitialAd 1001 2 | UInitReward 3001 2 | UInitBanner 1 2 | UShowBanner | UShowBanner";
        // The first channel checked sets up an interstitial where the full set has a full-screen
        // video; the default channel sets up only two interstitials and shows the banner once.
        Assert.Equal("UInitInterstitialAd 2001 2 | UInitInterstitialAd 1001 2 | UInitReward 3001 2 | UInitBanner 1 2 | UShowBanner | UShowBanner", Slots("--android", "--channel", "OPPO"));
        Assert.Equal("UInitInterstitialAd 1001 2 | UInitInterstitialAd 2001 2 | UShowBanner", Slots("--android"));
        foreach (var channel in new[] { "瞬玩", "YYH", "7723", "7723-分", "海信" }) Assert.Equal(full, Slots("--android", "--channel", channel));
        Assert.Equal("", Slots("--channel", "OPPO"));
    }

    [Fact]
    public void InterstitialAndWinScreenRequestsFollowTheirCountersAcrossRuns()
    {
        Start("--android", "--channel", "OPPO", "RGRG");
        const string third = "UShowInterstitialAd 1001 / - / - / UShowInterstitialAd 1001 / - / - / UShowInterstitialAd 1001";
        // On this channel requests of type 3 show on the first call and then on every third: seven
        // requests give shows at 1, 4 and 7.
        Assert.Equal(third, Requests(3, 1001, 7));
        // Type 4 keeps its own counter, because its first request still shows after seven type-3
        // requests.
        Assert.Equal(third.Replace("1001", "2001"), Requests(4, 2001, 7));
        Start("--android", "RGRG");
        var win = Requests(4, 2001, 3);
        Start("--android", "--channel", "YYH", "RGRG");
        // The default channel shows on each of its three type-4 requests; in the next run the
        // shows fall on the third and sixth of six requests, not the first, so the count carried
        // over between runs instead of starting again.
        Assert.Equal("UShowInterstitialAd 1001 / UShowInterstitialAd 1001 / UShowInterstitialAd 2001 / - / - / UShowFullScreenVideo 2001 / - / - / UShowFullScreenVideo 2001",
            win + " / " + Requests(4, 2001, 6));
    }

    [Fact]
    public void EachRequestTypeGoesToItsActivityCall()
    {
        string Types(params string[] args)
        {
            Start(args.Append("RGRG").ToArray());
            // Types 1, 2, 5, 6 and 7, each with id 9, show which activity method each request type
            // maps to.
            return string.Join(" / ", new ushort[] { 1, 2, 5, 6, 7 }.Select(t => Requests(t, 9)));
        }
        Assert.Equal("UShowBanner / UCloseBanner / UShowReward 9 / UShowNativeInterstitialAd 9 / UShowMultipleNativeInterstitialAd 9", Types("--android", "--channel", "OPPO"));
        // On the default channel type 7 falls back to a plain interstitial, on the last channel
        // checked it makes no call, and without --android no type calls anything.
        Assert.EndsWith("UShowNativeInterstitialAd 9 / UShowInterstitialAd 9", Types("--android"));
        Assert.EndsWith("UShowNativeInterstitialAd 9 / -", Types("--android", "--channel", "海信"));
        Assert.Equal("- / - / - / - / -", Types("--channel", "OPPO"));
    }

    [Fact]
    public void TheBackKeyGoesToTheActivitysQuitOnItsChannels()
    {
        foreach (var channel in new[] { "OPPO", "爱奇艺", "LENOVO", "美图" })
        {
            Start("--android", "--channel", channel, "RGRG");
            // On each of these four channels Escape goes straight to the activity's UQuitGame.
            Assert.Equal("UQuitGame", Calls(Run("key Escape")));
        }
        Start("--android", "--channel", "VIVO", "RGRG");
        // One further channel calls UBackPressed before UQuitGame, and in neither case does the
        // application quit by itself.
        Assert.Equal("UBackPressed | UQuitGame", Calls(Run("key Escape")));
        Assert.False(Quit);
    }

    [Fact]
    public void OtherChannelsQuitOnASecondBackPressWithinTheCooldown()
    {
        Start("--android", "--channel", "7723", "RGRG");
        Assert.Contains("makeText(currentActivity, 再按一次退出, 0)", Run("key Escape"));
        // A second press three seconds after the first only toasts again, so the cooldown it would
        // have to fall within is shorter than three seconds.
        Assert.Contains("再按一次退出", Run("wait 3", "key Escape"));
        Assert.False(Quit);
        // A press 1.5 seconds after the previous one falls inside the cooldown and quits the
        // application.
        Assert.Contains("Application.Quit", Run("wait 1.5", "key Escape"));
        Assert.True(Quit);
    }

    [Fact]
    public void CallbacksAreLoggedAndToastsGoToTheActivity()
    {
        Start("--android", "RGRG");
        var log = Run("click SDKManager.onAdReady a", "click SDKManager.onAdClose b", "click SDKManager.onAdShow c", "click SDKManager.ShowToast hi there");
        // Carriage returns are stripped so the check holds with either line ending.
        Assert.Contains("WD_LOG--onAdReady--obj:a\nWD_LOG--onAdClose--obj:b\nWD_LOG--onAdShow--obj:c", log.Replace("\r", ""));
        Assert.Equal("showToast hi there", Calls(log));
    }
}
