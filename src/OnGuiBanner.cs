/*
 * Persistent IMGUI component that draws the editor banner's rect each frame while that banner is
 * marked showing. Init must run before the first OnGUI.
 */
using Ads;
using UnityEngine;

public class OnGuiBanner : MonoBehaviour
{
	private EditorBannerAds _banner;

	public void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Init(EditorBannerAds banner)
	{
		_banner = banner;
	}

	void OnGUI()
	{
		if (!_banner.isShowing) return;
		var box = _banner.BannerSize();
		GUI.Box(box, "I'm an advert yo, buy my shit "+box.height);

	}
}
