// Stand-in for the Unity engine: Camera (real projection math, no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float m_Aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.s_Cameras)
                {
                    if (c.IsLive() && c.m_GameObject.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        bool IsLive()
        {
            return !m_Destroyed && !m_Disabled && m_GameObject.activeInHierarchy && !EngineLoop.IsPrefabTree(m_GameObject);
        }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : pixelWidth / (float)pixelHeight; }
            set { m_Aspect = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                float xMin = Mathf.Clamp01(r.xMin) * w, xMax = Mathf.Clamp01(r.xMax) * w;
                float yMin = Mathf.Clamp01(r.yMin) * h, yMax = Mathf.Clamp01(r.yMax) * h;
                return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return Mathf.Max(1, (int)pixelRect.width); } }
        public int pixelHeight { get { return Mathf.Max(1, (int)pixelRect.height); } }

        // Unity's camera looks down +Z of its transform; the view space looks down -Z.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
            }
        }

        /// <summary>
        /// This and worldToCameraMatrix are only computed from the camera's settings here, with no
        /// setter, while Unity lets a custom matrix be assigned to either.
        /// </summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float h = orthographicSize, w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        /// <summary>
        /// Draws nothing; in Unity, Render draws the camera's view into its target texture or the
        /// screen.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector4 view = worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f);
            Vector4 clip = projectionMatrix * view;
            float w = clip.w == 0f ? 1e-7f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector4 depth = projectionMatrix * new Vector4(0f, 0f, -position.z, 1f);
            float ndcZ = depth.w == 0f ? depth.z : depth.z / depth.w;
            Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
            Vector4 p = inv * new Vector4(position.x * 2f - 1f, position.y * 2f - 1f, ndcZ, 1f);
            return p.w == 0f ? new Vector3(p.x, p.y, p.z) : new Vector3(p.x / p.w, p.y / p.w, p.z / p.w);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
