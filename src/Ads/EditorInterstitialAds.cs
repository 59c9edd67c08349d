/*
 * Editor interstitial: Init marks the service available and creates a GameObject with an
 * OnGuiInterstitial overlay. ShowAd raises OnAdOpened, then raises OnAdClosed and passes the
 * result to the caller once the overlay is dismissed. The incentivised flag is ignored, and Init
 * must run before ShowAd because _guiInter is only assigned there.
 */
using System;
using UnityEngine;

namespace Ads
{
    public class EditorInterstitialAds:IFullScreenAd
    {
        public event Notification OnAdOpened;
        public event Notification OnAdClosed;

        private bool initialised;

        public bool IsAvailable()
        {
            return initialised;
        }

        private OnGuiInterstitial _guiInter;

        public void Init(string adId)
        {
            initialised = true;
            GameObject go = new GameObject("GUI Interstitial Ad");
            _guiInter = go.AddComponent<OnGuiInterstitial>();
        }

        public void ShowAd(Action<AdResult> callback, bool incentivised)
        {
            if (OnAdOpened != null) OnAdOpened.Invoke();
            _guiInter.ShowInterstitial(result =>
            {
                if (OnAdClosed != null) OnAdClosed.Invoke();
                if (callback != null) callback.Invoke(result);
            });
        }
    }
}
