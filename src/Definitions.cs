/// <summary>
/// Game-wide enums and delegates: ball weights, Bezier control point modes with a serializable
/// points-and-modes pair, coin prize sources, overlay kinds, sound effect identifiers,
/// achievements, the screen State set, and tile layouts. IntUpdated, Notification and StateChange
/// are the callback signatures for integer updates, plain notifications and state changes.
/// </summary>
public enum BallType {
    Light,
    Medium,
    Heavy,
}

public enum BezierControlPointMode {
    Free,
    Aligned,
    Mirrored,
}

public struct BezierSerializable {
    public Vector3Serializable[] points;
    public int[] modeIndexs;
}

public enum CoinPrize {
    Earn,
    Quest,
    Gift,
}

public delegate void IntUpdated(int num);

public delegate void Notification();

public enum OverlayType {
    PrizeWon,
    RateApp,
    OfferOverlay,
    HammerPreviewOverlay,
    FreeGift,
    EarnCoins,
    Quest,
    RemoveAds,
}

public enum SoundFX {
    Button,
    BallLand,
    ScoreUpdated,
    Whoosh,
    HammerLift,
    CoinUpdated,
    HammerClick,
    CastleHit1,
    CastleHit2,
    CastleHit3,
    CartDestroy,
    BallGroan,
    CartRoll,
    FanFare,
    CrateHit1,
    CrateHit2,
    CrateHit3,
    GameOver,
    CashRegister,
    FlagRemove,
    DrumRoll,
    Present,
    Choir,
    WhooshIn,
    WhooshOut,
    Pause,
    UnPause,
    QuestComplete,
    HighscoreIG,
    Highscore,
    HammerTime1,
    HammerTime2,
    HammerTime3,
    HammerTime4,
}

public enum StabilityAchievements {
    BirdWatching,
    Coconuts,
}

public enum State {
    /// <summary>
    /// Popups treats None as "no state to load on close", and it loads None while a popup is shown
    /// in isolation.
    /// </summary>
    None,
    Home,
    Options,
    InGame,
    Store,
    Prize,
    GameOver,
    Pause,
    Highscore,
}

public delegate void StateChange(State state);

public enum TileType {
    Seamless,
    Grouped,
    Spaced,
}
