// Stand-in for TextMeshPro (TMPro): a plain holder of a UI text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
