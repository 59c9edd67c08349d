// Stand-in for Unity's immediate-mode GUI (GUI.Box, GUI.Button, GUI.RepeatButton): a box with text
// prints it each time it is drawn; a button reports a click (and prints its label) when the engine
// stand-in's driver clicked that label (EngineHost.ClickGui).
namespace UnityEngine
{
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
            if (text.Length > 0) Debug.Log("GUI box: " + text);
        }

        public static bool Button(Rect position, string text) { return Clicked(text); }

        public static bool RepeatButton(Rect position, string text) { return Clicked(text); }

        static bool Clicked(string text)
        {
            if (!EngineHost.GuiButton(text)) return false;
            Debug.Log("GUI button: " + text.Replace('\n', ' '));
            return true;
        }
    }
}
