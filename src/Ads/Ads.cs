namespace Ads
{
	public delegate void Notification();

	public enum AdResult
	{
		Failed, Skipped, Finished, NoneAvailable
	}

	public interface IFullScreenAd
	{
		event Notification OnAdOpened;
		event Notification OnAdClosed;
		bool IsAvailable();
		void Init(string adId);
		void ShowAd(System.Action<AdResult> callback = null, bool incentivised = false);
	}
}
