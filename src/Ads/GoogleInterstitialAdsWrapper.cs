/*
 * Wraps a Google InterstitialAd. Init replaces any previous ad, hooks its events and starts
 * loading, and IsAvailable reflects whether that ad has loaded. ShowAd stores the callback and
 * shows the ad. When it closes, the wrapper raises OnAdClosed, reports Finished and loads the next
 * ad, so it keeps one ad ready. Failed loads retry until three have failed in a row.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Ads
{
    public class GoogleInterstitialAdsWrapper : IFullScreenAd
    {
        public event Notification OnAdOpened;
        public event Notification OnAdClosed;

        private InterstitialAd _interstitial;
        private AdRequest _request;
        private int failedLoads;
        private Action<AdResult> cachedCallback;

        public bool IsAvailable()
        {
            if (_interstitial == null) return false;
            return _interstitial.IsLoaded();
        }

        public void Init(string adId)
        {
            // Destroying the old ad first means a second Init does not leave an earlier instance
            // loaded alongside the new one.
            if (_interstitial != null) _interstitial.Destroy();
            _interstitial = new InterstitialAd(adId);
            _interstitial.AdLoaded += AdLoaded;
            _interstitial.AdOpened += AdOpened;
            _interstitial.AdClosed += AdClosed;
            _interstitial.AdFailedToLoad += OnAdFailedToLoad;
            Load();
        }

        public void ShowAd(Action<AdResult> callback, bool incentivised)
        {
            // Init must have run, since _interstitial is only created there; each ShowAd replaces
            // the stored callback.
            cachedCallback = callback;
            _interstitial.Show();
        }

        private void AdClosed(object sender, EventArgs eventArgs)
        {
            if (OnAdClosed != null) OnAdClosed.Invoke();
            // Every close reports Finished, however the ad ended.
            if (cachedCallback != null) cachedCallback.Invoke(AdResult.Finished);
            Load();
        }

        private void AdLoaded(object sender, EventArgs eventArgs)
        {
            failedLoads = 0;
        }

        private void AdOpened(object sender, EventArgs eventArgs)
        {
            if (OnAdOpened != null) OnAdOpened.Invoke();
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Interstitial failed to load: " + args.Message);
            failedLoads++;
            // The counter resets in AdLoaded, so three failures in a row end the retries.
            if (failedLoads < 3) Load();
        }

        private void Load()
        {
            _request = new AdRequest.Builder().Build();
            _interstitial.LoadAd(_request);
        }
    }
}
