/*
 * In-game HUD state. It shows the banner ad on entry for users with ads and keeps the score and
 * best-score text in sync through ScoreKeeper.OnScoreUpdated. It shows the current quest objective
 * for two seconds when a quest is available and acquired. It pauses when the app is backgrounded
 * or back is pressed, and on exit it reports the score to QuestAssistant, hides the banner and
 * clears the new-record badge.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class InGameUI : UIState
{
    public Text score;
    public Text highscore;
    public GameObject newRecord;

    public override State State
    {
        get
        {
            return global::State.InGame;
        }
    }

    public override void Enter(Action callback = null)
    {
        base.Enter(callback);
        if (LANTAVAN.Server.UserAssistant.LocalUser.showAds)
        {
            Ads.AdVendor.Banner.Show();
        }
    }
    
    bool shownQuest;
    public Animator quest;
    public Text questObjective;

    void Start()
    {
        // This subscription is removed in OnDestroy, so a destroyed HUD is not called back.
        ScoreKeeper.OnScoreUpdated += UpdateScore;

        if (!shownQuest && QuestAssistant.QuestAvailable && QuestAssistant.CurrentQuest.Aquired)
        {
            shownQuest = true;
            quest.gameObject.SetActive(true);

            quest.SetTrigger("Enter");

            var objective = QuestAssistant.CurrentQuest.GetMessage();
            string message = objective[0];
            // Up to two objective lines are joined with two spaces.
            if (objective.Count > 1) { message = message + "  " + objective[1]; }

            questObjective.text = message;

            Coroutiner.WaitTimeThenAction(() => { quest.SetTrigger("Exit"); }, 2f);
        }
    }

    void OnEnable()
    {
        // Refreshes the score each time the HUD is enabled, so it shows the current value on
        // reappearing.
        UpdateScore(ScoreKeeper.Score);
    }

    void OnDestroy()
    {
        ScoreKeeper.OnScoreUpdated -= UpdateScore;
    }

    void UpdateScore(int newScore)
    {
        score.text = newScore.ToString();

        // The badge and sound fire only on the exact score one above the stored highscore.
        // Example: with a highscore of 20 they trigger at 21, and the TOP text then follows the
        // larger value.
        if (newScore == ScoreKeeper.Highscore + 1)
        {
            newRecord.SetActive(true);
            AudioManager.PlaySound(SoundFX.HighscoreIG);
        }

        highscore.text = string.Format("TOP {0}", Math.Max(newScore, ScoreKeeper.Highscore));
    }

    /// <summary>
    /// Backgrounding loads the Pause state; returning only logs.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
            FocusLost();
        else
            FocusGained();
    }
    void FocusLost()
    {
        Pause();
    }

    void FocusGained()
    {
        Debug.Log("Restored Focus");
    }

    public override void Exit(Action callback = null)
    {
        QuestAssistant.ReportScore(ScoreKeeper.Score);
        Ads.AdVendor.Banner.Hide();
        if (newRecord.activeSelf)
        {
            newRecord.SetActive(false);
        }

        base.Exit(callback);
    }

    public void Pause()
    {
        TimeKeeper.Paused = true;
        StateMachine.LoadState(State.Pause);
        AudioManager.PlaySound(SoundFX.Pause);
    }

    protected override void Escape()
    {
        base.Escape();
        Pause();
    }
}
