/*
 * Singleton registry that opens and closes popups by PopupType. Load can show a popup over the
 * current state. Isolated loads and LoadInbetween first switch StateMachine to State.None and
 * remember a state to reload on close. LoadWithAction instead stores an action run on close. Only
 * one active popup is tracked, and ClosePopup acts on it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Popups : MonoBehaviour {
    static Popups _Instance;
    public List<Popup> _popups;
    Dictionary<PopupType, Popup> _popupRegister;

    State loadOnExit = State.None;
    Action onExit;

    Popup _activePopup;

    /// <summary>
    /// Every static call goes through _Instance, so this component must have woken first; a later
    /// instance replaces it.
    /// </summary>
    void Awake() {
        _Instance = this;
    }

    void Start() {
        // Built in Start, so loading before Start fails; two popups sharing a Type make Add throw.
        _popupRegister = new Dictionary<PopupType, Popup>();
        for (int i = 0; i < _popups.Count; i++) {
            _popupRegister.Add(_popups[i].Type, _popups[i]);
        }
    }

    /// <summary>
    /// With setInactive true, the state current at call time becomes the exit state: a popup opened
    /// from Home reloads Home when closed.
    /// </summary>
    public static void Load(PopupType type, bool setInactive = false) {
        _Instance._Load(type, setInactive, StateMachine.State);
    }

    public static void LoadInbetween(PopupType type, State nextState) {
        _Instance._Load(type, true, nextState);
    }

    public static void LoadWithAction(PopupType type, System.Action onExit) {
        _Instance.onExit = onExit;
        Popups.Load(type, false);
    }

    void _Load(PopupType type, bool loadInIsolation, State stateOnExit) {
        // Throws KeyNotFoundException for a type with no registered popup.
        _activePopup = _popupRegister[type];

        if (loadInIsolation) {
            loadOnExit = stateOnExit;

            // Entering the popup is passed to LoadState as a callback rather than done here.
            StateMachine.LoadState(State.None,
                delegate {
                    _activePopup.Enter();
                }
            );
        } else {
            _activePopup.Enter();
        }
    }

    public void ClosePopup() {
        // Exit action takes precedence
        if (onExit != null) {
            onExit();
            onExit = null;
        } else if (loadOnExit != State.None) {
            StateMachine.LoadState(loadOnExit);
            loadOnExit = State.None;
        }
        _activePopup.Exit();
    }

    public static void CloseActivePopup() {
        AudioManager.PlaySound(SoundFX.WhooshOut);
        _Instance.ClosePopup();
    }

    /// <summary>
    /// Uses activeSelf, so a popup still counts as active during the 0.4 s delay in Popup.Exit.
    /// </summary>
    public static bool IsAnyActive() {
        for (int i = 0; i < _Instance._popups.Count; i++) {
            if (_Instance._popups[i].gameObject.activeSelf) {
                return true;
            }
        }
        return false;
    }

}
public enum PopupType {
    Quit,
    GameService,
    ICloud,
    Reminders,
    PurchaseSuccess,
    PurchaseFailed,
    FreeGift,
}
