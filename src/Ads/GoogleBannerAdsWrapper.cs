/*
 * Wraps a Google Mobile Ads BannerView. Init builds the view at the top or bottom, starts a load,
 * and hides the view at once unless showOnLoad is set. A successful load marks the banner
 * available and computes its pixel rect once. It raises OnBannerShown only for a showOnLoad first
 * load. Show and Hide forward to the view and raise their events, so the Banner front end can
 * track visibility.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Ads
{
	public class GoogleBannerAdsWrapper:IBannerAd	
	{
		public event Notification OnBannerShown;
		public event Notification OnBannerHidden;

		private BannerView _banner;
		private bool loaded;
		private AdRequest _request;
		private int failedLoads;
		private bool _showOnLoad;
		private BannerPos _bannerPos;
		private AdSize _bannerSize;
		private Rect? _bannerRect;

		public bool IsAvailable()
		{
			return loaded;
		}

		public void Init(string adId, bool showOnLoad, BannerPos pos)
		{
			var adPosition = pos == BannerPos.Bottom ? AdPosition.Bottom : AdPosition.Top;
			_bannerSize = AdSize.Banner;
			_banner = new BannerView(adId, _bannerSize, adPosition);
			_banner.AdFailedToLoad += OnAdFailedToLoad;
			_banner.AdLoaded += OnAdLoaded;
			_showOnLoad = showOnLoad;
			_bannerPos = pos;
			Load();
			if (!showOnLoad)
			{
				// Called straight after the load request, so the view starts hidden and
				// OnBannerHidden fires during Init.
				Hide();
			}
		}
		 
		private void OnAdLoaded(object sender, EventArgs eventArgs)
		{
			loaded = true;
			failedLoads = 0;
			if (_bannerRect == null) CalculateBannerSize();
			if (OnBannerShown != null && _showOnLoad) OnBannerShown.Invoke();
			// Cleared so that reloads after the first success do not raise OnBannerShown again.
			_showOnLoad = false;
			Debug.Log("Banner ad loaded successfully");
		}

		private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log("Banner failed to load: " + args.Message);
			failedLoads++;
			// failedLoads counts consecutive failures and resets on success, so a run of failures
			// gives three load attempts in all before retries stop.
			if (failedLoads < 3) Load();
		}

		private void Load()
		{
			_request = new AdRequest.Builder().Build();
			_banner.LoadAd(_request);
		}

		public void Show()
		{
			if (_banner == null) return;
			_banner.Show();
			if (OnBannerShown != null) OnBannerShown.Invoke();
		}

		public void Hide()
		{
			if (_banner == null) return;
			_banner.Hide();
			if (OnBannerHidden != null) OnBannerHidden.Invoke();
		}

		private void CalculateBannerSize()
		{
			float width; float height;
			float dpi = Screen.dpi;
			if (dpi > 0)
			{
				var sizes = new List<float> {120, 160, 240, 320, 480, 640};
				float closeSize = 640;
				for (int s = 0; s < sizes.Count; s++)
				{
					// Picks the first density bucket strictly above the screen dpi: dpi 300 gives
					// 320, a scale of 2, so a 320 by 50 size becomes 640 by 100; dpi 160 gives
					// 240, and dpi 640 or more keeps 640.
					if (sizes[s] > dpi)
					{
						closeSize = sizes[s];
						break;
					}
				}
				var closeness = closeSize/160;
				width = closeness*_bannerSize.Width;
				height = closeness*_bannerSize.Height;
			}
			else
			{
				// With dpi unknown (0), the height falls back to a tenth of the screen and the
				// width keeps the ad size's aspect ratio.
				height = Screen.height * 0.1f;
				width = height * ((float)_bannerSize.Width/_bannerSize.Height);
			}
			float left = (Screen.width - width) / 2;
			// As in the editor banner, Bottom maps to a top of 0 and Top to Screen.height -
			// height.
			float top = _bannerPos == BannerPos.Bottom ? 0 : Screen.height - height;
			_bannerRect = new Rect(left, top, width, height);
		}

		public Rect BannerSize()
		{
			if (_bannerRect == null) return new Rect();
			// Size is kept from the first load, but position is recomputed for the current screen
			// each call.
			float left = (Screen.width - _bannerRect.Value.width) / 2;
			float top = _bannerPos == BannerPos.Bottom ? 0 : Screen.height - _bannerRect.Value.height;
			return new Rect(left, top, _bannerRect.Value.width, _bannerRect.Value.height);
		}
	}
}
