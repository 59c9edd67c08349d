/*
 * Editor rewarded ad: Init creates a GameObject with an OnGuiVideoAd countdown, and ShowAd raises
 * opened at once, then raises closed and forwards the result when the video reports back. Init
 * must run before ShowAd, since _guiVid is only assigned there.
 */
using System;
using UnityEngine;

namespace Ads
{
	public class EditorIncentivisedAds:IFullScreenAd
	{
		private bool _initialised;
		private OnGuiVideoAd _guiVid;

		public event Notification OnAdOpened;
		public event Notification OnAdClosed;

		public bool IsAvailable()
		{
			return _initialised;
		}

		public void Init(string adId)
		{
			_initialised = true;
			GameObject go = new GameObject("GUI Interstitial Ad");
			_guiVid = go.AddComponent<OnGuiVideoAd>();
		}

		public void ShowAd(System.Action<AdResult> callback, bool incentivised)
		{
			if (OnAdOpened != null) OnAdOpened.Invoke();
			_guiVid.ShowVideo(result =>
			{
				if (OnAdClosed != null) OnAdClosed.Invoke();
				if (callback != null) callback.Invoke(result);
			});
		}

	}
}
