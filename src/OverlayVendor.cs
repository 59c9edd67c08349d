using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;

/// <summary>
/// Child of the game over screen: when it first opens after a game over, shows the slides of the progression table for the
/// games played, and once past the table its own pick among the slides that apply.
/// </summary>
public class OverlayVendor : MonoBehaviour
{
    const int PicksAfterProgression = 2;

    /// <summary>
    /// One slide object per OverlayType, in the enum's order.
    /// </summary>
    public GameObject[] slides;

    bool _picked;

    void Awake()
    {
        StateMachine.OnGameOver += NewGameOver;
    }

    void OnDestroy()
    {
        StateMachine.OnGameOver -= NewGameOver;
    }

    void NewGameOver()
    {
        _picked = false;
    }

    void OnEnable()
    {
        // Once per game over: back from Settings, the Store or the prize screen, no slide shows or counts again.
        if (_picked)
        {
            return;
        }
        _picked = true;

        for (int i = 0; i < slides.Length; i++)
        {
            slides[i].SetActive(false);
        }

        foreach (OverlayType type in PickOverlays())
        {
            Debug.Log("Showing overlay: " + type);
            slides[(int)type].SetActive(true);
        }
    }

    public void SlideOutOverlays()
    {
        for (int i = 0; i < slides.Length; i++)
        {
            slides[i].SetActive(false);
        }
    }

    List<OverlayType> PickOverlays()
    {
        List<OverlayType> picked = new List<OverlayType>();

        if (Progression.HasDeterminedOverlays)
        {
            picked.AddRange(Progression.GetCurrentOverlays());
        }
        else
        {
            List<OverlayType> options = new List<OverlayType>((OverlayType[])Enum.GetValues(typeof(OverlayType)));
            options.RemoveAll(type => !Applies(type));

            while (picked.Count < PicksAfterProgression && options.Count > 0)
            {
                int pick = UnityEngine.Random.Range(0, options.Count);
                picked.Add(options[pick]);
                options.RemoveAt(pick);
            }
        }

        if (HammerList.PreviewingHammer && !picked.Contains(OverlayType.OfferOverlay))
        {
            picked.Add(OverlayType.OfferOverlay);
        }

        picked.RemoveAll(type => !Applies(type));
        return picked;
    }

    /// <summary>
    /// Whether the slide can do its job now.
    /// </summary>
    bool Applies(OverlayType type)
    {
        int unowned = HammerList.Instance.UnownedHammers().Count;

        switch (type)
        {
            case OverlayType.HammerPreviewOverlay:
                return unowned >= 3 && !HammerList.PreviewingHammer;
            case OverlayType.OfferOverlay:
            case OverlayType.PrizeWon:
                return unowned >= 1;
            case OverlayType.EarnCoins:
                return !StateMachine.WatchedAd;
            case OverlayType.RateApp:
                return PlayerPrefs.GetInt("RatedGame") != 1;
            case OverlayType.RemoveAds:
                return UserAssistant.LocalUser.showAds;
            default:
                return true;
        }
    }
}
