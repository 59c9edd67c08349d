/*
 * Plays rounds through the command script on fresh or restarted launches. Each test matches the
 * printed log and the live static or scene state after the commands finish. The tests cover
 * scoring and records, lives lost at the castle, carts, the end of a round on the Highscore
 * screen, the first-round tutorial, pausing, the buttons on the game-over screen, and reloading
 * into the next map. Most launches are trained, so the tutorial does not get in the way. Launches
 * made with Restart share the data folder, so saved progress carries over.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs 3-6 and 24: a round played through the example's commands, from Home to game over and on.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// The 6 s wait lets the splash reach Home before Play is tapped.
    /// </summary>
    const string Play = "wait 6\ntap MainMenu Play\nwait 1\n";
    // The tutorial's ball: the hand shows 1.8 s after InGame, hold ~1.3 s, let go.
    const string Tutorial = "wait 6\ntap MainMenu Play\nwait 2.5\npress 960 400\nwait 1.6\nrelease\nwait 3\n";

    static string Swings(int n)
    {
        // Each swing is a 0.4 s hold and then 1.2 s of waiting, so n swings take 1.6·n seconds.
        return string.Concat(Enumerable.Repeat("press 960 400\nwait 0.4\nrelease\nwait 1.2\n", n));
    }

    static string After(string output, string command)
    {
        // The runner echoes each command as "> command", so the log is cut from that echo on. If
        // the echo is missing, IndexOf gives -1 and Substring throws.
        return output.Substring(output.IndexOf("> " + command));
    }

    [Fact]
    public void ABallKnockedPastTheFarEndScoresWithTopAndNewRecord()
    {
        var launch = Launch.Trained();
        string output = launch.Run(Play + Swings(3));
        // Carriage returns are stripped so the two-line match holds on any newline style.
        Assert.Contains("[Score] 1\n[Top] TOP 1", output.Replace("\r", ""));
        Assert.True(launch.Active("NewRecord"));
    }

    [Fact]
    public void ABallAtTheCastleCostsALifeItsFlagAndDamagesTheCastle()
    {
        var launch = Launch.Trained();
        // With no swing for 5.5 s, the first ball reaches the castle.
        string output = launch.Run(Play + "wait 5.5\n");
        Assert.Contains("state: 2", output);
        // The round starts with three lives, and the ball at the castle takes one.
        Assert.Equal(2, launch.Get("ScoreKeeper", "Lives"));
        // Flag 2 flies off with its particles; the castle shows its first damage.
        Assert.True(launch.Active("FlagParticles") && launch.Active("CastleDamage2") && launch.Active("CastleIntact"));
        Assert.False(launch.Active("CastleDamage1"));
    }

    [Fact]
    public void TwoHitsDestroyACartAndItsCoinsFlyToTheCounter()
    {
        var launch = Launch.Trained();
        string output = launch.Run(Play + Swings(22));
        Assert.Contains("Vel: ", output);
        // The coin count of 10 must come after the first cart hit is logged, so the coins arrive
        // after the hit.
        Assert.True(output.IndexOf("[Coins] 10") > output.IndexOf("Vel: "));
        Assert.Equal(10, launch.Get("ScoreKeeper", "Coins"));
        Assert.Equal(10, launch.Get("ScoreKeeper", "CartCoinsCollected"));
    }

    [Fact]
    public void AFullPowerSwingSmashesACartAndAnUnhitCartCostsALife()
    {
        // After 17 swings, a 2 s hold is a full-power swing, and it smashes the next cart in one
        // hit.
        string smash = Launch.Trained().Run(Play + Swings(17) + "wait 0.3\npress 960 400\nwait 2\nrelease\nwait 3\n");
        Assert.Contains("ClassAct", smash);
        Assert.Contains("[Coins] 10", smash);

        var launch = Launch.Trained();
        // The same point with no swing lets the cart through, so it is gone and no coins are
        // added.
        string missed = launch.Run(Play + Swings(17) + "wait 3\n");
        Assert.Contains("GoodbyeMyLove", missed);
        Assert.False(launch.Active("cart(Clone)"));
        Assert.DoesNotContain("[Coins] 10", missed);
    }

    [Fact]
    public void TheLastLifeEndsOnTheHighscoreScreenThenATapGoesToGameOver()
    {
        var launch = Launch.Trained();
        // Three swings score. The 20 s wait loses the remaining lives, and the press and release
        // are the tap on the Highscore screen.
        string output = launch.Run(Play + Swings(3) + "wait 20\npress 960 400\nrelease\nwait 1\n");
        int score = (int)launch.Get("ScoreKeeper", "Score");
        Assert.True(score > 0);
        Assert.Contains("Entering state: Highscore\n[NewHighscore] " + score, output.Replace("\r", ""));
        Assert.Contains("Updated highscore True", output);
        Assert.True(output.IndexOf("Entering state: GameOver") > output.IndexOf("Entering state: Highscore"));
        // The finished round counts as the first game played.
        Assert.Equal(1, launch.Get("Progression", "GamesPlayed"));

        // Kept for the next launch; not beating it goes straight to GameOver.
        string next = launch.Restart().Run(Play + "wait 20\n");
        Assert.Contains("[Top] TOP " + score, next);
        Assert.Contains("Entering state: GameOver", next);
        Assert.DoesNotContain("Entering state: Highscore", next);
    }

    [Fact]
    public void TheFirstRoundTeachesOnceWhileTheSpawnerWaits()
    {
        var launch = new Launch();
        // Nobody presses: the tutorial slows to a stop and no other ball drops.
        launch.Run("wait 6\ntap MainMenu Play\nwait 10\n");
        // Only the medium tutorial ball and the hand are in the scene, which shows the spawner
        // held back during the tutorial.
        Assert.True(launch.Active("ball_medium(Clone)") && launch.Active("TutorialHand(Clone)"));
        Assert.False(launch.Active("ball_light(Clone)") || launch.Active("ball_heavy(Clone)"));

        launch = new Launch();
        string output = launch.Run(Tutorial);
        Assert.Contains("[Score] 1", output);
        Assert.Contains("Tutorial Plays = 1", output);
        // Pressed, held and let go in time: play goes on at full speed.
        Assert.Equal(1f, launch.Get("TimeKeeper", "Scale"));

        // The tutorial flag is kept in the shared data folder, so the restarted launch skips it.
        string next = launch.Restart().Run(Play + "wait 3\n");
        Assert.DoesNotContain("Tutorial", next);
        Assert.Contains("Entering state: InGame", next);
    }

    [Fact]
    public void AnImperfectTutorialRepeatsForAtMostFourBalls()
    {
        // Each time: let go during the hold (play freezes), press again, hold, let go.
        string cycle = "wait 1.9\npress 960 400\nwait 0.3\nrelease\nwait 0.5\npress 960 400\nwait 1.3\nrelease\nwait 1.2\n";
        // Five imperfect cycles are run, but only four complete, which shows the cap.
        string output = new Launch().Run("wait 6\ntap MainMenu Play\nwait 0.6\n" + string.Concat(Enumerable.Repeat(cycle, 5)));
        Assert.Equal(4, Launch.Count(output, "Completed Tutorial"));
        Assert.Contains("Tutorial Plays = 4", output);
    }

    [Fact]
    public void PauseStopsPlayAndResumeGoesOn()
    {
        var launch = Launch.Trained();
        string output = launch.Run(Play + "key Escape\nwait 20\ntap PauseScreen Resume\nwait 8\npause\nwait 1\n");
        // The window from the Escape to the Resume tap must hold the pause and no ball reaching
        // the castle.
        string paused = After(output, "key Escape");
        paused = paused.Substring(0, paused.IndexOf("> tap PauseScreen Resume"));
        Assert.Contains("Entering state: Pause", paused);
        Assert.DoesNotContain("state: 2", paused);
        Assert.Contains("state: 2", After(output, "tap PauseScreen Resume"));
        // The bare "pause" command also enters the Pause state.
        Assert.Contains("Entering state: Pause", After(output, "pause"));
    }

    [Fact]
    public void ABallNearAnEndWhileThePauseScreenComesOrGoesIsNotLost()
    {
        // The timings are exact so that a ball is near an end just as the pause screen opens or
        // closes. All five points must still count.
        string swings = "press 960 400\nwait 0.683333\nrelease\nwait 1.233333\npress 960 400\nwait 0.766667\nrelease\nwait 1.766667\n"
            + "press 960 400\nwait 0.666667\nrelease\nwait 1\npress 960 400\nwait 0.766667\nrelease\nwait 2.533333\n"
            + "press 960 400\nwait 0.7\nrelease\nwait 0.433333\n";
        string output = Launch.Trained().Run("wait 6\ntap MainMenu Play\nwait 3.616667\n" + swings
            + "tap InGameUI Pause\nwait 1\ntap PauseScreen Resume\nwait 1\n");
        Assert.Contains("[Score] 5", output);
    }

    [Fact]
    public void PausingDuringTheTutorialNeitherEndsNorRepeatsIt()
    {
        var launch = new Launch();
        string output = launch.Run("wait 6\ntap MainMenu Play\nwait 1.5\ntap InGameUI Pause\nwait 1\ntap PauseScreen Resume\nwait 2\n"
            + "press 960 400\nwait 1.6\nrelease\nwait 3\n");
        Assert.DoesNotContain("Tutorial Plays = 0", output);
        Assert.Contains("Tutorial Plays = 1", output);
        // A doubled clone name would mean the hand was created again after the resume.
        Assert.False(launch.Active("TutorialHand(Clone)(Clone)"));
    }

    [Fact]
    public void GameOverScreenOpensSettingsStoreLeaderboardsAndAchievementsAndComesBack()
    {
        var launch = Launch.Trained();
        string output = launch.Run(Play + "wait 20\ntap EndScreen Settings\nwait 1\ntap Options Back\nwait 1\n"
            + "tap EndScreen ViewLeaderboards\ntap EndScreen ViewAchievements\ntap EndScreen Store\nwait 1\n");
        Assert.Contains("Entering state: Options", output);
        // GameOver is entered once after the round and once after coming back from Options.
        // Leaderboards and achievements only print and do not change state.
        Assert.Equal(2, Launch.Count(output, "Entering state: GameOver"));
        Assert.Contains("Leaderboards:", output);
        Assert.Contains("Achievements:", output);
        Assert.Contains("Entering state: Store", output);
        Assert.True(launch.Active("CastleIntact"));
        Assert.False(launch.Active("CastleDamage0"));
    }

    [Fact]
    public void RestartAndTheBackKeyReloadStraightIntoARoundOnTheNextMap()
    {
        var launch = Launch.Trained();
        string output = After(launch.Run(Play + "wait 20\ntap EndScreen Reset\nwait 4\n"), "tap EndScreen Reset");
        int last = (int)launch.Get("Map", "LastMapIndex"), current = (int)launch.Get("Map", "CurrentMap");
        // With two maps, the next map index wraps: from 1 it goes to (1+1)%2 = 0.
        Assert.Equal((last + 1) % 2, current);
        Assert.Contains("Transition from map " + last + " to map " + current, output);
        Assert.Contains("Entering state: InGame", output);
        Assert.DoesNotContain("Entering state: Home", output);
        // Map objects are named from 1, so map index 0 is "Map1(Clone)".
        Assert.True(launch.Active("Map" + (current + 1) + "(Clone)"));

        // On the game-over screen the back key reloads the same way Reset does.
        string back = After(launch.Restart().Run(Play + "wait 20\nkey Escape\nwait 4\n"), "key Escape");
        Assert.Contains("Transition from map", back);
        Assert.Contains("Entering state: InGame", back);
    }
}
