/*
 * Builds the Game scene by creating GameObjects, attaching the game's components and wiring their
 * fields to one another, to three Bezier paths and to prefabs made here. Each top-level object is
 * collected in a roots list, while the prefabs (hammers, balls, maps, cart, hand, coin, present)
 * are kept apart. The screens and popups are inactive children of one Canvas. Once everything is
 * wired, Fill runs over every root and prefab to give fields still left unset a value, so explicit
 * assignments must come before that last step. The state machine's screen list is read from the
 * canvas, so all UIState screens must exist before it is built.
 */
using System.Collections.Generic;
using System.Linq;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The Game scene in world units: an orthographic camera of half height 5.4 at the origin, the
/// castle on the left, the slope rising from it to the far end on the right (off screen), the
/// hammer turning about a pivot above the slope near the castle, balls dropping from above the
/// right half. Screens and popups start inactive; the state machine and Popups show them.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The hammer object is placed here, and the store's buy button follows this same transform
    /// through BuyButtonPositioner.
    /// </summary>
    static readonly Vector3 HammerPivot = new Vector3(-4.5f, -0.5f, 0);

    public static void Build()
    {
        // Every top-level object must be added here; the closing loop only runs Fill on these
        // roots and on the prefab list, so an object left out keeps whatever null fields it has.
        var roots = new List<GameObject>();

        // Camera
        var camObj = Obj("MainCamera", null, 0, 0);
        // At z = -10 the camera sits behind the z = 0 plane that all scene objects are built on.
        camObj.transform.position = new Vector3(0, 0, -10);
        // Unity's Camera.main looks up the camera by this tag.
        camObj.tag = "MainCamera";
        var cam = camObj.AddComponent<Camera>();
        cam.orthographicSize = 5.4f;
        // Curve takes (time, value) pairs, so this is a straight ramp from (0,0) to (1,1).
        camObj.AddComponent<MainCamera>().motion = Curve(0, 0, 1, 1);
        roots.Add(camObj);

        // Paths: the slope balls roll on (0 at the castle, 1 at the far end), the arc they fly
        // along when knocked back hard, the row the store lays hammers on.
        var slope = Spline("Slope", new Vector3(-7.5f, -3, 0), new Vector3(-5, -3, 0), new Vector3(-2.5f, -3, 0), new Vector3(0, -2.8f, 0),
            new Vector3(3, -2.6f, 0), new Vector3(6, -2.1f, 0), new Vector3(10, -1.6f, 0));
        // The slope has 7 control points: the points of two cubic curves joined at (0,-2.8).
        slope.gameObject.AddComponent<Slope>();
        Add<BezierDebug>("BezierDebug", slope.gameObject).spline = slope;
        var fly = Spline("FlyPath", new Vector3(-7.5f, -3, 0), new Vector3(-5, 0, 0), new Vector3(-2.5f, 1.5f, 0), new Vector3(0, 2, 0),
            new Vector3(3, 2.5f, 0), new Vector3(6, 1.5f, 0), new Vector3(10, -1.6f, 0));
        fly.gameObject.AddComponent<FlyPath>();
        // This path has four points, so it is a single cubic curve; all its points lie at y =
        // -0.5, 10 units apart.
        var storePath = Spline("StorePath", new Vector3(-7, -0.5f, 0), new Vector3(3, -0.5f, 0), new Vector3(13, -0.5f, 0), new Vector3(23, -0.5f, 0));
        var curve = Add<BezierCurve>("BezierCurve");
        // Reset is an editor message, so it is called here directly.
        curve.Reset();
        roots.AddRange(new[] { slope.gameObject, fly.gameObject, storePath.gameObject, curve.gameObject });

        // Prefabs
        GameObject[] hammers = Enumerable.Range(0, Scenes.HammerIds.Length).Select(HammerPrefab).ToArray();
        // The order of this array matters: balls[1] (medium) is the ball that the tutorial and the
        // store demo use. A heavier ball gets a larger radius and a smaller displacement factor.
        GameObject[] balls =
        {
            BallPrefab("ball_light", BallType.Light, 0.4f, 1f),
            BallPrefab("ball_medium", BallType.Medium, 0.5f, 0.75f),
            BallPrefab("ball_heavy", BallType.Heavy, 0.6f, 0.5f),
        };
        GameObject cart = CartPrefab();
        var hand = EngineHost.Prefab("TutorialHand");
        hand.AddComponent<Animator>();
        GameObject[] maps = { MapPrefab("Map1", StabilityAchievements.BirdWatching), MapPrefab("Map2", StabilityAchievements.Coconuts) };

        // Hammer
        var hammerObj = Obj("Hammer");
        hammerObj.transform.position = HammerPivot;
        // A 270° turn about z starts the hammer pointing straight down from its pivot.
        hammerObj.transform.eulerAngles = new Vector3(0, 0, 270);
        var hammerLogic = hammerObj.AddComponent<HammerLogic>();
        // Curve pairs are (time, value): the power reaches 0.85 at 0.8, then climbs to 1 at 1.
        hammerLogic.powerCurve = Curve(0, 0, 0.8f, 0.85f, 1, 1);
        // The swing covers 0.9 of its motion by time 0.6 and eases in over the remaining 0.4.
        hammerLogic.swingMotion = Curve(0, 0, 0.6f, 0.9f, 1, 1);
        // The keys sit at times 1.5 and 2.5, not at 0 and 1, with values running from 0.9 to 1.1.
        hammerLogic.hammerSpeedBalance = Curve(1.5f, 0.9f, 2.5f, 1.1f);
        var hammerList = Add<HammerList>("HammerList");
        hammerList.hammers = hammers;
        roots.AddRange(new[] { hammerObj, hammerList.gameObject });

        // Castle
        var castle = Add<Castle>("Castle", null, -8.5f, -1.5f);
        castle.castle = Obj("CastleIntact", castle.gameObject);
        // Three damage states start inactive; CastleIntact is the only one of these children that
        // starts active.
        castle.castleStates = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            castle.castleStates[i] = Obj("CastleDamage" + i, castle.gameObject, active: false);
        }
        // Only the first damage state gets an Animator.
        castle.castleStates[0].AddComponent<Animator>();
        castle.flags = new GameObject[3];
        castle.flagParticles = new GameObject[3];
        castle.flagSprites = new SpriteRenderer[3];
        castle.flagPoleSprites = new SpriteRenderer[3];
        // The four flag arrays are parallel: index i in each one refers to Flag i.
        for (int i = 0; i < 3; i++)
        {
            // Flags sit at local x = -1 + i, which gives -1, 0 and 1, all 2.5 units above the
            // castle.
            var flag = Obj("Flag" + i, castle.gameObject, -1 + i, 2.5f);
            // Kinematic, so the flags are not moved by gravity or collisions unless code moves
            // them.
            flag.AddComponent<Rigidbody2D>().isKinematic = true;
            castle.flags[i] = flag;
            castle.flagSprites[i] = flag.AddComponent<SpriteRenderer>();
            castle.flagPoleSprites[i] = Add<SpriteRenderer>("Pole", flag);
            castle.flagParticles[i] = Obj("FlagParticles", flag, active: false);
        }
        roots.Add(castle.gameObject);

        // Map
        var map = Add<Map>("Map");
        map.maps = maps;
        map.hammer = hammerObj;
        map.castle = castle.gameObject;
        roots.Add(map.gameObject);

        // Spawner and tutorial
        var spawner = Add<Spawner>("Spawner");
        // The Spawner sits at the origin, so these local positions are also world positions: (0,6)
        // and (8,7), above the right half of the screen.
        spawner.leftEdge = Obj("LeftEdge", spawner.gameObject, 0, 6).transform;
        spawner.rightEdge = Obj("RightEdge", spawner.gameObject, 8, 7).transform;
        spawner.balls = balls;
        spawner.cart = cart;
        var tutorial = Add<TutorialHandler>("TutorialHandler");
        tutorial.Hand = hand;
        tutorial.spawner = spawner;
        // The medium ball from the balls array.
        tutorial.ball = balls[1];
        tutorial.hammer = hammerLogic;
        tutorial.spawnPos = Obj("SpawnPos", tutorial.gameObject, 4, 6).transform;
        tutorial.overlay = Add<SpriteRenderer>("Overlay", tutorial.gameObject);
        // The overlay exists from the start but does not draw until something enables it.
        tutorial.overlay.enabled = false;
        roots.AddRange(new[] { spawner.gameObject, tutorial.gameObject });

        // Sound, tracking and the rest of the small components
        var music = Obj("BackgroundAudio");
        var source = music.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("music");
        // The music clip loops for as long as the source plays.
        source.loop = true;
        music.AddComponent<BackgroundAudio>();
        roots.Add(music);
        roots.Add(Add<PlayTimeTracker>("PlayTimeTracker").gameObject);
        roots.Add(Add<loader>("loader").gameObject);
        var userView = Add<SerializedUser>("SerializedUser");
        userView.localUser = UserAssistant.LocalUser;
        // With no local user, both fields stay null here, and the final Fill then treats them like
        // any other unset field.
        userView.hammersOwned = UserAssistant.LocalUser?.hammersOwned.ToArray();
        roots.Add(userView.gameObject);

        // Screens
        var canvas = Add<Canvas>("Canvas");
        roots.Add(canvas.gameObject);
        var ui = canvas.gameObject;

        // Each screen is an inactive child of the canvas, named after its type.
        var home = UiState<MainMenu>(ui);
        // The game-service button starts hidden, and ToggleOnAndroid holds both platform icons as
        // its children.
        home.gameServiceBtn = Obj("GameServiceButton", home.gameObject, active: false);
        var platformIcon = home.gameServiceBtn.AddComponent<ToggleOnAndroid>();
        platformIcon.normalAsset = Obj("GameCenterIcon", home.gameServiceBtn);
        platformIcon.googleAsset = Obj("PlayGamesIcon", home.gameServiceBtn);

        var inGame = UiState<InGameUI>(ui);
        inGame.score = Label("Score", inGame.gameObject);
        inGame.highscore = Label("Top", inGame.gameObject);
        inGame.newRecord = Obj("NewRecord", inGame.gameObject, active: false);
        inGame.quest = Add<Animator>("QuestBanner", inGame.gameObject, active: false);
        // The objective label is a child of the quest banner, so it is hidden and shown along with
        // it.
        inGame.questObjective = Label("QuestObjective", inGame.quest.gameObject);

        var highscore = UiState<HighscoreScreen>(ui);
        highscore.highscore = Label("NewHighscore", highscore.gameObject);

        var store = UiState<HammerStore>(ui);
        store.placementTxt = Label("HammerNumber", store.gameObject);
        store.price = Label("HammerPrice", store.gameObject);
        store.removeAdTxt = Label("RemoveAdsText", store.gameObject);
        store.buyButton = Add<Animator>("BuyButton", store.gameObject);
        // In Unity, adding a RectTransform replaces the plain Transform that the new object was
        // created with.
        store.buyButton.gameObject.AddComponent<RectTransform>();
        var buyPlace = store.buyButton.gameObject.AddComponent<BuyButtonPositioner>();
        buyPlace.worldPos = hammerObj.transform;
        buyPlace.cam = cam;
        buyPlace.canvas = canvas;

        // HammerSelect is not under the canvas, so it is added to roots on its own.
        var select = Add<HammerSelect>("HammerSelect");
        select.path = storePath;
        select.cam = cam;
        select.hammer = hammerLogic;
        select.store = store;
        // Overshoots to 1.1 at time 0.7 before settling at 1.
        select.dropCurve = Curve(0, 0, 0.7f, 1.1f, 1, 1);
        // Runs from 1 down to 0, the reverse of the other curves.
        select.flingCurve = Curve(0, 1, 1, 0);
        select.ballPrefab = balls[1];
        select.ballSpawnPos = Obj("DemoBallSpawn", select.gameObject, -3, 6).transform;
        roots.Add(select.gameObject);

        var end = UiState<EndScreen>(ui);
        end.score = Label("GameOverScore", end.gameObject);
        end.highScore = Label("GameOverTop", end.gameObject);
        end.castle = castle;
        end.overlayVendor = Add<OverlayVendor>("OverlayVendor", end.gameObject);
        // The vendor's slides are its own children, and their order follows Slides.
        end.overlayVendor.slides = Slides(end.overlayVendor.gameObject);

        var prize = UiState<PrizeScreen>(ui);
        // The present prefab stays outside the scene until something instantiates it.
        prize.presentPrefab = PresentPrefab();
        prize.presentSpot = Obj("PresentSpot", prize.gameObject).transform;
        prize.coinsReveal = Obj("CoinsReveal", prize.gameObject, active: false);
        prize.coinsText = Label("PrizeCoins", prize.coinsReveal);
        var fountain = prize.coinsReveal.AddComponent<FireCoins>();
        fountain.particlesL = Add<ParticleSystem>("CoinsLeft", prize.coinsReveal);
        fountain.particlesR = Add<ParticleSystem>("CoinsRight", prize.coinsReveal);
        // The spinning coin turns at a speed of 90.
        Add<ActRotatorExample>("SpinningCoin", prize.coinsReveal).speed = 90;
        prize.hammerReveal = Obj("HammerReveal", prize.gameObject, active: false);
        prize.hammerReveal.AddComponent<PrizeHammer>();
        prize.hammerSpot = Obj("HammerSpot", prize.hammerReveal).transform;

        var options = UiState<Options>(ui);
        options.music = Label("Music", options.gameObject);
        options.soundEffects = Label("SoundEffects", options.gameObject);
        options.reminders = Label("Reminders", options.gameObject);
        options.flourishes = Label("Flourishes", options.gameObject);

        // No pause-screen field is set here, so all of them are left for Fill.
        UiState<PauseScreen>(ui);

        // Popups
        var popups = Add<Popups>("Popups", ui);
        // These five popups need no extra fields; the two that follow are wired first and then
        // appended.
        popups._popups = new List<Popup>
        {
            Popup<QuitPopup>(popups), Popup<GameServicePopup>(popups), Popup<ICloudPopup>(popups),
            Popup<PurchaseSucess>(popups), Popup<PurchaseFailed>(popups),
        };
        var reminders = Popup<RemindersPopup>(popups);
        reminders.timeRemaining = Label("ReminderTimeLeft", reminders.gameObject);
        var gift = Popup<FreeGiftPopup>(popups);
        gift.prize = prize;
        // The parent has a Popup component, so GiftSlide makes this slide active, unlike the
        // inactive one built under the vendor.
        gift.slide = GiftSlide("FreeGiftPopupSlide", gift.gameObject);
        popups._popups.AddRange(new Popup[] { reminders, gift });

        // After Popups: its register (built in Start) is ready when the state machine's Start
        // loads the launch gift popup.
        var machine = Add<StateMachine>("StateMachine");
        // The true argument includes inactive objects; every screen was created inactive, so
        // without it the list would be empty.
        Set(machine, "_uiSets", ui.GetComponentsInChildren<UIState>(true).ToList());
        roots.Add(machine.gameObject);

        // Coin counter (its coins fly in from carts), cross promotion, house ad, screen cover, the
        // present's camera
        var coinCounter = Add<CoinIndicator>("CoinIndicator", ui, 8.5f, 4.8f);
        coinCounter.coins = Label("Coins", coinCounter.gameObject);
        var coin = EngineHost.Prefab("coin");
        coin.AddComponent<SpriteRenderer>();
        coinCounter.gameObject.AddComponent<CartCoinVacuum>().coin = coin;

        var promo = Add<CrossPromoUi>("CrossPromoUi", ui, active: false);
        // _promo is set through Set because the field may be private.
        Set(promo, "_promo", Add<Image>("Promo", promo.gameObject));
        Add<CrossPromoStaticAssigner>("CrossPromoStaticAssigner", ui).promoUi = promo;

        var houseAd = Add<FullScreenAd>("FullScreenAd", ui);
        houseAd.ad = Add<Image>("HouseAd", houseAd.gameObject);
        houseAd.ad.enabled = false;
        // Ids run from 0 to GetAvailableAmount() - 1; if the amount is 0, every array below is
        // empty.
        var ownGames = Enumerable.Range(0, CrossPromotions.GetAvailableAmount()).Select(CrossPromotions.GetPromotion).ToArray();
        houseAd.ads = ownGames.Select(g => Resources.Load<Sprite>(g.resource)).ToArray();
        // ads[i] and links[i] come from the same promotion, so the two arrays stay index-aligned.
        houseAd.links = ownGames.Select(g => g.GetPlatformUrl()).ToArray();

        roots.Add(Obj("ScreenOverlay"));
        // roots[^1] is the ScreenOverlay object added on the line above.
        roots[^1].AddComponent<Image>();
        roots[^1].AddComponent<ScreenOverlay>();
        var presentCam = Obj("Cam3D", null, 100, 0);
        presentCam.AddComponent<Camera>();
        presentCam.AddComponent<Cam3D>();
        roots.Add(presentCam);

        foreach (var root in roots)
        {
            Fill(root);
        }
        // Prefabs are not roots, so they are filled separately. The present prefab is included
        // here because PresentPrefab made it outside the roots.
        foreach (var prefab in hammers.Concat(balls).Concat(maps).Concat(new[] { cart, hand, coin, prize.presentPrefab }))
        {
            Fill(prefab);
        }
    }

    /// <summary>
    /// Every screen gets a transition time of 0.3 and an exit time of 0.25.
    /// </summary>
    static T UiState<T>(GameObject canvas) where T : UIState
    {
        var screen = Add<T>(typeof(T).Name, canvas, active: false);
        screen.transitionTime = 0.3f;
        screen.exitTime = 0.25f;
        return screen;
    }

    static T Popup<T>(Popups popups) where T : Popup
    {
        return Add<T>(typeof(T).Name, popups.gameObject, active: false);
    }

    /// <summary>The game over screen's slides, one per OverlayType in the enum's order.</summary>
    static GameObject[] Slides(GameObject vendor)
    {
        var prizeWon = Add<PrizeWonSlide>("PrizeWonSlide", vendor, active: false);
        prizeWon.notAvailableText = Label("CoinsToGo", prizeWon.gameObject);

        var offer = Add<OfferSlide>("OfferSlide", vendor, active: false);
        offer.subText = Label("OfferText", offer.gameObject);
        offer.bonusText = Label("OfferBonus", offer.gameObject);
        offer.priceText = Label("OfferPrice", offer.gameObject);
        offer.defaultText = Color.white;
        offer.urgentText = new Color(1, 0.25f, 0.2f);

        var preview = Add<HammerPreviewSlide>("HammerPreviewSlide", vendor, active: false);
        // The three slots sit at x = -3, 0 and 3.
        preview.slots = Enumerable.Range(0, 3).Select(i => Obj("Slot" + i, preview.gameObject, -3 + 3 * i, 0).transform).ToArray();

        var quest = Add<QuestSlide>("QuestSlide", vendor, active: false);
        quest.singleText = Label("QuestText", quest.gameObject);
        quest.multiText1 = Label("QuestLine1", quest.gameObject);
        quest.multiText2 = Label("QuestLine2", quest.gameObject);
        quest.timeRemaining = Label("QuestTimeLeft", quest.gameObject);

        // The array order has to match the OverlayType order given in the summary above.
        var slides = new GameObject[]
        {
            prizeWon.gameObject,
            Add<RateUsSlide>("RateUsSlide", vendor, active: false).gameObject,
            offer.gameObject,
            preview.gameObject,
            GiftSlide("FreeGiftSlide", vendor).gameObject,
            Add<EarnCoinsSlide>("EarnCoinsSlide", vendor, active: false).gameObject,
            quest.gameObject,
            Add<RemoveAdsSlide>("RemoveAdsSlide", vendor, active: false).gameObject,
        };
        return slides;
    }

    static FreeGiftSlide GiftSlide(string name, GameObject parent)
    {
        // The slide is active only when its parent carries a Popup component: true under
        // FreeGiftPopup, false under the overlay vendor.
        var slide = Add<FreeGiftSlide>(name, parent, active: parent.GetComponent<Popup>() != null);
        slide.timeLeft = Label("GiftTimeLeft", slide.gameObject);
        slide.button = Add<Button>("CollectButton", slide.gameObject);
        slide.buttonCenter = slide.button.gameObject.AddComponent<Image>();
        return slide;
    }

    /// <summary>The 3D present: tapped, it scales open and tells the prize screen after a while.</summary>
    static GameObject PresentPrefab()
    {
        var root = EngineHost.Prefab("Present");
        var box = root.AddComponent<present>();
        box.handler = root.AddComponent<PresentHandler>();
        box.scaler = Add<Animator>("Scaler", root);
        box.warper = Add<Animator>("Warper", root);
        // The warper starts disabled, and the scaler is the only one of the two animators that
        // runs at first.
        box.warper.enabled = false;
        return root;
    }

    static Text Label(string name, GameObject parent)
    {
        return Add<Text>(name, parent);
    }

    static BezierSpline Spline(string name, params Vector3[] points)
    {
        var spline = Add<BezierSpline>(name);
        spline.points = points;
        // One mode per joint between curves: 7 points give (7-1)/3+1 = 3 modes, and 4 points give
        // 2.
        spline.modes = new BezierControlPointMode[(points.Length - 1) / 3 + 1];
        return spline;
    }

    /// <summary>
    /// A hammer: handle turning with its parent, head (centerPoint) about 2 units out along
    /// x, the charge bar, trail, hit particles and sounds. The last three are effect hammers whose
    /// particles darken with them in the store.
    /// </summary>
    static GameObject HammerPrefab(int index)
    {
        var root = EngineHost.Prefab("Hammer" + index);
        var hammer = root.AddComponent<Hammer>();
        hammer.productId = Scenes.HammerIds[index];
        // The head moves 0.05 further out per index: 1.8 for hammer 0 and 2.35 for hammer 11.
        hammer.centerPoint = Obj("Head", root, 1.8f + 0.05f * index, 0).transform;
        hammer.bar = Obj("ChargeBar", root, 0.5f, 0.5f).transform;
        // Clips are looked up by index, for example hit3 and flourish3 for the hammer at index 3.
        hammer.hitSound = Resources.Load<AudioClip>("hit" + index);
        hammer.flourishSound = Resources.Load<AudioClip>("flourish" + index);
        var sprite = Add<SpriteRenderer>("Sprite", root);
        hammer.renderers = new Renderer[] { sprite, hammer.centerPoint.gameObject.AddComponent<SpriteRenderer>() };
        hammer.hitParticles = Add<ParticleSystem>("HitParticles", root, active: false);
        // Indices 0–8 use plain darkening. With 12 ids, indices 9–11 are the effect hammers whose
        // embers darken too.
        if (index < 9)
        {
            root.AddComponent<HammerDarken>().hammer = sprite;
        }
        else
        {
            var darken = root.AddComponent<EffectHammerDarken>();
            darken.hammer = sprite;
            darken.particles = new[] { Add<ParticleSystem>("Embers", hammer.centerPoint.gameObject) };
        }
        return root;
    }

    static GameObject BallPrefab(string name, BallType type, float radius, float displacement)
    {
        var root = EngineHost.Prefab(name);
        var ball = root.AddComponent<Ball>();
        ball.type = type;
        ball.radius = radius;
        ball.displacementFactor = displacement;
        // The collider radius matches the radius stored on the Ball.
        root.AddComponent<SphereCollider>().radius = radius;
        ball.anim = root.AddComponent<Animator>();
        ball.ballFace = Obj("Face", root).transform;
        ball.spriteElements = new[] { ball.ballFace.gameObject.AddComponent<SpriteRenderer>(), Add<SpriteRenderer>("Shadow", root) };
        Add<CFX_ShurikenThreadFix>("LandDust", root).gameObject.AddComponent<ParticleSystem>();
        return root;
    }

    static GameObject CartPrefab()
    {
        var root = EngineHost.Prefab("cart");
        var cart = root.AddComponent<Cart>();
        cart.mainCollider = root.AddComponent<SphereCollider>();
        cart.cart = Obj("CartModel", root);
        cart.cartAnimator = cart.cart.AddComponent<Animator>();
        // The money bag sits 1 unit above the cart and starts hidden.
        cart.coins = Obj("MoneyBag", root, 0, 1, false);
        // Damage is a child of the cart model, not of the root, so it moves with the model.
        cart.damage = Obj("Damage", cart.cart, active: false);
        cart.smoke = Effect("Smoke", root);
        cart.chips = Effect("Chips", root);
        // Rises from 0 to 1 at the midpoint and returns to 0 at the end.
        cart.addheight = Curve(0, 0, 0.5f, 1, 1, 0);
        return root;
    }

    /// <summary>A particle effect that starts on the frame after it is turned on.</summary>
    static GameObject Effect(string name, GameObject parent)
    {
        var effect = Add<ParticleSystem>(name, parent, active: false).gameObject;
        effect.AddComponent<CFX_ShurikenThreadFix>();
        return effect;
    }

    /// <summary>A map: parallax layers, a hill that can be raised, and its stability achievement.</summary>
    static GameObject MapPrefab(string name, StabilityAchievements stability)
    {
        var root = EngineHost.Prefab(name);
        root.AddComponent<ParallaxScroller>();
        var hill = root.AddComponent<ToggleHill>();
        hill.smallHill = Add<SpriteRenderer>("SmallHill", root);
        hill.smallHillElements = Obj("SmallHillElements", root);
        hill.bigHill = Obj("BigHill", root, active: false);
        root.AddComponent<StabilityAchievement>().type = stability;
        return root;
    }
}
