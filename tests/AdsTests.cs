/*
 * Most tests start the game through a Launch, run a script of wait, tap, gui and key commands, and
 * check the printed log or which objects are active. The rest reach into the launched game by
 * reflection: Pref writes a PlayerPrefs int before the run, Call invokes a static method by name,
 * and Printed captures what those direct calls write to the console so that ad lines can be
 * counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs 19-22: auto ads and the banner, the Demo scene, cross promotion and the house ad, through
/// the example; then the auto-ad rule and the promotion's due count called as the game calls them.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// Log lines for the plain and the video interstitial; counting each tells which kind an auto
    /// ad used.
    /// </summary>
    const string Interstitial = "AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_ANDROID_ID shown";
    const string VideoInterstitial = "AdMob: interstitial YOUR_ADMOB_VIDEO_INTERSTITIAL_ID shown";

    /// <summary>
    /// Sets an int preference through the launched game's own PlayerPrefs type, found by name;
    /// tests call it before Run so the game starts with that value.
    /// </summary>
    static void Pref(Launch launch, string key, int value)
    {
        launch.Type("UnityEngine.PlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { key, value });
    }

    /// <summary>
    /// Looks the method up by name alone, so an overloaded name throws AmbiguousMatchException; the
    /// result comes back boxed, or null for a void method.
    /// </summary>
    static object Call(Launch launch, string type, string method, params object[] args)
    {
        return launch.Type(type).GetMethod(method).Invoke(null, args);
    }

    static void Init(Launch launch, string adVendorField)
    {
        object ads = launch.Get("Ads.AdVendor", adVendorField);
        ads.GetType().GetMethod("Init").Invoke(ads, null);
    }

    /// <summary>What the action printed.</summary>
    static string Printed(Action action)
    {
        // The finally block restores the console even when the action throws, as a failing Assert
        // inside it does, so later output is not lost in the discarded writer.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static string After(string output, string text)
    {
        return output.Substring(output.IndexOf(text));
    }

    [Fact]
    public void SixthGameOverShowsAnInterstitialAndTheBannerShowsOnlyInGame()
    {
        var launch = new Launch();
        launch.Set("Settings", "CompletedTutorial", true);
        // Play once, then Reset five times, each followed by wait 14, gives the six games whose
        // GameOver entries are counted below.
        string rounds = "wait 6\ntap MainMenu Play\nwait 14\n" + string.Concat(Enumerable.Repeat("tap EndScreen Reset\nwait 14\n", 5));
        string output = launch.Run(rounds).Replace("\r", "");

        Assert.Equal(6, Launch.Count(output, "Entering state: GameOver"));
        Assert.Equal(1, Launch.Count(output, Interstitial));
        // Only the part after the last Reset, from its GameOver on, is searched, so the single
        // interstitial must come with the sixth game over.
        Assert.Contains(Interstitial, After(output.Split("> tap EndScreen Reset").Last(), "Entering state: GameOver"));
        // Each match fills only one of the two groups, so joining both gives the state names and
        // the banner's shown or hidden words in log order.
        string banner = string.Join(" ", Regex.Matches(output, @"Entering state: (\w+)|AdMob: banner \S+ (\w+)").Select(m => m.Groups[1].Value + m.Groups[2].Value));
        Assert.StartsWith("shown hidden Home InGame shown hidden GameOver InGame shown", banner);
        Assert.Contains("AdMob: banner YOUR_ADMOB_BANNER_ID shown at Bottom", output);
    }

    [Fact]
    public void DemoButtonsDriveEachAdServiceAndPurchasingLogsItsStart()
    {
        string output = new Launch().Run("wait 1\ngui Is Available: 1\ngui Init\ngui Is Available: 1\ngui Show\n"
            + "gui Init 3\ngui Show 3\ngui Hide\ngui Preview\ngui Init 4\ngui Show 4\n", "Demo").Replace("\r", "");

        Assert.Contains("init: True", output);
        Assert.Contains("GUI button: Is Available: False", output.Split("> gui Init")[0]);
        Assert.Contains("GUI button: Is Available: True\n> gui Show\nGUI button: Show\nUnity Ads: video Finished", output);
        Assert.Contains("> gui Show 3\nGUI button: Show\nAdMob: banner YOUR_ADMOB_BANNER_ID shown", output);
        Assert.Contains("> gui Hide\nGUI button: Hide\nAdMob: banner YOUR_ADMOB_BANNER_ID hidden", output);
        Assert.Contains("GUI box: banner - DPI:", After(output, "> gui Preview"));
        Assert.Contains("AdMob: interstitial YOUR_ADMOB_IMAGE_INTERSTITIAL_ID shown", After(output, "> gui Show 4"));
    }

    [Fact]
    public void ADuePromotionOpensItsLinkAndTheBackKeyHidesItBeforeAnyScreen()
    {
        var launch = new Launch();
        // A count of 3 makes a promotion due on this run, as the Promo line below confirms.
        Pref(launch, "CrossPromoLaunches", 3);
        string output = launch.Run("wait 7\ntap CrossPromoUi TapPromo\nwait 2\n");
        Assert.Contains("[Promo] C_SkyHoppers", output);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers", output);
        Assert.False(launch.Active("CrossPromoUi"));

        var next = new Launch();
        Pref(next, "CrossPromoLaunches", 3);
        next.Run("wait 7\nkey Escape\nwait 2\n");
        Assert.False(next.Active("CrossPromoUi"));
        Assert.False(next.Active("QuitPopup"));
    }

    [Fact]
    public void HouseAdShowsAnOwnGameWhoseLinkGoToOpensAndCloseHides()
    {
        var launch = new Launch();
        Pref(launch, "FullScreenShows", 1);
        string output = launch.Run("wait 7\ntap FullScreenAd GoTo\ntap FullScreenAd Close\n");
        string shown = Regex.Match(output, @"\[HouseAd\] (\w+)").Groups[1].Value;
        // Finds which of promotions 0 to 3 has the shown resource name; Single throws unless
        // exactly one matches.
        object game = Enumerable.Range(0, 4).Select(i => Call(launch, "CrossPromotions", "GetPromotion", i))
            .Single(p => (string)p.GetType().GetField("resource").GetValue(p) == shown);
        Assert.Contains("OpenURL: " + game.GetType().GetMethod("GetPlatformUrl").Invoke(game, null), output);

        object houseAd = launch.Type("UnityEngine.EngineHost").GetMethod("FindActive").Invoke(null, new object[] { "HouseAd" });
        object image = houseAd.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(houseAd, new object[] { launch.Type("UnityEngine.UI.Image") });
        Assert.False((bool)image.GetType().GetProperty("enabled").GetValue(image));
    }

    [Fact]
    public void HouseAdSkipsTheFirstLaunchAndEveryFourthAfter()
    {
        var first = new Launch();
        Assert.DoesNotContain("[HouseAd]", first.Run("wait 7\n"));
        // fourth comes from first.Restart(); with FullScreenShows at 4 it shows no house ad, and
        // the launch restarted from it does.
        var fourth = first.Restart();
        Pref(fourth, "FullScreenShows", 4);
        Assert.DoesNotContain("[HouseAd]", fourth.Run("wait 7\n"));
        Assert.Contains("[HouseAd]", fourth.Restart().Run("wait 7\n"));
    }

    [Fact]
    public void AutoAdIsEverySixthOpportunityAndEveryFourthOfThoseAVideo()
    {
        var launch = new Launch();
        launch.Run("", "Loader");
        var shown = new bool[24];
        string output = Printed(() =>
        {
            for (int i = 0; i < 24; i++)
            {
                shown[i] = (bool)Call(launch, "Ads.AdVendor", "UpdateAutoIntAndPlay");
            }
        });

        // Every sixth call shows an ad, at indices 5, 11, 17 and 23; three print the plain
        // interstitial and the fourth, index 23, the video one, so it is the last line printed.
        Assert.Equal(new[] { 5, 11, 17, 23 }, Enumerable.Range(0, 24).Where(i => shown[i]));
        Assert.Equal(3, Launch.Count(output, Interstitial));
        Assert.EndsWith(VideoInterstitial, output.TrimEnd());
    }

    [Fact]
    public void AutoAdFallsBackToAnInterstitialWithoutAVideoAndToNothingWithoutEither()
    {
        var launch = new Launch();
        Call(launch, "Ads.AdVendor", "SetupAutoInterstitial", 6, 4);
        string nothingReady = Printed(() =>
        {
            for (int i = 0; i < 6; i++)
            {
                Assert.False((bool)Call(launch, "Ads.AdVendor", "UpdateAutoIntAndPlay"));
            }
        });
        Assert.Contains("Tried to show an ad but none were available", nothingReady);

        Init(launch, "Interstitial");
        // A listener added after Init hears each close.
        int closed = 0;
        Action onClosed = () => closed++;
        object interstitial = launch.Get("Ads.AdVendor", "Interstitial");
        var closedEvent = interstitial.GetType().GetEvent("OnAdClosed");
        // The lambda is rebuilt as the event's own delegate type, keeping its closure as target,
        // since the event need not take an Action.
        closedEvent.AddEventHandler(interstitial, Delegate.CreateDelegate(closedEvent.EventHandlerType, onClosed.Target, onClosed.Method));
        bool[] shown = null;
        string noVideo = Printed(() => shown = Enumerable.Range(0, 18).Select(i => (bool)Call(launch, "Ads.AdVendor", "UpdateAutoIntAndPlay")).ToArray());
        // Counting the six calls above, this is the 24th call, the turn that would be a video;
        // with only the interstitial ready it still shows, and all three ads are plain
        // interstitials.
        Assert.True(shown[17]);
        Assert.Equal(3, Launch.Count(noVideo, Interstitial));
        Assert.Equal(3, closed);
    }

    [Fact]
    public void APromotionIsDueEveryThirdLaunchNeverTheFirstTakingThemInTurn()
    {
        var launch = new Launch();
        string output = Printed(() =>
        {
            for (int i = 0; i < 16; i++)
            {
                // Printing the launch number lets the pattern below tie each due message to the
                // launch just run.
                Console.WriteLine("launch " + (i + 1));
                Call(launch, "CrossPromoBalancer", "SpawnIfReady");
                Call(launch, "CrossPromoBalancer", "Increment");
            }
        });
        var due = Regex.Matches(output, @"launch (\d+)\s+Cross promotion due, showing (\d)").Select(m => m.Groups[1].Value + ":" + m.Groups[2].Value);
        // Due on launches 4, 7, 10, 13 and 16, every third and never the first, with the promotion
        // index running 0 to 3 and back to 0.
        Assert.Equal(new[] { "4:0", "7:1", "10:2", "13:3", "16:0" }, due);
    }
}
