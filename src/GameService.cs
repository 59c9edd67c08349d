/*
 * Wraps Play Games setup and the Unity Social API for sign-in, leaderboards and achievements. Init
 * activates the platform and attempts sign-in unless a PlayerPrefs flag records an earlier
 * failure, then calls onIntialized either way. The other methods check
 * Social.localUser.authenticated first. They either skip the call or go through Authenticate,
 * which on success pushes the high score, loads achievements, and restores then saves server data
 * before calling back.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Runtime.InteropServices;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using CodeStage;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameService
{
    [DllImport("__Internal")]
    private static extern void _ReportAchievement(string achievementID, float progress);

    public static void Init(Action onIntialized)
    {
        Debug.Log("GameService - Init()");
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // A missing key counts as allowed, so the first launch tries to sign in. A stored 0,
        // written after a failed attempt, skips sign-in on later launches because only a
        // successful Init writes 1.
        if (!PlayerPrefs.HasKey("GameServiceAuthenticated") || PlayerPrefs.GetInt("GameServiceAuthenticated") == 1)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("GameServiceAuthenticated", 1);
                    Debug.Log("GameService - Init() : Authentication check complete, user is authenticated.");
                    Achievements.LoadAchievements();
                }
                else
                {
                    PlayerPrefs.SetInt("GameServiceAuthenticated", 0);
                    Debug.Log("GameService - Init() : Authentication check complete, user is not authenticated.");
                }
                // Invoked without a null check on both outcomes, so callers must pass a callback.
                onIntialized();
            });
        }
        else
        {
            Debug.Log("GameService - Init() : Skip authentication check, user previously canceled.");
            onIntialized();
        }
    }

    /// <summary>
    /// Called to authenticate the player.
    /// </summary>
    /// <param name="onAuthenticated">The listener which is activated on authentication.</param>
    public static void Authenticate(Action onAuthenticated)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                UpdateHighscore(ScoreKeeper.Highscore);
                Achievements.LoadAchievements();
                // On success the callback waits for Restore and then Save to finish. On failure it
                // runs immediately if it is not null.
                LANTAVAN.Server.ServerAssistant.Restore(() => { LANTAVAN.Server.ServerAssistant.Save(onAuthenticated); });
            }
            else if (onAuthenticated != null)
                onAuthenticated();
        });
    }

    /// <summary>
    /// Opens the achievements UI.
    /// </summary>
    public static void ShowAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            // Authenticate also calls back after a failed sign-in, so this still attempts to open
            // the UI.
            Authenticate(() => Social.ShowAchievementsUI());
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// When the player is not signed in, the score is dropped; the result of the report is only
    /// logged.
    /// </summary>
    public static void UpdateHighscore(ObscuredInt score)
    {
        if (!Social.localUser.authenticated) { return; }
        Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
        {
            Debug.Log("Updated highscore " + success);
        });
    }

    public static void ShowLeadberboards()
    {
        if (!Social.localUser.authenticated)
        {
            Authenticate(() => 
            {
                // Needed because Authenticate calls back on failure too; the achievement and
                // leaderboard follow only a successful sign-in.
                if (!Social.localUser.authenticated) { return; }
                Achievements.UnlockAchievement(Achievements.A_LEADING_THE_WAY);
                Social.ShowLeaderboardUI(); 
            });
        }
        else
        {
            Achievements.UnlockAchievement(Achievements.A_LEADING_THE_WAY);
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// On the Social API's 0–100 scale, the default of 100 reports the achievement as complete.
    /// </summary>
    public static void ReportAchievement(string id, double progress = 100, Action<bool> callback = null)
    {
        if (!Social.localUser.authenticated)
        {
            // When the player is not signed in, the callback gets false at once and nothing is
            // sent.
            if (callback != null) callback(false);
            return;
        }

        Social.ReportProgress(id, progress, (bool success) =>
        {
            if (success)
                Debug.Log("Reported progress on achievement " + id);
            if (callback != null) callback(success);
        });
    }

    public static void LoadAchievements(Action<IAchievement[]> callback)
    {
        Social.LoadAchievements(callback);
    }
}
