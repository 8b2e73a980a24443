// Stand-in for the Unity engine: Sprite (a rectangle of a Texture2D, with pivot and pixels per unit).
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private float m_PixelsPerUnit;

        // Blank placeholder (what Resources.Load gives for missing art): over a 4x4 white texture.
        public Sprite()
            : this(new Texture2D(), new Rect(0, 0, 4, 4), new Vector2(2, 2), 100f)
        {
        }

        /// <summary>
        /// pivotPixels is taken but not kept, so no pivot can be read back, unlike Unity, whose
        /// Sprite has a pivot property.
        /// </summary>
        private Sprite(Texture2D texture, Rect rect, Vector2 pivotPixels, float pixelsPerUnit)
        {
            m_Texture = texture;
            m_Rect = rect;
            m_PixelsPerUnit = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0 || rect.y < 0 || rect.width <= 0 || rect.height <= 0
                || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create a sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height
                    + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite(texture, rect, new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit);
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsPerUnit; }
        }
    }
}
