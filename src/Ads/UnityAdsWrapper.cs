/*
 * Adapts the static Unity Ads Advertisement API to IFullScreenAd. Init only initialises on
 * platforms the SDK supports and logs otherwise. ShowAd raises opened at once, then in the SDK
 * result callback raises closed and passes the caller a translated AdResult.
 */
using System;
using UnityEngine.Advertisements;

namespace Ads
{
	public class UnityAdsWrapper : IFullScreenAd
	{
		public event Notification OnAdOpened;
		public event Notification OnAdClosed;

		private ShowOptions _options;

		public bool IsAvailable()
		{
			return Advertisement.isReady();
		}

		public void Init(string adId)
		{
			Advertisement.debugLevel = Advertisement.DebugLevel.Warning;
			if (Advertisement.isSupported)
			{
				Advertisement.allowPrecache = true;
				Advertisement.Initialize(adId, false);
			}
			else
				UnityEngine.Debug.Log("Platform not supported");
		}
		/// <summary>
		/// The incentivised flag is not used; every show goes through the same call.
		/// </summary>
		public void ShowAd(Action<AdResult> callback, bool incentivised)
		{
			if (OnAdOpened != null) OnAdOpened.Invoke();
			var options = new ShowOptions();
			options.pause = true;
			options.resultCallback = result =>
			{
				UnityEngine.Debug.Log("Result : " + result);
				if (OnAdClosed != null) OnAdClosed.Invoke();
				var translated = TranslateResult(result);
				if (callback != null) callback.Invoke(translated);
			};

			Advertisement.Show(null, options);
		}

		private AdResult TranslateResult(ShowResult result)
		{
			switch (result)
			{
				case ShowResult.Failed:
					return AdResult.Failed;
				case ShowResult.Finished:
					return AdResult.Finished;
				case ShowResult.Skipped:
					return AdResult.Skipped;
				// Any ShowResult not listed above counts as a failure, so callers only ever see
				// Failed, Finished or Skipped.
				default:
					return AdResult.Failed;
			}
		}
	}
}
