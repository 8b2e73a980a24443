// Stand-in for Unity UI: BaseRaycaster and PhysicsRaycaster (marks a camera whose 3-D colliders take pointer events).
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
    }

    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        private Camera m_EventCamera;

        public override Camera eventCamera
        {
            get
            {
                if (m_EventCamera == null)
                {
                    m_EventCamera = GetComponent<Camera>();
                }
                return m_EventCamera;
            }
        }
    }
}
