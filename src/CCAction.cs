/*
 * Static helpers that start LeanTween moves, rotations and scales on a GameObject with a given
 * ease, and one viewport move that LeanTween does not cover. MoveCameraRectXByPixels turns pixels
 * into a viewport fraction and either sets it at once or hands it to a private CameraRectMove
 * component that interpolates it in Update. Stop ends both kinds of motion.
 */
using UnityEngine;

public static class CCAction
{
    public static void Move(GameObject go, Vector3 pos, float time, LeanTweenType ease)
    {
        LeanTween.move(go, pos, time).setEase(ease);
    }

    public static void MoveLocal(GameObject go, Vector3 pos, float time, LeanTweenType ease)
    {
        LeanTween.moveLocal(go, pos, time).setEase(ease);
    }

    public static void MoveLocalX(GameObject go, float x, float time, LeanTweenType ease)
    {
        LeanTween.moveLocalX(go, x, time).setEase(ease);
    }

    public static void MoveLocalY(GameObject go, float y, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        LeanTween.moveLocalY(go, y, time).setEase(ease);
    }

    public static void RotateTo(GameObject go, Vector3 euler, float time, LeanTweenType ease)
    {
        LeanTween.rotate(go, euler, time).setEase(ease);
    }

    public static void ScaleTo(GameObject go, Vector3 scale, float time, LeanTweenType ease)
    {
        LeanTween.scale(go, scale, time).setEase(ease);
    }

    // Scales to the value and back, forever, until stopped.
    public static void ScalePingPongTo(GameObject go, Vector3 scale, float time, LeanTweenType ease)
    {
        LeanTween.scale(go, scale, time).setEase(ease).setLoopPingPong();
    }

    // Cancels every tween on the object, the camera viewport move included.
    public static void Stop(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        LeanTween.cancel(go);
        // The viewport move runs in the component's own Update rather than as a tween, so
        // LeanTween.cancel alone would not stop it. Disabling the component halts it where it
        // stands.
        CameraRectMove move = go.GetComponent<CameraRectMove>();
        if (move != null)
        {
            move.enabled = false;
        }
    }

    /// <summary>
    /// Moves the left edge of the camera's viewport to pPixels from the screen's left side, over
    /// pTime (at once when 0); the right edge stays at the screen's right side, as Unity clips a
    /// shifted viewport. pUnscaled runs the move on unscaled time.
    /// </summary>
    public static void MoveCameraRectXByPixels(Camera camera, float pPixels, float pTime, bool pUnscaled)
    {
        if (camera == null)
        {
            return;
        }
        // Pixels become a fraction of the screen width, clamped to 0..1. For example, 270 on a
        // 1080-wide screen gives 0.25, a negative value gives 0, and a value past the width gives
        // 1.
        float targetX = Mathf.Clamp01(pPixels / Screen.width);
        CameraRectMove move = camera.GetComponent<CameraRectMove>();
        if (pTime <= 0f)
        {
            // A running move is disabled first; otherwise its next Update would overwrite the rect
            // that is set at once here.
            if (move != null)
            {
                move.enabled = false;
            }
            CameraRectMove.SetRectX(camera, targetX);
            return;
        }
        if (move == null)
        {
            // The component is added once per camera and reused for later moves.
            move = camera.gameObject.AddComponent<CameraRectMove>();
        }
        // Begin starts from the camera's current rect.x, so a call made mid-move carries on from
        // where the viewport is now.
        move.Begin(camera, targetX, pTime, pUnscaled);
    }

    private class CameraRectMove : MonoBehaviour
    {
        private Camera m_Camera;
        private float m_From;
        private float m_To;
        private float m_Time;
        private float m_Elapsed;
        private bool m_Unscaled;

        public void Begin(Camera camera, float to, float time, bool unscaled)
        {
            m_Camera = camera;
            m_From = camera.rect.x;
            m_To = to;
            m_Time = time;
            m_Elapsed = 0f;
            m_Unscaled = unscaled;
            enabled = true;
        }

        public static void SetRectX(Camera camera, float x)
        {
            // Width is 1 - x, which keeps the right edge at 1. For example, x 0.25 gives width
            // 0.75.
            camera.rect = new Rect(x, camera.rect.y, 1f - x, camera.rect.height);
        }

        private void Update()
        {
            // If the camera is destroyed, the component switches itself off.
            if (m_Camera == null)
            {
                enabled = false;
                return;
            }
            m_Elapsed += m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            // m_Time is always above 0 here, because MoveCameraRectXByPixels handles pTime <= 0
            // without Begin. With time 0.5 and 0.25 elapsed, t is 0.5 and the edge sits halfway.
            float t = Mathf.Clamp01(m_Elapsed / m_Time);
            SetRectX(m_Camera, Mathf.Lerp(m_From, m_To, t));
            if (t >= 1f)
            {
                enabled = false;
            }
        }
    }
}
