/*
 * Keeps one banner service per screen orientation behind a single Banner front end. Init must run
 * first, since Show, Hide, IsAvailable and BannerSize do nothing or return defaults while _service
 * is null. The first rotation away from the orientation given to SetupOrientation lazily creates a
 * second service, and later rotations move the visible banner between the two services. Shown and
 * hidden events from either service update bannerShowing and tell subscribers whether a banner is
 * visible and what fraction of the screen height it covers.
 */
using UnityEngine;

namespace Ads
{
	public class Banner
	{
		public delegate void OnBannerDisplayChanged(bool showing, float heightPercent);
		public event OnBannerDisplayChanged onBannerDisplayChanged;
		
		private IBannerAd _secondary;
		private IBannerAd _service;
		private bool _primaryIsPortrait;
		private bool bannerShowing;

		/// <summary>
		/// Built by the field initialiser when the Banner is constructed, so it exists before Init
		/// copies it into _service.
		/// </summary>
		private IBannerAd _primary = GetService();

		private static IBannerAd GetService()
		{
			return new GoogleBannerAdsWrapper();
		}

		public bool IsAvailable()
		{
			if (_service == null) return false;
			return _service.IsAvailable();
		}

		public void Init(bool showOnLoad)
		{
			_service = _primary;
			InitService(showOnLoad, _service);
		}

		private void InitService(bool showOnLoad, IBannerAd service)
		{
			Debug.Log("Initialising ad banner serive");
			if (service == null) return;
			service.OnBannerHidden += OnBannerHidden;
			service.OnBannerShown += OnBannerShown;
			service.Init("YOUR_ADMOB_BANNER_ID", showOnLoad, BannerPos.Bottom);
		}

		public void SetupOrientation(bool isPortraiteNow)
		{
			_primaryIsPortrait = isPortraiteNow;
		}

		public void OnRotated(bool isPortrait)
		{
			// True when the new orientation matches the one from SetupOrientation; before that
			// call, _primaryIsPortrait is false, so a landscape isPortrait of false still maps to
			// the primary service.
			bool portraitMode = _primaryIsPortrait == isPortrait;
			if (!portraitMode && _secondary == null)
			{
				_secondary = GetService();
				// The new service loads with showOnLoad equal to the current banner state, so it
				// only comes up visible if a banner was already showing.
				InitService(bannerShowing, _secondary);
			}
			_service = portraitMode ? _primary : _secondary;

			if (bannerShowing && !portraitMode)
			{
				_primary.Hide();
				_secondary.Show();
			}
			if (bannerShowing && portraitMode && _secondary != null)
			{
				_secondary.Hide();
				_primary.Show();
			}
			// The height is passed as a fraction: a 100 px banner on a 1000 px screen reports 0.1.
			if (onBannerDisplayChanged != null) onBannerDisplayChanged.Invoke(bannerShowing, BannerSize().height / Screen.height);
		}

		private void OnBannerShown()
		{
			bannerShowing = true;
			if (onBannerDisplayChanged != null) onBannerDisplayChanged.Invoke(bannerShowing, BannerSize().height / Screen.height);
		}

		private void OnBannerHidden()
		{
			bannerShowing = false;
			if (onBannerDisplayChanged != null) onBannerDisplayChanged.Invoke(bannerShowing, BannerSize().height / Screen.height);
		}

		public void Show()
		{
			if (_service == null || !IsAvailable()) return;
			_service.Show();
		}

		public void Hide()
		{
			if (_service == null) return;
			_service.Hide();
		}

		public bool IsBannerShowing()
		{
			return bannerShowing;
		}

		public Rect BannerSize()
		{
			if (_service == null) return new Rect();
			return _service.BannerSize();
		}
	}
}
