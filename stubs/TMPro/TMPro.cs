// Stand-in for TextMesh Pro: a text component that keeps the text set on it.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
