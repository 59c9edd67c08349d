/*
 * Static Vungle surface: as written, no advert is ever available, and init and playAd do nothing.
 */
namespace Ads{
internal class Vungle{
	public static event Notification onAdStartedEvent;

	public static event Notification onAdEndedEvent;

	public static bool isAdvertAvailable ()
	{
		return false;
	}

	public static void playAd (bool incentivised)
	{
	}

	public static void init (string adId, string empty)
	{
	}
}
}
