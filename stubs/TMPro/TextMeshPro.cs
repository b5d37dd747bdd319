// Stand-in for TextMesh Pro (TMPro): text components that hold their text, size, colour and
// alignment. It draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
