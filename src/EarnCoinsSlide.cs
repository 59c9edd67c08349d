/*
 * Logs when the slide is shown, clicked and watched. Only a finished video pays: it sets
 * WatchedAd, which stops OverlayVendor from offering this slide again, and opens the prize screen,
 * which credits Rewards.EarnAmount coins at once.
 */
using UnityEngine;
using Ads;
using BitAnalytics;

/// <summary>
/// Offers coins for watching an incentivised video.
/// </summary>
public class EarnCoinsSlide : MonoBehaviour {

    void OnEnable() {
        Analytics.Event("Slides:EarnCoins:Shown");
    }

    public void Watch() {
        AudioManager.PlaySound(SoundFX.Button);
        Analytics.Event("Slides:EarnCoins:Clicked");
        AdVendor.Video.Launch(OnVideoClosed, true);
    }

    void OnVideoClosed(AdResult result) {
        Debug.Log("Earn coins video: " + result);
        // Any other result gives nothing and leaves the slide showing.
        if (result != AdResult.Finished) {
            return;
        }

        Analytics.Event("Slides:EarnCoins:Watched");
        StateMachine.WatchedAd = true;
        gameObject.SetActive(false);
        StateMachine.LoadState<PrizeScreen>(State.Prize).WinCoins(Rewards.EarnAmount, CoinPrize.Earn, false);
    }
}
