/*
 * Tests the hammer store, purchases and the loaned-hammer offer by running command scripts through
 * Launch, then reading the printed output and, through Launch.Get and Launch.Field, fields of the
 * running game. Later builds the start state for most tests: a first launch signs in, its
 * user.json and PlayerPrefs.txt are edited, and Declined gives the signed-out launch the test then
 * runs. The const scripts are joined to reach the store, lose rounds and move between screens.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs 12-14: the hammer store, buying a hammer, the loan and its offer, through the example's commands.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// Waits out start-up, then opens the store from the main menu and lets it settle for three
    /// seconds.
    /// </summary>
    const string Store = "wait 6\ntap MainMenu HammerStore\nwait 3\n";
    // A short drag to the left: the next hammer (2/12).
    const string Next = "press 1500 500\nwait 0.05\npress 1300 500\nwait 0.05\npress 1150 500\nrelease\nwait 2\n";
    // A round left alone until it is lost and the game over screen shows.
    const string Lose = "wait 14\n";
    // To Settings and the Store from the game over screen and back: the slides are not picked or counted again.
    const string Away = "tap EndScreen Settings\nwait 1\ntap Options Back\nwait 1\ntap EndScreen Store\nwait 1\ntap HammerStore Exit\nwait 1\n";

    /// <summary>
    /// Compares as strings because the list comes back untyped through reflection, so an element
    /// stored as any integer type or as text still matches.
    /// </summary>
    static bool Owns(Launch launch, int hammer)
    {
        return ((IEnumerable)launch.User("hammersOwned")).Cast<object>().Any(h => h.ToString() == hammer.ToString());
    }

    /// <summary>A launch after one that signed in, the sign-in then declined: the player is now signed out.</summary>
    static Launch Later(string purchased = "", int gamesPlayed = 0)
    {
        var first = new Launch();
        first.Run("wait 6\n");
        string user = Path.Combine(first.DataPath, "user.json");
        // A plain text replace: gamesPlayed 7 turns {"value":0} into {"value":7}, and if the file
        // holds any other text for it, the file is left unchanged.
        File.WriteAllText(user, File.ReadAllText(user).Replace("\"gamesPlayed\":{\"value\":0}", "\"gamesPlayed\":{\"value\":" + gamesPlayed + "}"));
        // Each space-separated id becomes a tab-separated line i, Unibill.purchases.<id>, 1.
        // RemoveEmptyEntries makes the default empty string add no lines.
        File.AppendAllLines(Path.Combine(first.DataPath, "PlayerPrefs.txt"), purchased.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(id => "i\tUnibill.purchases." + id + "\t1"));
        var launch = first.Declined();
        // Set before the first Run, so the flag is already in place at start-up.
        launch.Set("Settings", "CompletedTutorial", true);
        return launch;
    }

    [Fact]
    public void TheStoreSlidesBetweenHammersPreviewsAnOwnedOneAndReturnsWhereItWasOpened()
    {
        var launch = Later();
        string output = launch.Run(Store + Next + "press 500 500\nwait 0.05\npress 900 500\nwait 0.05\npress 1300 500\nrelease\nwait 2\n"
            + "tap HammerStore Exit\nwait 2\n").Replace("\r", "");
        // Each price and counter pair is matched together with the command echo that follows it,
        // which pins it in the script: hammer 1 before the first drag, hammer 2 after Next, and
        // hammer 1 again after the longer rightward drag, just before Exit.
        Assert.Contains("[HammerPrice] -\n[HammerNumber] 1/12\n> press", output);
        Assert.Contains("[HammerPrice] $0.99\n[HammerNumber] 2/12\n", output);
        Assert.Contains("[HammerPrice] -\n[HammerNumber] 1/12\n> tap HammerStore Exit", output);
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("> tap HammerStore Exit")));
        // The map is scrolled aside again, and the hammers laid out for the store are gone.
        Assert.Equal(-1f, Launch.Field(launch.Get("Map", "mapScroller"), "_offset"));
        Assert.False(launch.Active("Hammer5(Clone)"));

        launch = Later();
        // Here the store is opened from the game over screen, and a press on the centre is held
        // for 0.5 s before release and Exit.
        output = launch.Run("wait 6\ntap MainMenu Play\nwait 1\n" + Lose + "tap EndScreen Store\nwait 3\npress 960 500\nwait 0.5\nrelease\ntap HammerStore Exit\nwait 1\n");
        // Searching after GameOver and then after the Exit tap shows the store returns to
        // GameOver, the state it was opened from, rather than to Home.
        Assert.Contains("Entering state: Store", output.Substring(output.IndexOf("Entering state: GameOver")));
        Assert.Contains("Entering state: GameOver", output.Substring(output.IndexOf("> tap HammerStore Exit")));
        // Held on the owned hammer, it swung at a demo ball.
        Assert.True(launch.Active("ball_medium(Clone)"));
    }

    [Fact]
    public void AnUnpaidBuyFailsAndShowsBuyAgain()
    {
        var launch = Later();
        string output = launch.Run(Store + Next + "tap HammerSelect Buy\nwait 0.5\n");
        Assert.Contains("Unibill: purchase of hammer_1 failed (unpaid)", output);
        Assert.True(launch.Active("PurchaseFailed"));
        Assert.False(Owns(launch, 1));
        // buyShowing is read on the store object held by the HammerSelect instance.
        Assert.Equal(true, Launch.Field(Launch.Field(launch.Get("HammerSelect", "Instance"), "store"), "buyShowing"));
    }

    [Fact]
    public void APaidBuyOwnsTheHammerAndEndsAdsForLaterLaunchesToo()
    {
        // Eight hammers restored at start-up: the one bought makes ten.
        var launch = Later("hammer_2 hammer_3 hammer_4 hammer_5 hammer_6 hammer_7 hammer_8 hammer_9");
        // With this flag set, the buy goes through instead of failing as unpaid, as it does in the
        // test above.
        launch.Set("Unibill.Unibiller", "PaidForTests", true);
        string output = launch.Run(Store + Next + "tap HammerSelect Buy\nwait 1.5\ntap HammerStore Exit\nwait 1\n");
        Assert.True(Owns(launch, 1));
        var popups = (IList)Launch.Field(launch.Get("Popups", "_Instance"), "_popups");
        // Finds the PurchaseSucess popup by its type name in the popup list and checks that its
        // animator's triggers include Enter.
        Assert.Contains("Enter", ((IList)Launch.Field(Launch.Field(popups.Cast<object>().First(p => p.GetType().Name == "PurchaseSucess"), "anim"), "Triggers")).Cast<string>());
        Assert.Contains("VarietyPack", output);
        // \r is removed so that the two-line match holds with either line ending.
        Assert.Contains("correctFormat: True\nAnalytics: transaction 1 USD Hammer hammer_1 from Store", output.Replace("\r", ""));
        object select = launch.Get("HammerSelect", "Instance");
        Assert.Equal(false, Launch.Field(Launch.Field(Launch.Field(Launch.Field(select, "store"), "removeAdTxt"), "gameObject"), "activeSelf"));
        // Index 1 of hammerVis is hammer_1, the hammer just bought.
        Assert.Equal(1f, Launch.Field(((IList)Launch.Field(select, "hammerVis"))[1], "Brightness"));
        Assert.Equal(false, launch.Get("Ads.AdVendor", "UseAutoAds"));
        // Signed out: leaving asks to sign in.
        Assert.True(launch.Active("GameServicePopup"));

        // The restarted launch reads the saved state, so the equipped index and the ads flag show
        // that the purchase carried over.
        var later = launch.Restart();
        later.Run("wait 6\n");
        Assert.Equal(1, later.Get("HammerList", "Index"));
        Assert.Equal(false, later.Get("Ads.AdVendor", "UseAutoAds"));
    }

    [Fact]
    public void APurchaseTheBillingServiceReportsAtStartUpIsRestored()
    {
        var launch = Later("hammer_3");
        string output = launch.Run("wait 6\n");
        Assert.Contains("Analytics: Purchasing:Restored hammer:hammer_3", output);
        Assert.True(Owns(launch, 3));
        // Looks up public static methods on the Purchasing type; they are invoked with a null
        // target.
        MethodInfo Call(string name) => launch.Type("Purchasing").GetMethod(name);
        Assert.Equal(new[] { "hammer_3" }, ((IEnumerable)Call("DurablePurchases").Invoke(null, null)).Cast<string>());
        Assert.Equal("USD", Call("GetCurrencyCode").Invoke(null, null));
    }

    [Fact]
    public void ALoanedHammerPlaysThreeRoundsWithItsOfferLastChanceOnTheLast()
    {
        var launch = Later(gamesPlayed: 7);
        // One round is lost, the preview slide for hammer 1 is tapped and a second round lost,
        // then Away, Reset and a loss repeat three times, for five rounds in all.
        string output = launch.Run("wait 6\ntap MainMenu Play\nwait 1\n" + Lose + "tap HammerPreviewSlide Preview 1\nwait 1\n" + Lose
            + string.Concat(Enumerable.Repeat(Away + "tap EndScreen Reset\nwait 1\n" + Lose, 3))).Replace("\r", "");
        Assert.Contains("Showing overlay: HammerPreviewOverlay", output);
        int loaned = (int)launch.Get("HammerList", "PreviewHammer");
        // Each logged Hammers:Game value is the hammer used in that round: 0 in the first, the
        // loaned hammer in the next three, and 0 again in the fifth, after the loan is used up.
        Assert.Equal(new[] { 0, loaned, loaned, loaned, 0 }, Regex.Matches(output, @"Hammers:Game \d+ = (\d+)").Select(m => int.Parse(m.Groups[1].Value)));
        // Split by the marker gives one part more than the number of occurrences: two BUY NOW
        // offers plus the one LAST CHANCE offer make the three overlays counted below.
        Assert.Equal(2, output.Split("[OfferText] BUY NOW TO RECIEVE").Length - 1);
        Assert.Contains("[OfferText] LAST CHANCE TO RECIEVE\n[OfferBonus] 250", output);
        Assert.Equal(3, output.Split("Showing overlay: OfferOverlay").Length - 1);
    }

    [Fact]
    public void APaidOfferRevealsTheHammerWithItsBonusAndEndsTheLoan()
    {
        var launch = Later(gamesPlayed: 7);
        launch.Set("Unibill.Unibiller", "PaidForTests", true);
        string output = launch.Run("wait 6\ntap MainMenu Play\nwait 1\n" + Lose + "tap HammerPreviewSlide Preview 1\nwait 1\n" + Lose
            + "tap OfferSlide Buy\nwait 1\ntap Present OnMouseDown\nwait 4\ntap PrizeScreen Continue\nwait 2\n");
        // Read after the run, because the loaned index is only known once the preview has been
        // picked.
        int loaned = (int)launch.Get("HammerList", "PreviewHammer");
        Assert.Contains("[PrizeCoins] +250", output);
        Assert.True(Owns(launch, loaned));
        Assert.Equal(250, launch.Get("ScoreKeeper", "Coins"));
        Assert.Equal(false, launch.User("showAds"));
        Assert.Equal(false, launch.Get("Ads.AdVendor", "UseAutoAds"));
        // Back at the game over screen the bought hammer is no longer offered.
        Assert.DoesNotContain("OfferOverlay", output.Substring(output.IndexOf("> tap PrizeScreen Continue")));
        Assert.Equal(loaned, launch.Get("HammerList", "Index"));
    }

    /// <summary>
    /// Runs the commands in the store on a fresh signed-out launch and returns the selector's
    /// focused position, counted in hammers from 0 for the first to 11 for the last.
    /// </summary>
    static float Focused(string commands)
    {
        var launch = Later();
        launch.Run(Store + commands);
        return (float)Launch.Field(launch.Get("HammerSelect", "Instance"), "focused");
    }

    [Fact]
    public void SwipesPastEitherEndHoldBackAndSettleOnTheFirstOrLastHammer()
    {
        // Nine presses 200 px apart with 0.03 s between them drag from x 200 to x 1800, a 1600 px
        // drag to the right.
        string right = "press 200 500\n" + string.Concat(Enumerable.Range(1, 8).Select(i => "wait 0.03\npress " + (200 + 200 * i) + " 500\n"));
        // The mirror image: from x 1800 down to x 200, a drag to the left.
        string left = "press 1800 500\n" + string.Concat(Enumerable.Range(1, 8).Select(i => "wait 0.03\npress " + (1800 - 200 * i) + " 500\n"));
        // A drag worth almost two hammers past the first moves about one.
        Assert.InRange(Focused(right), -1.5f, -0.5f);
        Assert.Equal(0f, Focused(right + "release\nwait 2\n"));
        // Six leftward drags, each released and settled, go past the last hammer and must stop at
        // index 11.
        Assert.Equal(11f, Focused(string.Concat(Enumerable.Repeat(left + "release\nwait 2\n", 6))));
    }

    [Fact]
    public void AnUnownedHammerIsNeitherPreviewedNorEquipped()
    {
        var launch = Later();
        // After Next the store shows hammer 2/12, which this launch does not own; it is then held
        // for 0.5 s before the store is left.
        string output = launch.Run(Store + Next + "press 960 500\nwait 0.5\nrelease\ntap HammerStore Exit\nwait 2\n");
        Assert.False(launch.Active("ball_medium(Clone)"));
        Assert.Contains("Entering state: Home", output);
        // The equipped hammer stays hammer_0 and the list index stays 0.
        Assert.Equal("hammer_0", Launch.Field(launch.Get("HammerLogic", "hammer"), "productId"));
        Assert.Equal(0, launch.Get("HammerList", "Index"));
    }
}
