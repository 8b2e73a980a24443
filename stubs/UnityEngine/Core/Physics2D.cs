// Stand-in for the Unity engine: Physics2D.Linecast over BoxCollider2D (line tests only; no simulation),
// and Caching (no asset-bundle cache to clean).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        // The box's bounds in the world's XY plane.
        internal Rect WorldRect()
        {
            Vector3 a = transform.TransformPoint(new Vector3(offset.x - size.x * 0.5f, offset.y - size.y * 0.5f, 0f));
            Vector3 b = transform.TransformPoint(new Vector3(offset.x + size.x * 0.5f, offset.y + size.y * 0.5f, 0f));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The first box along the segment from start to end (z is ignored, as in 2-D physics).
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go == null || !go.activeInHierarchy)
                    continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    float t;
                    if (box.enabled && Clip(box.WorldRect(), start, end, out t) && t < bestT)
                    {
                        bestT = t;
                        best = new RaycastHit2D { collider = box };
                    }
                }
            }
            return best;
        }

        // Slab test of the segment against the rect; t is where it enters (0 when it starts inside).
        static bool Clip(Rect r, Vector2 a, Vector2 b, out float t)
        {
            float t0 = 0f, t1 = 1f;
            Vector2 d = b - a;
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? a.x : a.y, dp = axis == 0 ? d.x : d.y;
                float min = axis == 0 ? r.xMin : r.yMin, max = axis == 0 ? r.xMax : r.yMax;
                if (Mathf.Approximately(dp, 0f))
                {
                    if (p < min || p > max)
                        return false;
                    continue;
                }
                float e = (min - p) / dp, f = (max - p) / dp;
                if (e > f) { float s = e; e = f; f = s; }
                t0 = Mathf.Max(t0, e);
                t1 = Mathf.Min(t1, f);
                if (t0 > t1)
                    return false;
            }
            t = t0;
            return true;
        }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            return true;
        }
    }
}
