/*
 * Adapts Vungle's static start and end events to IFullScreenAd. The adCurrentyOpened flag lets
 * each ad raise opened once, and closed only after opened. The callback that ShowAd stores is
 * invoked with Finished once when the ad closes, then cleared.
 */
using System;
using UnityEngine;

namespace Ads
{
	public class VungleFullScreenAdsWrapper : IFullScreenAd
	{
		public event Notification OnAdOpened;
		public event Notification OnAdClosed;

		private int failedLoads;
		private Action<AdResult> cachedCallback;
		private bool adCurrentyOpened;

		public bool IsAvailable()
		{
			return Vungle.isAdvertAvailable();
		}

		public void Init(string adId)
		{
			Vungle.init(adId, string.Empty);
			Vungle.onAdStartedEvent += AdOpened;
			Vungle.onAdEndedEvent += AdClosed;
		}

		private void AdClosed()
		{
			if (!adCurrentyOpened) return;
			if (OnAdClosed != null) OnAdClosed.Invoke();
			if (cachedCallback != null) cachedCallback.Invoke(AdResult.Finished);
			cachedCallback = null;
			adCurrentyOpened = false;
		}

		private void AdOpened()
		{
			if (adCurrentyOpened) return;
			if (OnAdOpened != null) OnAdOpened.Invoke();
			adCurrentyOpened = true;
		}

		public void ShowAd(Action<AdResult> callback, bool incentivised)
		{
			cachedCallback = callback;
			Vungle.playAd(incentivised);
		}
	}
}
