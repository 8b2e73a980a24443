// Stand-in for Unity UI: Canvas (places a screen-space root over the screen or in front of its camera), RenderMode.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has WorldSpace = 2; this stub defines only the two screen-space modes.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_Camera;
        /// <summary>
        /// There is no planeDistance property here, unlike Unity, so only the serialized value is
        /// ever used.
        /// </summary>
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; UpdateScreenTransform(); }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; UpdateScreenTransform(); }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool isRootCanvas
        {
            get { return ParentCanvas() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas(); c != null; c = c.ParentCanvas())
                {
                    root = c;
                }
                return root;
            }
        }

        // Lays out the layout groups that changed and places every screen-space root canvas.
        public static void ForceUpdateCanvases()
        {
            foreach (GameObject go in new List<GameObject>(EngineLoop.AllGameObjects))
            {
                foreach (Canvas canvas in go.GetComponents<Canvas>())
                {
                    canvas.UpdateScreenTransform();
                }
            }
            LayoutRebuilder.RebuildChanged();
        }

        // The camera pointer events on this canvas are seen through, as Unity's GraphicRaycaster picks it.
        internal Camera EventCamera
        {
            get
            {
                Canvas root = rootCanvas;
                if (root.m_RenderMode == RenderMode.ScreenSpaceOverlay
                    || (root.m_RenderMode == RenderMode.ScreenSpaceCamera && root.m_Camera == null))
                {
                    return null;
                }
                return root.m_Camera != null ? root.m_Camera : Camera.main;
            }
        }

        private Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // A screen-space root canvas covers the screen (overlay: in pixels) or the camera's view at planeDistance.
        internal void UpdateScreenTransform()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || !isRootCanvas)
            {
                return;
            }
            Camera cam = m_RenderMode == RenderMode.ScreenSpaceCamera ? m_Camera : null;
            Vector2 pixels = cam != null ? new Vector2(cam.pixelWidth, cam.pixelHeight) : new Vector2(Screen.width, Screen.height);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = pixels;
            if (cam == null)
            {
                rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                SetWorldScale(rt, 1f);
                return;
            }
            float d = Mathf.Clamp(m_PlaneDistance, cam.nearClipPlane, cam.farClipPlane);
            Transform ct = cam.transform;
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * d * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float k = worldHeight / rt.sizeDelta.y;
            rt.position = ct.position + ct.forward * d;
            rt.rotation = ct.rotation;
            SetWorldScale(rt, k);
        }

        // A root canvas may sit under a plain Transform (the UI camera, say); its world scale is what counts.
        private static void SetWorldScale(RectTransform rt, float scale)
        {
            Vector3 parentScale = rt.parent != null ? rt.parent.lossyScale : Vector3.one;
            rt.localScale = new Vector3(
                parentScale.x != 0f ? scale / parentScale.x : scale,
                parentScale.y != 0f ? scale / parentScale.y : scale,
                parentScale.z != 0f ? scale / parentScale.z : scale);
        }
    }
}
