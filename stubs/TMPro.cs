// Stand-in for TextMeshPro, which can't be had here: a text component that keeps its text and
// draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public void SetText(string sourceText, bool syncTextInputBox)
        {
            text = sourceText;
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
