/*
 * Front end for video ads with two mediators, picked by the incentivised flag. The incentivised
 * mediator holds Unity Ads and Vungle, and the non-incentivised one holds Vungle and a Google
 * video interstitial. Init must run before Launch or IsAvailable report anything. Launch reports
 * NoneAvailable through the callback when its mediator has nothing ready, and otherwise shows a
 * randomly picked available service.
 */
using System;
using UnityEngine;

namespace Ads
{
	public class Video
	{
		private FullscreenAdMediator _incentivisedMediator = new FullscreenAdMediator();
		private FullscreenAdMediator _interstitialMediator = new FullscreenAdMediator();

		private ToggleAudio toggleMusic;
		private ToggleAudio toggleSfx;
		private IsAudioOn musicIsOn;
		private IsAudioOn sfxIsOn;
		private bool activateMusicOnExit;
		private bool activateSfxOnExit;

		public void Init()
		{
			_incentivisedMediator.AddService(new FullScreenService(new UnityAdsWrapper(), "YOUR_UNITY_ADS_ANDROID_GAME_ID", "YOUR_UNITY_ADS_IOS_GAME_ID"));
			FullScreenService vungle = new FullScreenService(new VungleFullScreenAdsWrapper(), "YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
			_incentivisedMediator.AddService(vungle);
			// Both mediators hold this same Vungle wrapper, so the Initialise calls below init it
			// twice and the AssignEvents calls hook handlers to it twice.
			_interstitialMediator.AddService(vungle);
			_interstitialMediator.AddService(new FullScreenService(
				new GoogleInterstitialAdsWrapper(),
				"YOUR_ADMOB_VIDEO_INTERSTITIAL_ID",
				"YOUR_ADMOB_VIDEO_INTERSTITIAL_IOS_ID")
				);
			_incentivisedMediator.Initialise();
			_interstitialMediator.Initialise();
			_incentivisedMediator.AssignEvents(OnAdOpened, OnAdClosed);
			_interstitialMediator.AssignEvents(OnAdOpened, OnAdClosed);
		}

		public void SetAudioDelegates(ToggleAudio toggleMusic, ToggleAudio toggleSfx, IsAudioOn musicChecker, IsAudioOn sfxChecker)
		{
			this.toggleMusic = toggleMusic;
			this.toggleSfx = toggleSfx;
			musicIsOn = musicChecker;
			sfxIsOn = sfxChecker;
		}

		private void OnAdOpened()
		{
			//nop
		}

		private void OnAdClosed()
		{
			//nop
		}

		public void Launch(Action<AdResult> callback = null, bool incentivised = false)
		{
			var mediator = incentivised ? _incentivisedMediator : _interstitialMediator;
			if (!mediator.IsAvailable())
			{
				if (callback != null) callback.Invoke(AdResult.NoneAvailable);
				return;
			}
			// Availability was checked just above, so SelectService has at least one service to
			// choose from here.
			var service = mediator.SelectService();
			service.ShowAd(callback, incentivised);
		}

		public bool IsAvailable(bool incentivised)
		{
			return incentivised ? _incentivisedMediator.IsAvailable() : _interstitialMediator.IsAvailable();
		}
	}
}
