using UnityEngine;

namespace Ads
{
	public enum BannerPos
	{
		Bottom, Top
	}

	public interface IBannerAd
	{
		event Notification OnBannerShown;
		event Notification OnBannerHidden;
		bool IsAvailable();
		void Init(string adId, bool showOnLoad, BannerPos pos);
		void Show();
		void Hide();
		Rect BannerSize();
	}
}
