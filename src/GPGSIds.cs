/// <summary>
/// String constants for an achievement identifier and the package name.
/// </summary>
public static class GPGSIds {
    public const string achievement_collector = "ACHIEVEMENT_COLLECTOR_ID";

    public const string package_name = "com.lanvavia.hammertime";
}
