using UnityEngine;

/// <summary>
/// Shown by InGameUI.Pause, which stops play. Play goes on once Resume is back in InGame.
/// </summary>
public class PauseScreen : UIState
{
    public override State State { get { return State.Pause; } }

    public void Resume()
    {
        AudioManager.PlaySound(SoundFX.UnPause);
        StateMachine.LoadState(State.InGame, () => TimeKeeper.Paused = false);
    }

    protected override void Escape()
    {
        base.Escape();
        Resume();
    }
}
