/*
 * Runs the free-gift card. When enabled, it checks the saved "NextGift" time and shows one of two
 * states: the claimable gift with a flashing button, or a countdown with a greyed, static button.
 * Collecting grants coins through the prize screen, stores the next unlock time and schedules a
 * reminder if reminders are on. It then advances the user's free-gift index and closes any open
 * popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Server;
using BitAnalytics;

public class FreeGiftSlide : MonoBehaviour {
    Color grey = new Color(0.46f, 0.46f, 0.46f);
    public GameObject available;
    public GameObject notAvailable;

    public UnityEngine.UI.Text timeLeft;

    public Button button;
    public Image buttonCenter;
    Color main;
    private bool UseNotification { get { return Settings.Reminders; } }
    public Animator btnAnim;

    void Awake() {
        // Captures the designed button color before SetButtonState can grey it. Awake runs before
        // OnEnable, so main still holds the original color and can be restored later.
        main = buttonCenter.color;
    }

    void OnEnable() {
        // Only serve if the gift is available
        bool passedTime = TimeKeeper.PastSavedDate("NextGift");
        SetButtonState(passedTime);
        available.SetActive(passedTime);
        notAvailable.SetActive(!passedTime);

        if (passedTime == false) {
            timeLeft.text = Formating.FormatDateTime(TimeKeeper.TimeRemaining("NextGift"));
            Analytics.Event("Slides:Gift:TImeRemaingShown");
        } else {
            Analytics.Event("Slides:Gift:Offered");
        }
    }

    void SetButtonState(bool interactable) {
        button.interactable = interactable;
        buttonCenter.color = interactable ? main : grey;
        btnAnim.SetTrigger(interactable ? "flashing" : "static");
    }

    public void Collect() {
        Debug.Log("BringUpFullScreenOverlayHere");
        AudioManager.PlaySound(SoundFX.Button);
        Analytics.Event("Slides:Gift:Collected");
        TimeSpan time = Rewards.FreeGiftTimeOut;
        Analytics.Event("Slides:Gift:Set new for" + time);
        DateTime next = DateTime.UtcNow + time;
        // True only for timeouts over five minutes with reminders off. For example, a 10-minute
        // timeout gives true and a 3-minute one gives false.
        bool isHelpTime = time > new TimeSpan(0, 5, 0) && !Settings.Reminders;
        if (Settings.Reminders)
            SetNotification(next);
        StateMachine.LoadState<PrizeScreen>(State.Prize).WinCoins(Rewards.GiftAmount, CoinPrize.Gift, isHelpTime);
        // Stores the unlock time that OnEnable later checks through TimeKeeper, so the slide shows
        // the countdown until next passes.
        TimeKeeper.SaveTime("NextGift", next);
        UserAssistant.SetFreeGiftIndex(UserAssistant.LocalUser.freeGiftIndex + 1);
        
        // close popup
        if (Popups.IsAnyActive()) {
            Popups.CloseActivePopup();
        }
    }

    void SetNotification(DateTime time) {
        TimeSpan remaining = time - DateTime.UtcNow;
        if (remaining.TotalSeconds <= 0) return;
        // Truncates to whole seconds. Non-positive remainders return early above, so a zero
        // timeout schedules nothing.
        int seconds = (int)remaining.TotalSeconds;
        if (Settings.Reminders)
            NotificationManager.ResetGiftNotification("Free Gift Ready!", "Return to Hammer Time to claim your free gift!", seconds);
    }
}
