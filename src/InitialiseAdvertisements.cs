/*
 * Initialises the interstitial, video and banner ad units on Awake, with automatic interstitials
 * set to frequencies 6 and 4.
 */
using UnityEngine;
using Ads;

public class InitialiseAdvertisements : MonoBehaviour
{
    void Awake()
    {
        AdVendor.Interstitial.Init();
        AdVendor.SetupAutoInterstitial(intFreq: 6, vidFreq: 4);
        AdVendor.Video.Init();
        AdVendor.Banner.Init(false);
    }
}
