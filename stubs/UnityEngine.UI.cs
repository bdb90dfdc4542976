// Stand-in for Unity's UI (UnityEngine.UI): plain holders of the values that the scripts set and
// read; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Font font;
        public int fontSize;
        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Dropdown : Behaviour
    {
        public int value;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
