/*
 * Game-over screen state. On enable it shows the score and top score and plays the game-over
 * sound. Its button handlers restart the game or open leaderboards, achievements, settings or the
 * store, each logging an analytics event. Settings and the store are both set up so that leaving
 * them returns to GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EndScreen : UIState
{
    public Text score, highScore;
    public OverlayVendor overlayVendor;
    public Castle castle;

    public override State State { get { return State.GameOver; } }

    void OnEnable()
    {
        score.text = ScoreKeeper.Score.ToString();
        highScore.text = "TOP " + ScoreKeeper.Highscore;

        AudioManager.PlaySound(SoundFX.GameOver);
    }

    public override void Enter(Action callback = null)
    {
        // Map scrolling is turned off before the base enter logic runs.
        Map.Scroll(false);
        base.Enter(callback);
    }

    public override void Exit(Action callback = null)
    {
        overlayVendor.SlideOutOverlays();
        base.Exit(callback);
    }

    public void ViewLeaderboards()
    {
        GameService.ShowLeadberboards();
        AudioManager.MenuBeep();

        BitAnalytics.Analytics.Event("Opened Leaderboards:From Level End");
    }

    public void ViewAchievements()
    {
        GameService.ShowAchievements();
        AudioManager.MenuBeep();

        BitAnalytics.Analytics.Event("Opened Achievements:From Level End");
    }

    public void Reset()
    {
        AudioManager.MenuBeep();
        StateMachine.ResetGame(State.InGame);

        BitAnalytics.Analytics.Event("Started Game:From Level End");
    }

    public void Settings()
    {
        AudioManager.MenuBeep();
        // BackAction is set before Options loads, so backing out of settings reloads this screen.
        StateMachine.BackAction = () => StateMachine.LoadState(State.GameOver);
        StateMachine.LoadState<Options>(State.Options);

        BitAnalytics.Analytics.Event("Opened Settings:From Level End");
    }

    public void Store()
    {
        HammerStore store = StateMachine.LoadState<HammerStore>(State.Store, null, Map.CenterMap);
        store.exitState = State.GameOver;

        castle.Rebuild();
        AudioManager.MenuBeep();

        BitAnalytics.Analytics.Event("Opened Store:From Level End");
    }

    /// <summary>
    /// Escape here runs the base handling and then restarts, the same as the restart button.
    /// </summary>
    protected override void Escape()
    {
        base.Escape();
        Reset();
    }
}
