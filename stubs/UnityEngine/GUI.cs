// Stand-in for Unity's immediate-mode GUI (GUI.Box, GUI.Button, GUI.RepeatButton): boxes draw
// nothing; a button reports a click when the engine stand-in's driver clicked that label (EngineHost.ClickGui).
namespace UnityEngine
{
    public static class GUI
    {
        public static void Box(Rect position, string text) { }

        public static bool Button(Rect position, string text) { return EngineHost.GuiButton(text); }

        public static bool RepeatButton(Rect position, string text) { return EngineHost.GuiButton(text); }
    }
}
