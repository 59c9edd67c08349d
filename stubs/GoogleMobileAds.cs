// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api: BannerView, InterstitialAd,
// AdRequest, AdSize, AdFailedToLoadEventArgs; the rest of that namespace is in src/). Ads load at
// once; showing an interstitial raises opened, then closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string _adUnitId;
        readonly Enum _position;
        bool _visible = true;

        public event EventHandler<EventArgs> AdLoaded;
#pragma warning disable CS0067 // never raised: ads always load here
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
#pragma warning restore CS0067

        // position is src's GoogleMobileAds.Api.AdPosition (declared there, so taken as an Enum).
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
            _adUnitId = adUnitId;
            _position = position;
        }

        // A loaded banner appears unless hidden.
        public void LoadAd(AdRequest request)
        {
            if (_visible) Debug.Log("AdMob: banner " + _adUnitId + " shown at " + _position);
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            _visible = true;
            Debug.Log("AdMob: banner " + _adUnitId + " shown at " + _position);
        }

        public void Hide()
        {
            _visible = false;
            Debug.Log("AdMob: banner " + _adUnitId + " hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string _adUnitId;
        bool _loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;
#pragma warning disable CS0067 // never raised: ads always load here
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

        public bool IsLoaded() { return _loaded; }

        /// <summary>
        /// The request is ignored and the ad counts as loaded at once, with AdLoaded raised before
        /// returning; the SDK loads over the network.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
        }

        // A destroyed ad is no longer loaded and shows nothing.
        public void Destroy() { _loaded = false; }

        /// <summary>
        /// AdOpened and AdClosed fire back to back inside this call, whereas the SDK raises
        /// AdClosed only once the user dismisses the ad; a second Show needs a new LoadAd.
        /// </summary>
        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("AdMob: interstitial " + _adUnitId + " shown");
            if (AdOpened != null) AdOpened(this, EventArgs.Empty);
            if (AdClosed != null) AdClosed(this, EventArgs.Empty);
        }
    }
}
