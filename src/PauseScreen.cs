using System;
using UnityEngine;

/// <summary>
/// Shown by InGameUI.Pause. Play stands still while it shows.
/// </summary>
public class PauseScreen : UIState
{
    public override State State { get { return State.Pause; } }

    public override void Enter(Action callback = null)
    {
        TimeKeeper.Paused = true;
        base.Enter(callback);
    }

    public override void Exit(Action callback = null)
    {
        TimeKeeper.Paused = false;
        base.Exit(callback);
    }

    public void Resume()
    {
        AudioManager.PlaySound(SoundFX.UnPause);
        StateMachine.LoadState(State.InGame);
    }

    protected override void Escape()
    {
        base.Escape();
        Resume();
    }
}
