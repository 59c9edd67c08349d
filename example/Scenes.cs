using System.Linq;
using Unibill;
using UnityEngine;

/// <summary>
/// The game's scenes in build order (Splash, Loader, Game, Demo) and the store's catalogue.
/// </summary>
public static class Scenes
{
    /// <summary>One product id per hammer; the first (the starter hammer) is not sold.</summary>
    public static readonly string[] HammerIds = Enumerable.Range(0, 12).Select(i => "hammer_" + i).ToArray();

    static bool _registered;

    public static void Register()
    {
        if (_registered)
        {
            return;
        }
        _registered = true;

        for (int i = 1; i < HammerIds.Length; i++)
        {
            Unibiller.Catalogue.Add(new PurchasableItem(HammerIds[i], i < 8 ? "$0.99" : "$1.99", "USD"));
        }

        EngineHost.AddScene("Splash", Splash);
        EngineHost.AddScene("Loader", Loader);
        EngineHost.AddScene("Game", GameScene.Build);
        EngineHost.AddScene("Demo", Demo);
    }

    static void Splash()
    {
        var fix = Wiring.Add<IosSplashFix>("IosSplashFix");
        fix.androidSplash = Wiring.Obj("AndroidSplash", fix.gameObject, active: false);
        fix.iosSplash = Wiring.Obj("IosSplash", fix.gameObject, active: false);
    }

    /// <summary>Loads once per launch: sign-in, server and login, billing, ads, the sound player.</summary>
    static void Loader()
    {
        Wiring.Add<ServerInitialization>("ServerInitialization");
        Wiring.Add<PurchasingInitialiser>("PurchasingInitialiser");
        Wiring.Add<InitialiseAdvertisements>("InitialiseAdvertisements");
        Wiring.Add<AudioManager>("AudioManager");
    }

    static void Demo()
    {
        Wiring.Add<AdsDemo>("AdsDemo");
        Wiring.Add<PurchasingDemo>("PurchasingDemo");
    }
}
