/*
 * Holds a fixed table of four promotions and picks one by index or at random to pass to
 * CrossPromoUi.Show. Each entry pairs a sprite resource name with per-platform store URLs, and
 * fields for unused platforms are left as string.Empty. CrossPromoUi reads only resource and,
 * through GetPlatformUrl, urlAndroid. Both Show helpers do nothing visible when no panel can be
 * found in the scene, because CrossPromoUi.Show returns early.
 */
using UnityEngine;

public static class CrossPromotions
{
    /// <summary>
    /// CrossPromoUi passes each resource value to Resources.Load&lt;Sprite&gt;, so it must be the
    /// path of a sprite under a Resources folder.
    /// </summary>
    private static CrossPromotion[] _promotions = new[]
    {
        new CrossPromotion() { 
            name = "Sky Hoppers",
            resource = "C_SkyHoppers",

            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers",

            urlIos = "https://itunes.apple.com/app/id1057391061",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers",
            urlWeb = string.Empty,

            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,

            urlOsx = string.Empty,
            urlWindows = string.Empty
        },
        new CrossPromotion() {
            name = "Forest Home",
            resource = "C_ForestHome",

            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.foresthome",

            urlIos = "https://itunes.apple.com/us/app/forest-home/id959810908",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.foresthome",
            urlWeb = string.Empty,

            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,

            urlOsx = string.Empty,
            urlWindows = string.Empty
        },
        new CrossPromotion() {
            name = "Mini Motor Racing",
            resource = "C_MiniMotorRacing",

            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.minimoto",

            urlIos = "https://itunes.apple.com/us/app/mini-motor-racing/id426860241",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.minimoto",
            urlWeb = string.Empty,

            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,

            urlOsx = string.Empty,
            urlWindows = string.Empty
        },
        new CrossPromotion() {
            name = "Mini Motor WRT",
            resource = "C_MiniMotorWRT",

            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.wrt",

            urlIos = "https://itunes.apple.com/us/app/mini-motor-racing-wrt/id938559570",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.wrt",
            urlWeb = string.Empty,

            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,

            urlOsx = string.Empty,
            urlWindows = string.Empty
        }
    };

    /// <summary>
    /// Gets the promotion.
    /// </summary>
    /// <returns>The promotion.</returns>
    /// <param name="index">Index.</param>
    public static CrossPromotion GetPromotion(int index)
    {
        // Guards the empty table by returning a default struct. Its null resource makes
        // CrossPromoUi.Show skip it.
        if (_promotions.Length <= 0)
            return new CrossPromotion();

        // Out-of-range indexes are clamped. With four entries, -3 becomes 0 and 7 becomes 3, so
        // any int selects a real promotion.
        index = Mathf.Clamp(index, 0, _promotions.Length - 1);
        return _promotions[index];
    }

    /// <summary>
    /// Gets the random promotion.
    /// </summary>
    /// <returns>The random promotion.</returns>
    public static CrossPromotion GetRandomPromotion()
    {
        // The int overload of Random.Range excludes its upper bound, so with four entries this
        // yields 0 to 3, each equally likely.
        return GetPromotion(Random.Range(0, _promotions.Length));
    }

    /// <summary>
    /// Gets the available amount.
    /// </summary>
    /// <returns>The available amount.</returns>
    public static int GetAvailableAmount()
    {
        return _promotions.Length;
    }

    public static void Show(int index)
    {
        CrossPromoUi.Show(GetPromotion(index));
    }

    public static void ShowRandom()
    {
        CrossPromoUi.Show(GetRandomPromotion());
    }
}
