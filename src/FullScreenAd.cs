/*
 * Shows a random full-screen ad image at most once per app run, using a PlayerPrefs launch counter
 * to decide whether to show one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenAd : MonoBehaviour 
{
	public Image ad;
	public Sprite[] ads;
	public string[] links;
	private int _index;

	static bool shownThisrun = false;

	void Start()
	{
		if(shownThisrun == true) { return; }
		shownThisrun = true;

		if (!PlayerPrefs.HasKey("FullScreenShows"))
		{
			PlayerPrefs.SetInt("FullScreenShows", 0);
		}
		else
		{
			int numShows = PlayerPrefs.GetInt("FullScreenShows");
			PlayerPrefs.SetInt("FullScreenShows", numShows + 1);

			// The counter is read before it is incremented. The first run only creates the key;
			// after that, read values 0, 4, 8… skip the ad, while 1, 2 and 3 show it.
			if(numShows % 4 != 0)
			{
				SetAd(Random.Range(0, ads.Length));
			}
		}
	}

	void SetAd(int index)
	{
		ad.sprite = ads[index];
		ad.enabled = true;
		_index = index;
	}

	public void Close()
	{
		ad.enabled = false;
	}

	public void GoTo()
	{
		// links must line up with ads by index, since _index comes from SetAd.
		Application.OpenURL(links[_index]);
	}
}
