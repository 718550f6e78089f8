// Stand-in for TextMesh Pro: text components that measure their text plainly, 10 units a character
// of the longest line and 20 a line; drawing it is a renderer's work and is not rebuilt.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public float preferredWidth => (text ?? "").Split('\n').Max(line => line.Length) * 10f;
        public float preferredHeight => (text ?? "").Split('\n').Length * 20f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text;
        public UnityEvent<string> onSubmit = new();
    }
}
