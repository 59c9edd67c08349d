/*
 * Plays whole sessions through the command script and checks what follows a round: the game-over
 * slides, the prizes they pay out, the free-gift timer and its reminders, and quest progress and
 * cooldowns. Scenario tests start a launch, then change the saved user file and restart so the
 * next launch reads the change, and match the printed log and the live user. Two tests at the end
 * call the game's static classes directly on a fresh user to check the gift wait table and which
 * events each quest kind counts.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LANTAVAN.Server;
using Newtonsoft.Json.Linq;
using Xunit;

public class AfterRoundTests
{
    // The first round (tutorial, a new best, a tap on the Highscore screen), a round with no swing,
    // a round of full-power swings, and a prize taken: tapped open and left.
    const string FirstGame = "wait 6\ntap MainMenu Play\nwait 2.5\npress 900 500\nwait 1.6\nrelease\nwait 15\npress 900 500\nrelease\nwait 2\n";
    /// <summary>
    /// Reset from the game-over screen starts the next round straight away, and the long wait with
    /// no swing lets the round be lost.
    /// </summary>
    const string NextGame = "tap EndScreen Reset\nwait 16\n";
    /// <summary>
    /// Each of the ten swings holds for 1.3 s, long enough to count as full power, before the
    /// remaining lives run out and a tap leaves the Highscore screen.
    /// </summary>
    static readonly string SwingingGame = "tap EndScreen Reset\nwait 1.5\n" + string.Concat(Enumerable.Repeat("press 900 500\nwait 1.3\nrelease\nwait 0.7\n", 10)) + "wait 40\npress 900 500\nrelease\nwait 2\n";
    const string OpenAndLeave = "wait 1\ntap Present OnMouseDown\nwait 2.5\ntap PrizeScreen Continue\nwait 1.5\n";

    /// <summary>A later launch after changing the user that the earlier launch saved on the device.</summary>
    static Launch Edit(Launch earlier, Action<JObject> change)
    {
        // The user is saved as JSON where most values are wrapped as {"value": n}, which is why
        // the callers index through ["value"].
        string path = Path.Combine(earlier.DataPath, "user.json");
        JObject user = JObject.Parse(File.ReadAllText(path));
        change(user);
        File.WriteAllText(path, user.ToString());
        // The change only takes effect because the restart gives a fresh launch on the same data
        // folder, and that launch reads the file again.
        return earlier.Restart();
    }

    static Launch GiftReady(Launch earlier, int tier)
    {
        return Edit(earlier, u =>
        {
            // Setting the next-gift time one minute in the past makes the gift ready as soon as
            // the new launch starts.
            u["savedTimes"]["NextGift"] = DateTime.UtcNow.AddMinutes(-1);
            u["freeGiftIndex"]["value"] = tier;
        });
    }

    /// <summary>The slides shown at each opening of the game-over screen.</summary>
    static string[] Overlays(string output)
    {
        // Splitting at each GameOver entry and skipping the text before the first gives one entry
        // per opening. Each entry keeps only the text up to the next state change and joins the
        // overlay names with spaces, so "Showing overlay: FreeGift" and "Showing overlay: Quest"
        // become "FreeGift Quest", and an opening with no slides becomes "".
        return output.Split("Entering state: GameOver").Skip(1)
            .Select(part => string.Join(" ", Regex.Matches(part.Split("Entering state:")[0], "Showing overlay: (\\w+)").Select(m => m.Groups[1].Value)))
            .ToArray();
    }

    static dynamic User(Launch launch)
    {
        // Read through the launch's own load context, so the user comes from that launch's statics
        // and not from the test assembly's copy.
        return launch.Get("LANTAVAN.Server.UserAssistant", "LocalUser");
    }

    [Fact]
    public void GameOverSlidesFollowTheTableAndTheirPrizesAreCreditedOnce()
    {
        var launch = new Launch();
        // The log holds five game-over openings: the tutorial round, the return from the gift, two
        // reset rounds, and the return from the watched video.
        string output = launch.Run(FirstGame + "tap FreeGiftSlide Collect\n" + OpenAndLeave + NextGame + NextGame + "tap EarnCoinsSlide Watch\n" + OpenAndLeave);

        // Back from the prize screen no slide shows again.
        Assert.Equal(new[] { "FreeGift", "", "FreeGift PrizeWon Quest", "EarnCoins FreeGift", "" }, Overlays(output));
        Assert.Contains("Won 25 coins: Gift", output);
        Assert.Contains("[PrizeCoins] +25", output);
        // A tier-0 gift waits 5 minutes, so right after collecting it the timer reads 4 minutes
        // and some fifty seconds.
        Assert.Matches("\\[GiftTimeLeft\\] 00:04:5\\d", output);
        // The prize costs 250 coins in all: 25 from the gift plus the 225 still to go.
        Assert.Contains("[CoinsToGo] 225  COINS  TO  GO", output);
        Assert.Contains("[QuestLine1] 0/15  -  CLEAR  2  OR  MORE", output);
        Assert.Contains("Won 20 coins: Earn", output);
        // 25 from the gift plus 20 from the video gives 45 coins.
        Assert.Equal(45, (int)User(launch).currency);
        Assert.Equal(1, (int)User(launch).freeGiftIndex);
    }

    [Fact]
    public void PrizeWonSpendsThePrizeCostOnAnUnownedHammer()
    {
        var first = new Launch();
        first.Run("wait 6\n");
        // With 300 coins the player can afford the prize, and one game already played makes the
        // coming game over offer PrizeWon.
        var launch = Edit(first, u => { u["currency"]["value"] = 300; u["gamesPlayed"]["value"] = 1; });
        string output = launch.Run(FirstGame + "tap PrizeWonSlide Collect\nwait 1\ntap Present OnMouseDown\nwait 2.5\n");

        Assert.Contains("am I eligible: True", output);
        // The id of the won hammer is taken from the log. It must be non-zero and show up in the
        // user's owned hammers.
        int won = int.Parse(Regex.Match(output, "Won hammer (\\d+)").Groups[1].Value);
        Assert.NotEqual(0, won);
        Assert.Contains(won, ((IEnumerable)User(launch).hammersOwned).Cast<object>().Select(h => (int)(dynamic)h));
        // 300 coins minus the 250 the prize costs leaves 50.
        Assert.Equal(50, (int)User(launch).currency);
        Assert.True(launch.Active("HammerReveal"));
    }

    [Fact]
    public void GiftAtLaunchGoesHomeAsksForRemindersAndThenNotifies()
    {
        var first = new Launch();
        first.Run("wait 6\n");
        var launch = GiftReady(first, 1);
        // The back key while the popup closes collects nothing more.
        string output = launch.Run("wait 6\ntap FreeGiftPopup Collect\nkey Escape\n" + OpenAndLeave + "tap RemindersPopup Yes\nwait 1\n");

        // At tier 1 the wait is 15 minutes. The reminder timer reads just under that, and the
        // notification is set just under 900 s away.
        Assert.Contains("Set new for00:15:00", output);
        Assert.Contains("[PrizeCoins] +25", output);
        // The gift came at launch, so Continue on the prize screen goes Home, not back to game
        // over.
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("tap PrizeScreen Continue")));
        Assert.Matches("\\[ReminderTimeLeft\\] 00:14:5\\d", output);
        Assert.Matches("Notification set in 89\\d s: Free Gift Ready!", output);
        // Collecting moves the gift tier from 1 to 2.
        Assert.Equal(2, (int)User(launch).freeGiftIndex);

        // Reminders on: the next gift schedules its notification itself, and no popup asks.
        var later = GiftReady(launch, 2);
        // At tier 2 the wait is 60 minutes, so the notification is set just under 3600 s away.
        output = later.Run("wait 6\ntap FreeGiftPopup Collect\n" + OpenAndLeave);
        Assert.Matches("Notification set in 359\\d s: Free Gift Ready!", output);
        Assert.DoesNotContain("[ReminderTimeLeft]", output);
    }

    [Fact]
    public void RemindersNoTurnsThemOffAndCancelsNotifications()
    {
        var first = new Launch();
        first.Run("wait 6\n");
        var launch = GiftReady(first, 1);
        string output = launch.Run("wait 6\ntap FreeGiftPopup Collect\n" + OpenAndLeave + "tap RemindersPopup No\nwait 1\n");

        // The cancel is searched for only in the log after the No tap, so an earlier cancel cannot
        // satisfy the check.
        Assert.Contains("Notifications cancelled", output.Substring(output.IndexOf("tap RemindersPopup No")));
        Assert.DoesNotContain("Notification set", output);
        Assert.False((bool)launch.Get("Settings", "Reminders"));
        Assert.False(launch.Active("RemindersPopup"));
    }

    [Fact]
    public void CompletedQuestIsCollectedThenTheNextWaitsItsCooldown()
    {
        var first = new Launch();
        first.Run("wait 6\n");
        // Nine games already played puts the coming game over on the table row that includes the
        // quest slide.
        var launch = Edit(first, u => u["gamesPlayed"]["value"] = 9);
        // Quest progress lives only in memory: the charge quest is made the current one with nine of its
        // ten hits done, so one full-power hit in play completes it.
        launch.Set("QuestAssistant", "index", 0);
        object chargeSet = ((IList)launch.Get("QuestAssistant", "_questSets"))[0];
        // Quest progress is set on the first quest of the first set through its private _set
        // field, because nothing public exposes it.
        object quest = ((IList)chargeSet.GetType().GetField("_set", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chargeSet))[0];
        quest.GetType().GetProperty("Completed").SetValue(quest, 9);

        // The first round takes the quest's starting count of 9, and the ten full-power swings of
        // the second round push it to 10.
        string output = launch.Run(FirstGame + SwingingGame + "tap QuestSlide Collect\n" + OpenAndLeave);

        Assert.Contains("[QuestLine1] 9/10  -  HIT  BALL  WITH  FULLY", output);
        Assert.Contains("[QuestObjective] 9/10", output);
        Assert.Contains("[QuestLine1] 10/10  -  HIT  BALL  WITH  FULLY", output);
        Assert.Contains("Won 50 coins: Quest", output);
        // The quest slide of a later game over shows the cooldown.
        string later = Edit(launch, u => u["gamesPlayed"]["value"] = 9).Run("wait 6\ntap MainMenu Play\nwait 16\n");
        // A collected quest waits about 30 minutes before the next one, so the timer reads 29
        // minutes and some fifty seconds.
        Assert.Matches("\\[QuestTimeLeft\\] 00:29:5\\d", later);
        // Collecting advanced the charge quest's index in the saved user from 0 to 1.
        Assert.Equal(1, User(launch).questIndices["ChargeQuest"]);
    }

    [Fact]
    public void RatedGameAndInapplicableSlidesAreLeftOutOfThePickAfterTheTable()
    {
        var first = new Launch();
        first.Run("wait 6\n");
        // Four games already played selects the table row that shows RateApp and FreeGift.
        var launch = Edit(first, u => u["gamesPlayed"]["value"] = 4);
        string output = launch.Run(FirstGame + "tap RateUsSlide Rate\nwait 1\n");
        Assert.Equal("RateApp FreeGift", Overlays(output)[0]);
        // Tapping Rate opens the store page. The rating is then what later keeps RateApp out of
        // the pick.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", output);

        // Past the table, with ads off and every hammer owned: two of the gift, the video and the quest.
        var later = Edit(launch, u =>
        {
            u["gamesPlayed"]["value"] = 14;
            u["showAds"] = false;
            u["hammersOwned"] = new JArray(Enumerable.Range(0, 12).Select(i => new JObject { ["value"] = i }));
        });
        // Only the first game-over opening is read. Its slides must come from the three that still
        // apply and name exactly two distinct kinds.
        string[] picked = Overlays(later.Run("wait 6\ntap MainMenu Play\nwait 16\n"))[0].Split(' ');
        Assert.Equal(2, picked.Distinct().Count());
        Assert.All(picked, p => Assert.Contains(p, new[] { "FreeGift", "EarnCoins", "Quest" }));
    }

    [Fact]
    public void GiftWaitGrowsWithTheGiftTierUpToTheLast()
    {
        UserAssistant.LocalUser = UserAssistant.NewUser();
        // Select is lazy: Assert.Equal enumerates it, so each tier is set and its timeout read in
        // turn.
        var minutes = new[] { 0, 1, 2, 3, 4, 9 }.Select(tier =>
        {
            UserAssistant.LocalUser.freeGiftIndex = tier;
            return Rewards.FreeGiftTimeOut.TotalMinutes;
        });
        // Tiers 0 to 4 wait 5, 15, 60, 180 and 480 minutes. Tier 9 stays at 480, the last entry.
        Assert.Equal(new double[] { 5, 15, 60, 180, 480, 480 }, minutes);
    }

    [Fact]
    public void EachQuestKindAdvancesOnlyOnItsOwnEventsOnceShown()
    {
        UserAssistant.LocalUser = UserAssistant.NewUser();
        // The current quest kind is a private static, set by reflection so that each kind can be
        // made current in turn.
        FieldInfo index = typeof(QuestAssistant).GetField("index", BindingFlags.NonPublic | BindingFlags.Static);
        Action events = () =>
        {
            QuestAssistant.ReportFullCharge();
            QuestAssistant.ReportNoHitFullCharge();
            QuestAssistant.ReportScore(21);
            QuestAssistant.ReportScore(20);
            QuestAssistant.ClearedBall(BallType.Light);
            QuestAssistant.ClearedBall(BallType.Heavy);
            QuestAssistant.HitMultiple(2);
            QuestAssistant.HitMultiple(1);
            QuestAssistant.ReportCartDestroyed();
            QuestAssistant.ReportCartCastleHit();
            QuestAssistant.ReportBallCastleHit();
        };
        // Charge, score over 20, clear any, clear light, two in a swing, cart.
        int[] expected = { 1, 1, 2, 1, 1, 1 };
        for (int kind = 0; kind < expected.Length; kind++)
        {
            index.SetValue(null, kind);
            QuestAssistant.Quest quest = QuestAssistant.CurrentQuest;
            // Clearing first keeps one kind's count from carrying into the next check.
            quest.Clear();
            // A quest that is not yet acquired ignores all events, so its count stays at 0.
            quest.Aquired = false;
            events();
            Assert.Equal(0, quest.Completed);
            quest.Aquired = true;
            events();
            Assert.Equal(expected[kind], quest.Completed);
        }
    }
}
