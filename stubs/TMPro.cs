// Stand-in for TextMesh Pro (TMPro): text components that hold their text, colour, alpha, size
// and alignment; nothing is drawn. Written from this game's callers; not the package's own code.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center = 514 }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;

        public float alpha
        {
            get { return color.a; }
            set { color = new Color(color.r, color.g, color.b, value); }
        }
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}
