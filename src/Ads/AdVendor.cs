/*
 * Static entry point that holds one shared Video, Banner and Interstitial and, once
 * SetupAutoInterstitial has run, counts calls to UpdateAutoIntAndPlay. Only every intFreq-th call
 * tries an ad, and a video takes that slot on every vidFreq-th of those tries.
 */
using Ads;
using UnityEngine;

namespace Ads    
{
	public static class AdVendor
	{
		public static Video Video = new Video();
		public static Banner Banner = new Banner();
		public static Interstitial Interstitial = new Interstitial();

		private static int _intFreq;
		private static int _vidFreq;
		private static int _adOpportunities = 0;

		public static bool UseAutoAds { get; set; }

		public static void SetupAutoInterstitial(int intFreq, int vidFreq)
		{
			_intFreq = intFreq;
			_vidFreq = vidFreq;
			UseAutoAds = true;
		}

		public static bool UpdateAutoIntAndPlay()
		{
			if (!UseAutoAds) return false;
			_adOpportunities++;
			if (_adOpportunities % _intFreq != 0)
			{
				return false;
			}
			// With intFreq 3 and vidFreq 2, call 6 gives 6/3=2 and 2%2==0, so a video is tried
			// first; call 3 gives 1, so only an interstitial is tried.
			if ((_adOpportunities / _intFreq) % _vidFreq == 0 && Video.IsAvailable(true))
			{
				Video.Launch();
				return true;
			}
			if (Interstitial.IsAvailable())
			{
				Interstitial.Launch();
				return true;
			}

			Debug.Log("Tried to show an ad but none were available");
			return false;
		}
	}
}
