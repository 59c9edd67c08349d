/*
 * Logs when the remove-ads slide is shown. On tap it logs two events and opens the store through
 * the scene's EndScreen.
 */
using UnityEngine;
using BitAnalytics;

public class RemoveAdsSlide : MonoBehaviour {

	public void GoToStore(){
		Analytics.Event("Tapped Remove Ads");
		Analytics.Event("Slides:RemoveAds:Clicked");
		FindObjectOfType<EndScreen>().Store();
	}

	void OnEnable () {
		Analytics.Event("Slides:RemoveAds:Shown");
	}
}
