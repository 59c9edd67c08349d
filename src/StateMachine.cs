/*
 * Runs the screen flow as a scene-wide singleton whose static methods forward to the instance.
 * Awake indexes every UIState by its State and hides it. Loading a state fires exit events, plays
 * the current screen's exit, optionally runs a transition, then enters the new screen. ResetGame
 * exits the current screen and reloads the scene; the static DefaultState then picks which state
 * Start enters first.
 */
using BitAnalytics;
using LANTAVAN.Server;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateMachine : MonoBehaviour
{
    public static event StateChange OnStateExit;
    public static event StateChange OnStateEnter;

    public static event Notification OnGameOver;

    static StateMachine _instance;

    [SerializeField]
    List<UIState> _uiSets;

    Dictionary<State, UIState> _register;
    UIState _currentState;

    public static State State { get; private set; }
    public static Action BackAction;

    /// <summary>
    /// Being static, this value survives the scene reload in ResetGame and decides the first state
    /// afterwards.
    /// </summary>
    public static State DefaultState = State.Home;
    public static bool WatchedAd = false;

    /// <summary>
    /// Static, so the cross-promo spawn and count happen only once per app run, not on every scene
    /// reload.
    /// </summary>
    static bool _startedOnce;

    void Awake()
    {
        _instance = this;

        _register = new Dictionary<State, UIState>();

        WatchedAd = false;

        // Dictionary.Add throws if two UI sets report the same State. Every set starts hidden, so
        // only entered screens are shown.
        for (int i = 0; i < _uiSets.Count; i++)
        {
            _register.Add(_uiSets[i].State, _uiSets[i]);

            if (_uiSets[i].gameObject.activeSelf)
            {
                _uiSets[i].gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        // Reset attributes
        ScoreKeeper.Score = 0;
        ScoreKeeper.Lives = Constants.LIVES;
        ScoreKeeper.CartCoinsCollected = 0;

        if (Map.FirstLoad)
        {
            EnterFirstState();
        }
        else
        {
            ScreenOverlay.TransitionOut(Map.LastMapIndex, Map.CurrentMap, EnterFirstState);
        }
    }

    /// <summary>
    /// Fully resets the game with option of the starting state
    /// </summary>
    /// <param name="defaultState"></param>
    public static void ResetGame(State defaultState)
    {
        DefaultState = defaultState;

        _instance.ExitCurrentState();
        ScreenOverlay.TransitionIn(() => Coroutiner.WaitTimeThenAction(() => Application.LoadLevel(Application.loadedLevel), .05f));
    }

    void EnterFirstState()
    {
        Debug.Log("entering first state");
        if (DefaultState == State.InGame)
        {
            Map.CenterMap(() => EnterNewState(DefaultState, null));
        }
        else if (TimeKeeper.HasEntry("NextGift") && TimeKeeper.PastSavedDate("NextGift") && Map.FirstLoad)
        {
            Popups.Load(PopupType.FreeGift, false);
        }
        else
        {
            EnterNewState(DefaultState, null);
        }

        if (!_startedOnce)
        {
            CrossPromoBalancer.SpawnIfReady();
            CrossPromoBalancer.Increment();
            _startedOnce = true;
        }
    }

    public static void LoadState(State state, Action callback = null, Action<Action> waitFunction = null)
    {
        _instance._LoadState(state, callback, waitFunction);
    }

    public static T LoadState<T>(State state, Action callback = null, Action<Action> transition = null) where T : UIState
    {
        return _instance._LoadState<T>(state, callback, transition);
    }

    void ExitCurrentState()
    {
        State = State.None;

        if (_currentState != null)
        {
            _currentState.Exit();
        }
    }

    void _LoadState(State state, Action callback, Action<Action> transition)
    {
        // Game over fires only when leaving InGame for GameOver or Highscore, so the Spawner's
        // game-over bookkeeping runs once per round.
        if (State == State.InGame)
        {
            if (state == State.GameOver || state == State.Highscore)
            {
                if (OnGameOver != null)
                {
                    OnGameOver();
                }
            }
        }

        if (OnStateExit != null)
        {
            OnStateExit(State);
        }

        // State reads None during the exit animation, so code that checks StateMachine.State, such
        // as the Spawner, sees no active screen mid-transition.
        State = State.None;

        if (_currentState == null)
        {
            if (transition != null)
            {
                transition(() => EnterNewState(state, callback));
            }
            else
            {
                EnterNewState(state, callback);
            }
        }
        else
        {
            _currentState.Exit(() =>
            {
                // Loading None just closes the current screen, clears it and runs the callback.
                if (state == State.None)
                {
                    _currentState = null;

                    if (callback != null)
                    {
                        callback();
                    }
                }
                else
                {
                    if (transition != null)
                    {
                        transition(() => EnterNewState(state, callback));
                    }
                    else
                    {
                        EnterNewState(state, callback);
                    }
                }
            });
        }
    }

    void EnterNewState(State state, Action callback)
    {
        Debug.Log("Entering state: " + state);
        State = state;

        // Back from the pause screen the round goes on: no new start for the spawner and tutorial.
        if (OnStateEnter != null && !(_currentState is PauseScreen))
        {
            OnStateEnter(state);
        }

        if (state == State.None)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // The indexer throws for a state that has no registered UI set. The generic LoadState
        // checks for this before changing anything.
        _register[state].Enter(callback);
        _currentState = _register[state];
    }

    T _LoadState<T>(State state, Action callback, Action<Action> transition) where T : UIState
    {
        if (!_register.ContainsKey(state))
        {
            throw new Exception("UI state not found Exception");
        }

        _LoadState(state, callback, transition);
        return (T)_register[state];
    }
}
