using System;
using Ads;
using UnityEngine;

/// <summary>
/// Full-screen IMGUI interstitial that persists across scene loads. ShowInterstitial turns it on
/// and stores the callback. While it is showing, OnGUI draws a screen-sized box with an X button at
/// the top right. Pressing X hides the box and reports Finished.
/// </summary>
public class OnGuiInterstitial : MonoBehaviour
{
    private bool showing;

    private void Start()
    {
        DontDestroyOnLoad(this);
    }

    private Action<AdResult> cachedCallback;

    public void ShowInterstitial(Action<AdResult> callback)
    {
        showing = true;
        cachedCallback = callback;
    }

    void OnGUI()
    {
        if (!showing) return;
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "I'm an interstitial");
        if (GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.05f, Screen.width * 0.1f, Screen.height * 0.1f),
            "X"))
        {
            showing = false;
            if (cachedCallback != null) cachedCallback.Invoke(AdResult.Finished);
        }
    }
}
