// Stand-in for TextMesh Pro (TMPro): text components holding their text; nothing is rendered.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
