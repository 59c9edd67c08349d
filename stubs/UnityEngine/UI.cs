// Stand-in for Unity's UI (Canvas, CanvasGroup and UnityEngine.UI's Text, Image, Button): no
// drawing; a Text prints "[object name] text" whenever its text changes, an Image its sprite's name
// likewise, which is the screen here.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        string _text;

        public string text
        {
            get { return _text; }
            set
            {
                if (value == _text) return;
                _text = value;
                Console.WriteLine("[" + name + "] " + value);
            }
        }
    }

    public class Image : Graphic
    {
        Sprite _sprite;

        public Sprite sprite
        {
            get { return _sprite; }
            set
            {
                if (value == _sprite) return;
                _sprite = value;
                Console.WriteLine("[" + name + "] " + (value == null ? "no image" : value.name));
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }
}
