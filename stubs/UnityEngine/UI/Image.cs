// Stand-in for Unity UI: Image and RawImage (keep sprite/texture, fill settings and size; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        /// <summary>
        /// Unity also has Sliced and Tiled types; only Simple and Filled exist here.
        /// </summary>
        public enum Type
        {
            Simple,
            Filled
        }

        /// <summary>
        /// Unity's FillMethod also has Vertical, Radial90 and Radial180.
        /// </summary>
        public enum FillMethod
        {
            Horizontal,
            Radial360
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // The sprite's pixel size (at the canvas's reference 100 pixels per unit).
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Sprite == null || rt == null)
            {
                return;
            }
            float pixelsPerUnit = m_Sprite.pixelsPerUnit / 100f;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width / pixelsPerUnit, m_Sprite.rect.height / pixelsPerUnit);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        /// <summary>
        /// There is no uvRect property here, unlike Unity, so the full 0..1 rect is always used.
        /// </summary>
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Texture == null || rt == null)
            {
                return;
            }
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(Mathf.RoundToInt(m_Texture.width * m_UVRect.width), Mathf.RoundToInt(m_Texture.height * m_UVRect.height));
        }
    }
}
