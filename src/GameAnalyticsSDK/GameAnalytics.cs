/*
 * Platform enums; GAPlatform adds a None value that GAPlatformSignUp lacks.
 */
namespace GameAnalyticsSDK {
    public enum GAPlatform {
        None,
        iOS,
        Android
    }

    public enum GAPlatformSignUp {
        iOS,
        Android
    }
}
