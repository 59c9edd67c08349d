/// <summary>
/// Enums for iOS native features: date-time picker modes, dialog answers, gallery image formats,
/// transaction error codes, plist value types, a Yes/No flag, image sources, in-app product kinds,
/// social actions, events and providers, purchase states, and music playback, repeat and shuffle
/// modes, plus banner gravity.
/// </summary>
public enum IOSDateTimePickerMode {
    /// <summary>
    /// Numbering starts at 1, so Date is 2, DateAndTime 3 and CountdownTimer 4.
    /// </summary>
    Time = 1,
    Date,
    DateAndTime,
    CountdownTimer,
}

public enum IOSDialogResult {
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
}

public enum IOSGalleryLoadImageFormat {
    PNG,
    JPEG,
}

public enum IOSTransactionErrorCode {
    SKErrorUnknown,
    SKErrorClientInvalid,
    SKErrorPaymentCancelled,
    SKErrorPaymentInvalid,
    SKErrorPaymentNotAllowed,
    SKErrorStoreProductNotAvailable,
    SKErrorPaymentNoPurchasesToRestore,
    SKErrorPaymentServiceNotInitialized,
    /// <summary>
    /// SKErrorNone comes last, so its value is 8, not 0.
    /// </summary>
    SKErrorNone,
}

public enum ISD_PlistValueTypes {
    String,
    Integer,
    Float,
    Boolean,
    Array,
    Dictionary,
}

/// <summary>
/// Yes is 0 and No is 1, the reverse of a bool-to-int cast.
/// </summary>
public enum ISN_Bool {
    Yes,
    No,
}

public enum ISN_ImageSource {
    Library,
    Album,
    Camera,
}

public enum ISN_InAppType {
    Consumable,
    NonConsumable,
}

public enum ISN_SoomlaAction {
    UPDATE_STATUS,
    UPDATE_STORY,
    UPLOAD_IMAGE,
    GET_CONTACTS,
    GET_FEED,
}

public enum ISN_SoomlaEvent {
    /// <summary>
    /// Starts at 1, so FAILED is 4.
    /// </summary>
    STARTED = 1,
    FINISHED,
    CANCELLED,
    FAILED,
}

public enum ISN_SoomlaProvider {
    FACEBOOK,
    FOURSQUARE,
    GOOGLE,
    LINKEDIN,
    MYSPACE,
    TWITTER,
    YAHOO,
    SALESFORCE,
    YAMMER,
    RUNKEEPER,
    INSTAGRAM,
    FLICKR,
}

public enum InAppPurchaseState {
    Purchased,
    Failed,
    Deferred,
    Restored,
}

public enum MP_MusicPlaybackState {
    Stopped,
    Playing,
    Paused,
    MPMInterrupted,
    SeekingForward,
    SeekingBackward,
}

public enum MP_MusicRepeatMode {
    Default,
    None,
    One,
    All,
}

public enum MP_MusicShuffleMode {
    Default,
    Off,
    Songs,
    Albums,
}

public enum iAdGravity {
    TOP,
    BOTTOM,
}
