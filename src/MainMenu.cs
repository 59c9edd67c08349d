/*
 * Home screen state. It plays whoosh sounds on enter and exit, and its buttons open achievements,
 * leaderboards, options, the game and the store, each logging an analytics event. Play and store
 * pass Map.CenterMap into LoadState, and the store's exitState is set to Home. Escape and the B
 * key open the Quit popup with setInactive, while the A key opens it without that flag.
 */
using UnityEngine;
using System;
using BitAnalytics;

public class MainMenu : UIState
{
    public GameObject gameServiceBtn;

    public override State State
    {
        get
        {
            return global::State.Home;
        }
    }

    void Start()
    {
        gameServiceBtn.SetActive(true);
    }

    public override void Enter(Action callback = null)
    {
        base.Enter(callback);
        AudioManager.PlaySound(SoundFX.WhooshIn);
    }

    public override void Exit(Action callback = null)
    {
        AudioManager.PlaySound(SoundFX.WhooshOut);
        base.Exit(callback);
    }

    public void ViewAchievemnts()
    {
        GameService.ShowAchievements();
        AudioManager.MenuBeep();

        Analytics.Event("Opened Achievements");
    }

    public void ViewLeaderboards()
    {
        GameService.ShowLeadberboards();
        AudioManager.MenuBeep();

        Analytics.Event("Opened Leaderboards:From Main Menu");
    }

    public void Options()
    {
        // BackAction is set before loading Options so that backing out returns here.
        StateMachine.BackAction = () => { StateMachine.LoadState(State.Home); };
        StateMachine.LoadState(global::State.Options);
        AudioManager.MenuBeep();

        Analytics.Event("Opened Options Menu");

        Debug.Log("bntn");
    }

    public void Play()
    {
        StateMachine.LoadState(State.InGame, null, Map.CenterMap);
        AudioManager.MenuBeep();

        Analytics.Event("Started Game:From Main Menu");
    }

    public void HammerStore()
    {
        // LoadState<T> returns the store instance, so its exit destination can be set in the same
        // call.
        StateMachine.LoadState<global::HammerStore>(global::State.Store, null, Map.CenterMap).exitState = State.Home;
        AudioManager.MenuBeep();

        Analytics.Event("Opened Store:From Main Menu");
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.A))
        {
            Popups.Load(PopupType.Quit);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Popups.Load(PopupType.Quit, setInactive: true);
        }
    }

    protected override void Escape()
    {
        base.Escape();
        Popups.Load(PopupType.Quit, setInactive: true);
    }
}
