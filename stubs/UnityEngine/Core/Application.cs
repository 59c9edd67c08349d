// Stand-in for the Unity engine's Application, Time and Screen: level loading by name or index
// (done by EngineHost at the end of the frame), Quit and OpenURL printed, a fixed 1/60 s frame,
// and a 1920 x 1080 screen.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) => EngineHost.RequestLoad(EngineHost.SceneIndex(name));
        public static void LoadLevel(int index) => EngineHost.RequestLoad(index);
        public static int loadedLevel => EngineHost.LoadedLevel;
        public static string loadedLevelName => EngineHost.SceneName(EngineHost.LoadedLevel);
        public static string persistentDataPath => EngineHost.DataPath;

        // The phone stood in for is online (ads load, sign-in succeeds).
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Time
    {
        public static float time => EngineHost.Frame / 60f;
        public static float deltaTime => 1f / 60f;
        public static int frameCount => EngineHost.Frame;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 440f;
    }
}
