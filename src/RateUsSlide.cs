/*
 * Logs when the rate-app slide is shown and clicked. Rate stores a RatedGame flag in PlayerPrefs
 * and opens the app's store page.
 */
using UnityEngine;
using BitAnalytics;

public class RateUsSlide : MonoBehaviour {

	public void Rate(){
		Debug.Log("Rater app here");
		Analytics.Event("Slides:RateApp:Clicked");
		PlayerPrefs.SetInt("RatedGame", 1);
		AudioManager.PlaySound(SoundFX.Button);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
	}

	void OnEnable () {
		Analytics.Event("Slides:RateApp:Shown");
	}
}
