/*
 * Asks whether to remind the player of the next gift, showing the time left until NextGift. Yes
 * saves the setting and schedules a notification at the unlock time. No saves it and cancels local
 * notifications. Both then close the popup.
 */
using System;
using UnityEngine.UI;

public class RemindersPopup : Popup {
    public Text timeRemaining;

    public override PopupType Type { get { return PopupType.Reminders; } }

    private void OnEnable() {
        timeRemaining.text = Formating.FormatDateTime(TimeKeeper.TimeRemaining("NextGift"));
    }

    public void Yes() {
        Settings.Reminders = true;
        NotificationManager.SetGiftNotification(TimeKeeper.UnlockTime("NextGift"));
        Popups.CloseActivePopup();
    }

    public void No() {
        Settings.Reminders = false;
        NotificationManager.CancelLocalNotifcations();
        Popups.CloseActivePopup();
    }
}
