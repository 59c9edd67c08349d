/*
 * Runs the options, achievements, leaderboards, sign-in and cloud save through the command script.
 * It checks what a launch prints, what it writes to the shared data folder (PlayerPrefs,
 * user.json, the social log and the cloud copy) and what a restart reads back. Sign-in is declined
 * by adding a PlayerPrefs line before the restart. The cloud copy is written by hand before the
 * launch that reads it. Only the merge test builds users in memory. The last test inspects scene
 * components through reflection and dynamic access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Server.Local;
using Xunit;

/// <summary>
/// Jobs 15-18, 25 and 26: options, achievements, leaderboards, sign-in and cloud save, what a restart
/// keeps and the small components, through the example's commands.
/// </summary>
public class ServicesTests
{
    const string Play = "wait 6\ntap MainMenu Play\nwait 1\n";
    const string Tutorial = "wait 6\ntap MainMenu Play\nwait 2.5\npress 960 400\nwait 1.6\nrelease\nwait 3\n";
    const string Swings = "press 960 400\nwait 0.4\nrelease\nwait 1.2\npress 960 400\nwait 0.4\nrelease\nwait 1.2\npress 960 400\nwait 0.4\nrelease\nwait 1.2\n";

    static dynamic Find(Launch launch, string name)
    {
        // FindActive returns null when no active object has that name, and the dynamic calls made
        // on that result then fail.
        return launch.Type("UnityEngine.EngineHost").GetMethod("FindActive").Invoke(null, new object[] { name });
    }

    static dynamic Component(Launch launch, string obj, string type)
    {
        return Find(launch, obj).GetComponent(launch.Type(type));
    }

    static string Social(Launch launch)
    {
        string path = Path.Combine(launch.DataPath, "social.txt");
        // A launch that reported nothing has no social file, and that counts as an empty log.
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    static IEnumerable<dynamic> SoundSources(Launch launch)
    {
        // The audio manager's private source list is read through its private instance field.
        return ((System.Collections.IEnumerable)Launch.Field(launch.Get("AudioManager", "_instance"), "_sources")).Cast<dynamic>();
    }

    [Fact]
    public void OptionsTogglesAreKeptTakeEffectAndTheBackKeyAndBackReturnHome()
    {
        const string Options = "wait 6\ntap MainMenu Options\nwait 1\n";
        var launch = new Launch();
        string output = launch.Run(Options + "tap Options ToggleMusic\ntap Options ToggleSoundEffects\ntap Options ToggleReminders\n"
            + "tap Options ToggleFlourishes\nkey Escape\nwait 1\n");
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("> key Escape")));
        // Music toggled off stops the background source, while the first launch still left a clip
        // on at least one sound source.
        Assert.False(Component(launch, "BackgroundAudio", "UnityEngine.AudioSource").isPlaying);
        Assert.Contains(SoundSources(launch), s => s.clip != null);

        launch = launch.Restart();
        output = launch.Run(Options + "tap Options ToggleMusic\ntap Options Back\nwait 1\n").Replace("\r", "");
        // The four values shown come from the settings saved by the first launch, read before this
        // launch's Music tap.
        Assert.Contains("[Music] OFF\n[SoundEffects] OFF\n[Reminders] ON\n[Flourishes] OFF\n", output);
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("> tap Options Back")));
        dynamic music = Component(launch, "BackgroundAudio", "UnityEngine.AudioSource");
        Assert.True(music.isPlaying);
        // Music toggled back on plays at half volume.
        Assert.Equal(0.5f, (float)music.volume);
        // Sound effects off: no sound was put on any source, beeps and whooshes included.
        Assert.DoesNotContain(SoundSources(launch), s => s.clip != null);
    }

    [Fact]
    public void AchievementsAreReportedWhenSignedInAndThoseLoadedAtSignInAreNotReportedAgain()
    {
        var launch = new Launch();
        launch.Run(Tutorial);
        // The tutorial's scoring ball unlocks this achievement, and it is logged with progress
        // 100.
        Assert.Contains("ACHIEVEMENT_ID_HAVING_A_BALL\t100", Social(launch));

        // Sign-in declined, the next launch skips it: Show signs in first, which loads the unlocked ones.
        string output = launch.Declined().Run("wait 6\ntap MainMenu ViewAchievemnts\nwait 1\ntap MainMenu Play\nwait 1\n" + Swings).Replace("\r", "");
        Assert.Contains("Social: signed in", output);
        Assert.Contains("Achievements:\n  ACHIEVEMENT_ID_HAVING_A_BALL 100%", output);
        Assert.Contains("[Score] 1", output);
        // The achievement was loaded as unlocked at sign-in, so scoring again does not report it a
        // second time.
        Assert.DoesNotContain("HavingABall", output);
    }

    static bool Stable(Launch launch)
    {
        // Either achievement counts as a stability unlock.
        return Social(launch).Contains("BIRD_WATCHING") || Social(launch).Contains("THATS_NUTS");
    }

    [Fact]
    public void AStabilityAchievementNeedsAScoreOver25WithoutACameraShake()
    {
        var launch = Launch.Trained();
        launch.Run(Play);
        // Setting the score runs the check: 25 does not unlock it, 26 does.
        launch.Set("ScoreKeeper", "Score", 25);
        Assert.False(Stable(launch));
        launch.Set("ScoreKeeper", "Score", 26);
        Assert.True(Stable(launch));

        // A ball at the castle shakes the camera.
        launch = Launch.Trained();
        // The 5.5 s wait lets a ball reach the castle, and the shake it causes blocks the unlock
        // even at 26.
        launch.Run(Play + "wait 5.5\n");
        launch.Set("ScoreKeeper", "Score", 26);
        Assert.False(Stable(launch));
    }

    [Fact]
    public void LeaderboardsSignInFirstReportTheHighscoreAndUnlockLeadingTheWay()
    {
        var launch = new Launch();
        launch.Run("wait 6\n");
        // Signed out now: the new highscore stays unreported until Show signs in.
        string output = launch.Declined().Run(Tutorial + "wait 12\npress 960 400\nrelease\nwait 2\ntap EndScreen ViewLeaderboards\nwait 1\n").Replace("\r", "");
        int show = output.IndexOf("> tap EndScreen ViewLeaderboards");
        Assert.Contains("[NewHighscore] 1", output);
        // Before Show, nothing is reported, and right after the sign-in the pending highscore is
        // sent.
        Assert.DoesNotContain("Updated highscore", output.Substring(0, show));
        Assert.Contains("Social: signed in\nUpdated highscore True", output.Substring(show));
        Assert.Contains("Unlocking Achievement: ID6, LeadingTheWay", output);
        Assert.Contains("Leaderboards:\n  LEADERBOARD_ID_PLACEHOLDER 1\n", output);
    }

    [Fact]
    public void GameServicePopupLinkSignsInMergesTheCloudCopySavesAndCloses()
    {
        var launch = new Launch();
        launch.Run("wait 6\n");
        // Another device's save in the cloud.
        File.WriteAllText(Path.Combine(launch.DataPath, "cloud", "user"), "{\"highScore\":{\"value\":40},\"currency\":{\"value\":300},"
            + "\"hammersOwned\":[{\"value\":0},{\"value\":5}],\"showAds\":true,\"equippedHammer\":{\"value\":5},\"freeGiftIndex\":{\"value\":2},"
            + "\"questIndex\":{\"value\":1},\"gamesPlayed\":{\"value\":7},\"savedTimes\":{},\"questIndices\":{\"ScoreQuest\":1}}");
        launch = launch.Declined();
        // Purchases succeed without payment, so the Buy tap completes.
        launch.Set("Unibill.Unibiller", "PaidForTests", true);
        // A hammer bought while signed out: leaving the store offers the sign-in.
        string output = launch.Run("wait 6\ntap MainMenu HammerStore\nwait 3\npress 1500 500\nwait 0.05\npress 1300 500\nwait 0.05\npress 1150 500\n"
            + "release\nwait 2\ntap HammerSelect Buy\nwait 3\ntap HammerStore Exit\nwait 2\ntap GameServicePopup Link\nwait 2\n").Replace("\r", "");
        // The order matters: sign-in, then the highscore, then the merge, then the commit to the
        // cloud, then Home.
        Assert.Contains("Social: signed in\nUpdated highscore True\nServerAssistant - Restore() : Merging the cloud save.\n"
            + "Play Games: saved game user committed\nEntering state: Home", output);
        Assert.False(launch.Active("GameServicePopup"));
        string cloud = File.ReadAllText(Path.Combine(launch.DataPath, "cloud", "user"));
        // After the commit, the cloud copy and the local file are identical.
        Assert.Equal(File.ReadAllText(Path.Combine(launch.DataPath, "user.json")), cloud);
        // The owned hammers unite the cloud's 0 and 5 with the 1 bought here. The purchase turns
        // showAds off in the merged save.
        Assert.Contains("\"highScore\":{\"value\":40},\"currency\":{\"value\":300},\"hammersOwned\":[{\"value\":0},{\"value\":1},{\"value\":5}],\"showAds\":false", cloud);
        // The cloud's gift index of 2 is higher, so it wins.
        Assert.Contains("\"freeGiftIndex\":{\"value\":2}", cloud);
    }

    [Fact]
    public void ANewDeviceTakesTheCloudCopyAtFirstSignIn()
    {
        var launch = new Launch();
        // The folder must exist before the cloud file can be written, because nothing has run in
        // this launch yet.
        Directory.CreateDirectory(Path.Combine(launch.DataPath, "cloud"));
        File.WriteAllText(Path.Combine(launch.DataPath, "cloud", "user"), "{\"highScore\":{\"value\":40},\"currency\":{\"value\":300},"
            + "\"hammersOwned\":[{\"value\":0},{\"value\":5}],\"showAds\":false,\"freeGiftIndex\":{\"value\":0}}");
        string output = launch.Run("wait 6\n");
        Assert.Contains("Merging the cloud save.", output);
        Assert.Contains("[Coins] 300", output);
        // A hammer bought on the other device: no auto ads here either.
        Assert.Equal(false, launch.Get("Ads.AdVendor", "UseAutoAds"));
        Assert.Contains("\"highScore\":{\"value\":40}", File.ReadAllText(Path.Combine(launch.DataPath, "cloud", "user")));
    }

    [Fact]
    public void MergeKeepsLargerValuesUnitesHammersTurnsAdsOffAndTakesTheGiftSetOfTheHigherGiftIndex()
    {
        // Gift index, quest index and quest set all get the same value, so the asserts can tell
        // which side's set was kept.
        User Make(int score, int coins, int games, bool ads, int gift, DateTime next, params int[] hammers)
        {
            return new User
            {
                highScore = score, currency = coins, gamesPlayed = games, showAds = ads, freeGiftIndex = gift, questIndex = gift,
                hammersOwned = hammers.Select(h => (ObscuredInt)h).ToList(),
                savedTimes = new Dictionary<string, DateTime> { { "NextGift", next } },
                questIndices = new Dictionary<string, int> { { "ScoreQuest", gift } },
            };
        }
        DateTime early = new DateTime(2030, 1, 1), late = new DateTime(2031, 1, 1);

        // Score max(10,5)=10, coins max(50,80)=80, games max(3,7)=7. Hammers {0,2}∪{0,3} =
        // {0,2,3}. Ads are off because one side has them off. Gift 2 beats 1, so that side's
        // indices and its late NextGift are taken.
        User merged = Make(10, 50, 3, true, 1, early, 0, 2).Merge(Make(5, 80, 7, false, 2, late, 0, 3));
        Assert.Equal(new[] { 10, 80, 7 }, new int[] { merged.highScore, merged.currency, merged.gamesPlayed });
        Assert.Equal(new[] { 0, 2, 3 }, merged.hammersOwned.Select(h => (int)h));
        Assert.False(merged.showAds);
        Assert.Equal(new[] { 2, 2, 2 }, new int[] { merged.freeGiftIndex, merged.questIndex, merged.questIndices["ScoreQuest"] });
        Assert.Equal(late, merged.savedTimes["NextGift"]);

        // A copy with a lower gift index leaves this one's gift and quest set; ads stay on when both have them.
        merged = Make(10, 50, 3, true, 2, late).Merge(Make(5, 80, 7, true, 1, early));
        Assert.Equal(new[] { 2, 2, 2 }, new int[] { merged.freeGiftIndex, merged.questIndex, merged.questIndices["ScoreQuest"] });
        Assert.Equal(late, merged.savedTimes["NextGift"]);
        Assert.True(merged.showAds);
    }

    [Fact]
    public void TheUserTimersAndCountersSurviveRestarts()
    {
        var launch = Launch.Trained();
        launch.Run(Play + "wait 20\n");
        // A lost round with no new highscore: only the games played changed in the user.
        launch = launch.Restart();
        string output = launch.Run(Play + "wait 20\ntap FreeGiftSlide Collect\nwait 2\n");
        // The two rounds count 1 and 2 games, and the second game over offers the quest slide.
        Assert.Equal(2, launch.Get("Progression", "GamesPlayed"));
        Assert.Contains("Showing overlay: Quest", output);

        launch = launch.Restart();
        output = launch.Run("wait 6\n");
        Assert.Equal(2, launch.Get("Progression", "GamesPlayed"));
        Assert.Equal(2, launch.Type("AnalyticCache.SavedInts").GetMethod("Get").Invoke(null, new object[] { "GamesPlayed" }));
        // The collected tier-0 gift paid 25 coins, and the restart still shows them.
        Assert.Contains("[Coins] 25", output);
        Assert.Equal(1, (int)(dynamic)launch.User("freeGiftIndex"));
        TimeSpan wait = ((Dictionary<string, DateTime>)launch.User("savedTimes"))["NextGift"] - DateTime.UtcNow;
        // The tier-0 wait is 5 minutes, so the saved NextGift is 4 to 5 minutes ahead.
        Assert.InRange(wait.TotalMinutes, 4, 5);
    }

    [Fact]
    public void SmallComponentsDoTheirPartWhereTheScenesPlaceThem()
    {
        var launch = new Launch();
        launch.Run("wait 6\n");
        Assert.True(launch.Active("PlayGamesIcon"));
        Assert.False(launch.Active("GameCenterIcon"));

        launch = Launch.Trained();
        launch.Run(Play + "wait 3\n");
        dynamic dust = Component(launch, "LandDust", "UnityEngine.ParticleSystem");
        Assert.True(dust.isPlaying && dust.enableEmission);

        launch = new Launch();
        launch.Run("wait 6\ntap MainMenu HammerStore\nwait 3\n");
        // Unowned hammers are darkened, an effect hammer's particles too; the buy button sits under the
        // focused hammer, left of the screen's middle.
        Assert.Equal(0.35f, (float)Component(launch, "Hammer1(Clone)", "HammerDarken").Brightness);
        // The ember particles are darkened by the same 0.35 factor, compared to three decimals.
        Assert.Equal(0.35f, (float)Component(launch, "Embers", "UnityEngine.ParticleSystem").startColor.r, 3);
        dynamic buy = Component(launch, "BuyButton", "UnityEngine.RectTransform").anchoredPosition;
        Assert.InRange((float)buy.x, 1, 959);
    }
}
