/*
 * Editor banner that needs no ad network: Init creates a GameObject with an OnGuiBanner component,
 * which draws the banner each frame while isShowing is true. Show and Hide only flip that flag and
 * raise the matching event. The banner is a tenth of the screen height tall and six times as wide
 * as it is high.
 */
using UnityEngine;

namespace Ads
{
	public class EditorBannerAds : IBannerAd
	{
		public bool isShowing = false;

		public event Notification OnBannerShown;
		public event Notification OnBannerHidden;

		public bool IsAvailable()
		{
			// Only true after Init has created the drawing component.
			return _guiBan != null;
		}

		private BannerPos _pos;
		private Rect? _bannerRect = null;
		private OnGuiBanner _guiBan;

		public void Init(string adId, bool showOnLoad, BannerPos pos)
		{
			isShowing = showOnLoad;
			_pos = pos;
			CalculateBannerSize();

			GameObject go = new GameObject("GUI Ad Banner");
			_guiBan = go.AddComponent<OnGuiBanner>();
			_guiBan.Init(this);
		}

		public void Show()
		{
			isShowing = true;
			if (OnBannerShown != null) OnBannerShown.Invoke();
		}

		public void Hide()
		{
			isShowing = false;
			if (OnBannerHidden != null) OnBannerHidden.Invoke();
		}

		private void CalculateBannerSize()
		{
			float height = Screen.height * 0.1f;
			float width = height * 6;
			float left = (Screen.width - width) / 2;
			// Bottom maps to a top of 0, and any other position to Screen.height - height; for
			// example, a 1080 px screen gives a banner 108 high and 648 wide.
			float top = _pos == BannerPos.Bottom ? 0 : Screen.height - height;
			_bannerRect = new Rect(left, top, width, height);
		}

		public Rect BannerSize()
		{
			if (_bannerRect == null) return new Rect();
			// Only width and height are kept from Init; left and top are recomputed against the
			// current screen, so the banner re-centres after a resize.
			float left = (Screen.width - _bannerRect.Value.width) / 2;
			float top = _pos == BannerPos.Bottom ? 0 : Screen.height - _bannerRect.Value.height;
			return new Rect(left, top, _bannerRect.Value.width, _bannerRect.Value.height);
		}
	}
}
