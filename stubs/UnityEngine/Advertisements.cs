// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): ads are ready as soon as it is
// initialised, and Show "plays" one at once and reports it Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public enum DebugLevel
        {
            None,
            Warning,
        }

        static bool _initialized;

        public static DebugLevel debugLevel { get; set; }
        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            _initialized = true;
            Debug.Log("Unity Ads: initialised " + appId);
        }

        public static bool isReady() { return _initialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result = _initialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Unity Ads: video " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
