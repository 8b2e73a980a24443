// Stand-in for Unity UI: CanvasScaler, the canvas scale factor from the screen size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] private float m_MatchWidthOrHeight;

        protected override void OnEnable()
        {
            base.OnEnable();
            Refresh();
        }

        private void Refresh()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.UpdateScreenTransform();
            }
        }

        internal float ComputeScaleFactor()
        {
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                return m_UiScaleMode == ScaleMode.ConstantPixelSize ? m_ScaleFactor : 1f;
            }
            Vector2 screen = new Vector2(Screen.width, Screen.height);
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(screen.x / m_ReferenceResolution.x, screen.y / m_ReferenceResolution.y);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(screen.x / m_ReferenceResolution.x, screen.y / m_ReferenceResolution.y);
                default:
                    float logWidth = Mathf.Log(screen.x / m_ReferenceResolution.x, 2f);
                    float logHeight = Mathf.Log(screen.y / m_ReferenceResolution.y, 2f);
                    return Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                return canvas != null ? canvas.EventCamera : null;
            }
        }
    }
}
