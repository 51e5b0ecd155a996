// Stand-in for TextMeshPro (namespace TMPro): text components that hold their text, colour, size
// and alignment. Nothing is laid out or drawn.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        MidlineLeft,
        MidlineRight,
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [UnityEngine.SerializeField] private string m_text = "";
        [UnityEngine.SerializeField] private float m_fontSize = 36f;
        /// <summary>
        /// No enableAutoSizing exists in this stub, so these bounds never change fontSize; in
        /// TextMeshPro they apply only while auto-sizing is on.
        /// </summary>
        [UnityEngine.SerializeField] private float m_fontSizeMin = 18f;
        [UnityEngine.SerializeField] private float m_fontSizeMax = 72f;
        [UnityEngine.SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float fontSizeMin
        {
            get { return m_fontSizeMin; }
            set { m_fontSizeMin = value; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }

        public virtual TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }
    }

    // The UI (canvas) text.
    public class TextMeshProUGUI : TMP_Text
    {
    }

    // The world-space text.
    public class TextMeshPro : TMP_Text
    {
    }
}
