using UnityEngine;
using Ads;

public class InitialiseAdvertisements : MonoBehaviour
{
    void Awake()
    {
        AdVendor.Interstitial.Init();
        AdVendor.SetupAutoInterstitial(authorityCooldown: 6, maxAppsFlyerInARow: 4);
        AdVendor.Video.Init();
    }
}
