// Stand-in for the Unity engine's UI (see README.md): Text, laid out with a fixed-advance font.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// The stand-in font: every character advances fontSize * 0.5 and a line is fontSize high.
    /// Lines break only at '\n' (no wrapping) and are laid out from the rect's upper-left corner;
    /// each non-whitespace character gets one quad (upper-left, upper-right, lower-right,
    /// lower-left). No font asset is needed.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private int m_FontSize = 14;

        [SerializeField]
        protected string m_Text = string.Empty;

        public TextAnchor alignment { get; set; }

        public FontStyle fontStyle { get; set; }

        public HorizontalWrapMode horizontalOverflow { get; set; }

        public VerticalWrapMode verticalOverflow { get; set; }

        public float lineSpacing { get; set; } = 1f;

        private readonly UIVertex[] quad__ = new UIVertex[4];

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                SetVerticesDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                {
                    return;
                }
                m_FontSize = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// The longest line's character count times the advance.
        /// </summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines())
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * Advance;
            }
        }

        /// <summary>
        /// The line count times fontSize; an empty text is one line.
        /// </summary>
        public virtual float preferredHeight
        {
            get { return Lines().Length * (float)m_FontSize; }
        }

        private float Advance
        {
            get { return m_FontSize * 0.5f; }
        }

        private string[] Lines()
        {
            return (m_Text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            Rect r = GetPixelAdjustedRect();
            Color32 color32 = color;
            float advance = Advance;
            string[] lines = Lines();
            for (int row = 0; row < lines.Length; row++)
            {
                float top = r.y + r.height - row * m_FontSize;
                float bottom = top - m_FontSize;
                string line = lines[row];
                for (int column = 0; column < line.Length; column++)
                {
                    if (char.IsWhiteSpace(line[column]))
                    {
                        continue;
                    }
                    float left = r.x + column * advance;
                    float right = left + advance;
                    SetQuadVertex(0, new Vector3(left, top, 0f), new Vector4(0f, 1f, 0f, 0f), color32);
                    SetQuadVertex(1, new Vector3(right, top, 0f), new Vector4(1f, 1f, 0f, 0f), color32);
                    SetQuadVertex(2, new Vector3(right, bottom, 0f), new Vector4(1f, 0f, 0f, 0f), color32);
                    SetQuadVertex(3, new Vector3(left, bottom, 0f), new Vector4(0f, 0f, 0f, 0f), color32);
                    toFill.AddUIVertexQuad(quad__);
                }
            }
        }

        private void SetQuadVertex(int index, Vector3 position, Vector4 uv0, Color32 color32)
        {
            UIVertex vertex = UIVertex.simpleVert;
            vertex.position = position;
            vertex.uv0 = uv0;
            vertex.color = color32;
            quad__[index] = vertex;
        }
    }
}
