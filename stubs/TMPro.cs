// Stand-in for TextMesh Pro: a text component, nothing rendered.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }
}
