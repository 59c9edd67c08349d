// Stand-in for the Unity engine's Input and KeyCode: mouse button 0 (down, held, up, position) and
// key presses, set by EngineHost.Press/Release/Key; "down" and "up" hold for one frame.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition => EngineHost.MousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.MouseDownFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && EngineHost.MouseUpFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => button == 0 && (EngineHost.MouseHeld || GetMouseButtonDown(0));
        public static bool GetKeyDown(KeyCode key) => EngineHost.KeyFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }

    // Unity's values; Escape is also the phone's back key.
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        B = 98
    }
}
