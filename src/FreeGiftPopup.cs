/*
 * Popup for the free gift. When opened, it logs to analytics how long ago the NextGift entry
 * unlocked. Collect, or backing out once the gift is due, hands the gift to the slide and sends
 * the prize screen home on exit.
 */
using BitAnalytics;

public class FreeGiftPopup : Popup {
    public PrizeScreen prize;
    public FreeGiftSlide slide;

    public override PopupType Type { get { return PopupType.FreeGift; } }

    private void OnEnable() {
        // Without a saved NextGift entry there is no unlock time to measure, so nothing is logged.
        if (!TimeKeeper.HasEntry("NextGift")) {
            return;
        }

        var elapsedTime = System.DateTime.UtcNow - TimeKeeper.UnlockTime("NextGift");

        Analytics.Event("Gifts:ReturnGifts");
        // Picks the first unit under its limit. For example, 90 s elapsed fails the seconds test
        // but is 1.5 minutes, so it is logged as ReturnGift-Minutes with 1.5. An unlock time still
        // ahead gives a negative span, which lands in the seconds branch.
        if (elapsedTime.TotalSeconds < 60) {
            Analytics.Event("Gifts:ReturnGift-Seconds", (float)elapsedTime.TotalSeconds);
        } else if (elapsedTime.TotalMinutes < 60) {
            Analytics.Event("Gifts:ReturnGift-Minutes", (float)elapsedTime.TotalMinutes);
        } else if (elapsedTime.TotalHours < 24) {
            Analytics.Event("Gifts:ReturnGift-Hours", (float)elapsedTime.TotalHours);
        } else {
            Analytics.Event("Gifts:ReturnGift-Days", (float)elapsedTime.TotalDays);
        }
    }

    // Informs the prize manager to collect the prize upon exit.
    public void Collect() {
        slide.Collect();
        prize.ExitState = State.Home;
    }

    protected override void Escape() {
        // Backing out still collects the gift before closing, while it is available.
        if (TimeKeeper.PastSavedDate("NextGift")) {
            Collect();
        }
        base.Escape();
    }
}
