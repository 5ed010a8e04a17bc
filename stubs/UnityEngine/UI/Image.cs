// Stand-in for the Unity engine's UI (see README.md): Image, a sprite graphic (drawn as one quad over its rect).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>
        /// Kept only: the stand-in has no screen raycast to test pixels against.
        /// </summary>
        public float alphaHitTestMinimumThreshold { get; set; }

        /// <summary>
        /// Clamped to 0..1. Only a Filled image uses it in Unity; the stand-in keeps the value.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_FillAmount == clamped)
                {
                    return;
                }
                m_FillAmount = clamped;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// Sizes the rect to the sprite's pixel size, scaled by 100 (the canvas reference pixels per
        /// unit) over the sprite's pixels per unit, and collapses the anchors onto anchorMin.
        /// Nothing happens without a sprite.
        /// </summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null)
            {
                return;
            }
            float pixelsPerUnit = m_Sprite.pixelsPerUnit / 100f;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width / pixelsPerUnit, m_Sprite.rect.height / pixelsPerUnit);
            SetAllDirty();
        }
    }
}
