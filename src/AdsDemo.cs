/*
 * MonoBehaviour test panel that draws one IMGUI row per ad service, where a maintainer can init a
 * service, see whether it is available and show it. Banner rows can also hide the banner and
 * preview its size. Start picks the list that is drawn. OnGUI sizes the panel from the row count
 * and dispatches each row by its runtime type. Each row holds its own wrapper instance and id, so
 * each service is initialised on its own.
 */
using System.Collections.Generic;
using Ads;
using UnityEngine;

public class AdsDemo : MonoBehaviour
{
    /// <summary>
    /// Two rows can share an id but never a wrapper object, so each Init button inits only its own
    /// row.
    /// </summary>
    private List<AdServiceDisplay> AdServices = new List<AdServiceDisplay>
    {
        new FullScreenDisplay("Unity Inc", new UnityAdsWrapper(), "YOUR_UNITY_ADS_TEST_GAME_ID"),
        new FullScreenDisplay("Vungl Inc", new VungleFullScreenAdsWrapper(), "YOUR_VUNGLE_ANDROID_APP_ID"),
        new BannerDisplay("Google Banner", new GoogleBannerAdsWrapper(), "YOUR_ADMOB_BANNER_ID"),
        new FullScreenDisplay("Google Img",
            new GoogleInterstitialAdsWrapper(), "YOUR_ADMOB_IMAGE_INTERSTITIAL_ID"),
        new FullScreenDisplay("Google Vid",
            new GoogleInterstitialAdsWrapper(), "YOUR_ADMOB_VIDEO_INTERSTITIAL_ID"),
        new FullScreenDisplay("Vungle Int", new VungleFullScreenAdsWrapper(), "YOUR_VUNGLE_ANDROID_APP_ID")
    };

    private List<AdServiceDisplay> EditorServices = new List<AdServiceDisplay>
    {
        new FullScreenDisplay("Editor Inc", new EditorIncentivisedAds(), string.Empty),
        new BannerDisplay("Editor Banner", new EditorBannerAds(), string.Empty),
        new FullScreenDisplay("Editor INt", new EditorInterstitialAds(), string.Empty)
    };

    /// <summary>
    /// Empty until Start assigns a list; with zero rows the panel has no height and the loop draws
    /// no buttons.
    /// </summary>
    private List<AdServiceDisplay> Services = new List<AdServiceDisplay>();

    void Start()
    {
        Services = AdServices;
    }

    void OnGUI()
    {
        //setup background
        float height = Mathf.Min(Screen.height * 0.08f * Services.Count,Screen.height*0.8f);
        // The height above is 8% of screen height per row, capped at 80%: 6 rows on a 1000 px
        // screen give 480, and 12 rows give 800 instead of 960.
        var mainRect = new Rect(Screen.width * 0.05f, Screen.height * 0.1f, Screen.width * 0.9f, height);
        float spacing = Screen.width * 0.01f;
        // The background box extends one spacing beyond the panel on every side, to frame the
        // rows.
        var boxRect = new Rect(mainRect.x - spacing, mainRect.y - spacing, mainRect.width + 2 * spacing, mainRect.height + 2 * spacing);
        GUI.Box(boxRect, string.Empty);
        //build buttons
        for (int i = 0; i < Services.Count; i++)
        {
            // Rows split the panel evenly but are never taller than 8% of the screen; 12 rows in
            // 800 px get 66.7 each, less the spacing gap.
            float bHeight = Mathf.Min(mainRect.height / Services.Count, Screen.height * 0.08f);
            float bTop = mainRect.y + i * bHeight;
            var box = new Rect(mainRect.x, bTop, mainRect.width, bHeight - spacing);
            // Dispatch is by runtime type, so an entry of any other AdServiceDisplay subtype draws
            // no buttons.
            if (Services[i] is FullScreenDisplay)
            {
                CreateFullScreenButton(box, Services[i] as FullScreenDisplay);
            }
            else if(Services[i] is BannerDisplay)
            {
                CreateBannerButton(box, Services[i] as BannerDisplay);
            }
        }
    }

    private void CreateBannerButton(Rect box, BannerDisplay display)
    {
        float spacing = box.width * 0.01f;
        float height = box.height;
        float top = box.y;
        // Six equal buttons with five gaps: a 900 px row gives spacing 9 and buttons (900-45)/6 =
        // 142.5 wide.
        float widthButton = (box.width-5 * spacing) / 6;
        //name button
        GUI.Button(new Rect(box.x, top, widthButton, height), display.name);
        //init button
        if (GUI.Button(new Rect(box.x + spacing + widthButton, top, widthButton, height), "Init"))
        {
            // Demo banners always load hidden at the bottom and stay so until Show is pressed.
            display.service.Init(display.id,false,BannerPos.Bottom);
        }
        //availibleButton
        GUI.Button(new Rect(box.x + (spacing + widthButton) * 2, top, widthButton, height),
            "Is Available:\n" + display.service.IsAvailable());
        //show button
        if (GUI.Button(new Rect(box.x + (spacing + widthButton) * 3, top, widthButton, height), "Show"))
        {
            display.service.Show();
        }
        //hide button
        if (GUI.Button(new Rect(box.x + (spacing + widthButton) * 4, top, widthButton, height), "Hide"))
        {
            display.service.Hide();
        }
        //preview button
        if (GUI.RepeatButton(new Rect(box.x + (spacing + widthButton) * 5, top, widthButton, height), "Preview"))
        {
            // RepeatButton returns true only while it is held, so the preview box only shows while
            // the button is pressed; its y is moved to the screen bottom, whatever position
            // BannerSize reported.
            var rect = display.service.BannerSize();
            rect.y = Screen.height - rect.height;
            GUI.Box(rect,"banner - DPI:"+Screen.dpi + " RECT: "+rect);
        }
    }

    private void CreateFullScreenButton(Rect box, FullScreenDisplay display)
    {
        float spacing = box.width * 0.01f;
        float height = box.height;
        float top = box.y;
        // Four equal buttons with three gaps fill the row.
        float widthButton = (box.width - 3*spacing) / 4;
        //name button
        GUI.Button(new Rect(box.x, top, widthButton, height), display.name);
        //init button
        if (GUI.Button(new Rect(box.x + spacing + widthButton, top, widthButton, height), "Init"))
        {
            // Inits this row's own wrapper with the id it was built with.
            display.service.Init(display.id);
        }
        //availibleButton
        GUI.Button(new Rect(box.x + (spacing + widthButton) * 2, top, widthButton, height),
            "Is Available:\n" + display.service.IsAvailable());
        //show button
        if (GUI.Button(new Rect(box.x + (spacing + widthButton) * 3, top, widthButton, height), "Show"))
        {
            display.service.ShowAd();
        }
    }
}

/// <summary>
/// Common base so that both row kinds fit in one list; it carries only the row label.
/// </summary>
internal class AdServiceDisplay
{
    public string name;
}

/// <summary>
/// Row for a banner service, holding the service and the ad id passed to its Init.
/// </summary>
internal class BannerDisplay : AdServiceDisplay
{
    public IBannerAd service;
    public string id;

    public BannerDisplay(string name, IBannerAd service, string id)
    {
        this.name = name;
        this.service = service;
        this.id = id;
    }
}

/// <summary>
/// Row for a full-screen service, holding the service and the id passed to its Init.
/// </summary>
internal class FullScreenDisplay:AdServiceDisplay
{
    public IFullScreenAd service;
    public string id;


    public FullScreenDisplay(string name, IFullScreenAd service, string id)
    {
        this.name = name;
        this.service = service;
        this.id = id;
    }
}
