/*
 * Popup offering game service sign-in. Showing and accepting each log an event. Link closes the
 * active popup from the authentication callback.
 */
using BitAnalytics;

public class GameServicePopup : Popup {
    public override PopupType Type { get { return PopupType.GameService; } }

    public void OnEnable() {
        Analytics.Event("GameServices:PopupShown");
    }

    public void Link() {
        GameService.Authenticate(() => { Popups.CloseActivePopup(); });
        Analytics.Event("GameServices:PopupAccepted");
    }
}
