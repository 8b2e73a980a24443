// Stand-in for Unity UI: BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
        }

        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public Camera pressEventCamera
        {
            // Falls back to the camera stored with a UI hit when the raycast has no module;
            // Unity's pressEventCamera gives null when there is no module.
            get { return pointerPressRaycast.eventCamera; }
        }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0f;
        }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;

        // The camera the hit was seen through (null for a screen-space overlay canvas).
        internal Camera m_Camera;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        internal Camera eventCamera
        {
            get { return module != null ? module.eventCamera : m_Camera; }
        }
    }
}
