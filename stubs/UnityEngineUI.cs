// Stand-in for Unity's UI package (UnityEngine.UI): plain holders of what the screen shows.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        // The listener the scene wires to the button.
        internal UnityAction onClick;
    }
}
