/*
 * Flips four settings and shows each one as ON or OFF. Every toggle writes to Settings, beeps,
 * then reads all four values back into the labels, so each label matches what Settings holds. Back
 * and the escape key both leave through StateMachine.BackAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles for music, sound effects, reminders and flourishes; each label shows ON or OFF.
/// </summary>
public class Options : UIState
{
    /// <summary>
    /// Volume set when music is switched back on. Any value above zero counts as on, so a lowered
    /// volume switches off at the next toggle and comes back at .5.
    /// </summary>
    const float MusicOn = .5f;

    public Text music, soundEffects, reminders, flourishes;

    public override State State { get { return State.Options; } }

    public override void Enter(Action callback = null)
    {
        base.Enter(callback);
        ShowSettings();
    }

    public void ToggleMusic()
    {
        Settings.Music = Settings.Music > 0 ? 0 : MusicOn;
        Toggled();
    }

    public void ToggleSoundEffects()
    {
        Settings.SoundEffects = Settings.SoundEffects > 0 ? 0 : 1;
        Toggled();
    }

    public void ToggleReminders()
    {
        Settings.Reminders = !Settings.Reminders;
        Toggled();
    }

    public void ToggleFlourishes()
    {
        Settings.Flourishes = Settings.Flourishes > 0 ? 0 : 1;
        Toggled();
    }

    public void Back()
    {
        AudioManager.MenuBeep();
        StateMachine.BackAction();
    }

    void Toggled()
    {
        AudioManager.MenuBeep();
        ShowSettings();
    }

    void ShowSettings()
    {
        music.text = OnOff(Settings.Music > 0);
        soundEffects.text = OnOff(Settings.SoundEffects > 0);
        reminders.text = OnOff(Settings.Reminders);
        flourishes.text = OnOff(Settings.Flourishes > 0);
    }

    static string OnOff(bool on)
    {
        return on ? "ON" : "OFF";
    }

    protected override void Escape()
    {
        base.Escape();
        Back();
    }
}
