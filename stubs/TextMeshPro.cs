// Stand-in for the TextMeshPro package: a text component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = string.Empty;
    }
}
