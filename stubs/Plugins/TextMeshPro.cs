// Stand-in for TextMeshPro (TMPro): texts with a string, colour (and its alpha) and font size; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
