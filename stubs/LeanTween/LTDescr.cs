// Stand-in for LeanTween: LTDescr, one running tween and its chained settings.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind
    {
        Move,
        MoveAnchored,
        MoveLocal,
        MoveX,
        MoveY,
        MoveZ,
        MoveLocalX,
        MoveLocalY,
        Scale,
        Rotate,
        RotateZ,
        RotateAroundLocal,
        Color
    }

    private enum LoopType
    {
        Once,
        Restart,
        PingPong
    }

    internal readonly GameObject m_GameObject;
    internal bool m_Alive = true;
    internal Vector3 m_Axis;
    internal Color m_ToColor;

    private readonly Kind m_Kind;
    private readonly float m_Time;
    private Vector3 m_From;
    private Vector3 m_To;
    private Color m_FromColor;
    private Quaternion m_FromRotation;
    private Graphic m_Graphic;
    private Renderer m_Renderer;

    private LeanTweenType m_Ease = LeanTweenType.linear;
    private float m_Delay;
    private bool m_IgnoreTimeScale;
    private bool m_DestroyOnComplete;
    private LoopType m_LoopType = LoopType.Once;
    private bool m_RepeatSet;
    private int m_LegsLeft = 1;            // < 0: forever
    private Action m_OnComplete;
    private Action<object> m_OnCompleteObject;
    private object m_OnCompleteParam;

    private bool m_Started;
    private float m_Passed;
    private bool m_Forward = true;

    internal LTDescr(GameObject gameObject, Kind kind, Vector3 to, float time)
    {
        m_GameObject = gameObject;
        m_Kind = kind;
        m_To = to;
        m_Time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        m_Ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        m_Delay = delay;
        return this;
    }

    // Back and forth, forever unless setRepeat gives the number of legs.
    public LTDescr setLoopPingPong()
    {
        m_LoopType = LoopType.PingPong;
        if (!m_RepeatSet)
        {
            m_LegsLeft = -1;
        }
        return this;
    }

    // Plays the tween this many times (a negative count: forever); without ping-pong each
    // play starts again from the start value.
    public LTDescr setRepeat(int repeat)
    {
        m_RepeatSet = true;
        m_LegsLeft = repeat < 0 ? -1 : Math.Max(repeat, 1);
        if (m_LoopType == LoopType.Once)
        {
            m_LoopType = LoopType.Restart;
        }
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        m_IgnoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool doesDestroy)
    {
        m_DestroyOnComplete = doesDestroy;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_OnComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        m_OnCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        m_OnCompleteParam = onCompleteParam;
        return this;
    }

    internal void Step()
    {
        if (m_GameObject == null)
        {
            // The object was destroyed: the tween ends silently.
            LeanTween.Remove(this);
            return;
        }
        float dt = m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Delay > 0f)
        {
            m_Delay -= dt;
            if (m_Delay > 0f)
            {
                return;
            }
            dt = -m_Delay;
            m_Delay = 0f;
        }
        if (!m_Started)
        {
            m_Started = true;
            Init();
        }
        m_Passed += dt;
        bool legDone = m_Time <= 0f || m_Passed >= m_Time;
        float ratio = legDone ? 1f : m_Passed / m_Time;
        Apply(Ease(m_Forward ? ratio : 1f - ratio));
        if (!legDone)
        {
            return;
        }
        if (m_LegsLeft > 0)
        {
            m_LegsLeft--;
        }
        if (m_LegsLeft == 0)
        {
            Complete();
            return;
        }
        m_Passed = m_Time > 0f ? (m_Passed - m_Time) % m_Time : 0f;
        if (m_LoopType == LoopType.PingPong)
        {
            m_Forward = !m_Forward;
        }
    }

    private void Complete()
    {
        LeanTween.Remove(this);
        if (m_OnComplete != null)
        {
            m_OnComplete();
        }
        if (m_OnCompleteObject != null)
        {
            m_OnCompleteObject(m_OnCompleteParam);
        }
        if (m_DestroyOnComplete && m_GameObject != null)
        {
            UnityEngine.Object.Destroy(m_GameObject);
        }
    }

    // The start values are read when the tween first runs (after its delay).
    private void Init()
    {
        Transform trans = m_GameObject.transform;
        switch (m_Kind)
        {
            case Kind.Move:
                m_From = trans.position;
                break;
            case Kind.MoveAnchored:
                RectTransform rect = (RectTransform)trans;
                m_From = new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y, rect.localPosition.z);
                break;
            case Kind.MoveLocal:
                m_From = trans.localPosition;
                break;
            case Kind.MoveX:
                m_From = new Vector3(trans.position.x, 0f, 0f);
                break;
            case Kind.MoveY:
                m_From = new Vector3(trans.position.y, 0f, 0f);
                break;
            case Kind.MoveZ:
                m_From = new Vector3(trans.position.z, 0f, 0f);
                break;
            case Kind.MoveLocalX:
                m_From = new Vector3(trans.localPosition.x, 0f, 0f);
                break;
            case Kind.MoveLocalY:
                m_From = new Vector3(trans.localPosition.y, 0f, 0f);
                break;
            case Kind.Scale:
                m_From = trans.localScale;
                break;
            case Kind.Rotate:
                m_From = trans.eulerAngles;
                m_To = new Vector3(
                    m_From.x + DeltaAngle(m_From.x, m_To.x),
                    m_From.y + DeltaAngle(m_From.y, m_To.y),
                    m_From.z + DeltaAngle(m_From.z, m_To.z));
                break;
            case Kind.RotateZ:
                m_From = new Vector3(trans.localEulerAngles.z, 0f, 0f);
                break;
            case Kind.RotateAroundLocal:
                m_FromRotation = trans.localRotation;
                m_From = Vector3.zero;
                break;
            case Kind.Color:
                m_Graphic = m_GameObject.GetComponent<Graphic>();
                if (m_Graphic != null)
                {
                    m_FromColor = m_Graphic.color;
                }
                else
                {
                    m_Renderer = m_GameObject.GetComponent<Renderer>();
                    if (m_Renderer != null)
                    {
                        m_FromColor = m_Renderer.material.color;
                    }
                }
                break;
        }
    }

    private void Apply(float e)
    {
        Transform trans = m_GameObject.transform;
        Vector3 p;
        switch (m_Kind)
        {
            case Kind.Move:
                trans.position = Lerp(m_From, m_To, e);
                break;
            case Kind.MoveAnchored:
                RectTransform rect = (RectTransform)trans;
                Vector3 v = Lerp(m_From, m_To, e);
                rect.anchoredPosition = new Vector2(v.x, v.y);
                p = rect.localPosition;
                if (p.z != v.z)
                {
                    p.z = v.z;
                    rect.localPosition = p;
                }
                break;
            case Kind.MoveLocal:
                trans.localPosition = Lerp(m_From, m_To, e);
                break;
            case Kind.MoveX:
                p = trans.position;
                p.x = Lerp(m_From.x, m_To.x, e);
                trans.position = p;
                break;
            case Kind.MoveY:
                p = trans.position;
                p.y = Lerp(m_From.x, m_To.x, e);
                trans.position = p;
                break;
            case Kind.MoveZ:
                p = trans.position;
                p.z = Lerp(m_From.x, m_To.x, e);
                trans.position = p;
                break;
            case Kind.MoveLocalX:
                p = trans.localPosition;
                p.x = Lerp(m_From.x, m_To.x, e);
                trans.localPosition = p;
                break;
            case Kind.MoveLocalY:
                p = trans.localPosition;
                p.y = Lerp(m_From.x, m_To.x, e);
                trans.localPosition = p;
                break;
            case Kind.Scale:
                trans.localScale = Lerp(m_From, m_To, e);
                break;
            case Kind.Rotate:
                trans.eulerAngles = Lerp(m_From, m_To, e);
                break;
            case Kind.RotateZ:
                p = trans.localEulerAngles;
                p.z = Lerp(m_From.x, m_To.x, e);
                trans.localEulerAngles = p;
                break;
            case Kind.RotateAroundLocal:
                trans.localRotation = Multiply(m_FromRotation, AxisAngle(m_Axis, m_To.x * e));
                break;
            case Kind.Color:
                Color c = new Color(
                    Lerp(m_FromColor.r, m_ToColor.r, e),
                    Lerp(m_FromColor.g, m_ToColor.g, e),
                    Lerp(m_FromColor.b, m_ToColor.b, e),
                    Lerp(m_FromColor.a, m_ToColor.a, e));
                if (m_Graphic != null)
                {
                    m_Graphic.color = c;
                }
                else if (m_Renderer != null)
                {
                    m_Renderer.material.color = c;
                }
                break;
        }
    }

    // The named curves, mapping 0..1 to 0..1 (the back and bounce curves overshoot on the way).
    private float Ease(float t)
    {
        const float c1 = 1.70158f;
        const float c3 = c1 + 1f;
        switch (m_Ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
            case LeanTweenType.easeInOutSine:
                return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInBack:
                return c3 * t * t * t - c1 * t * t;
            case LeanTweenType.easeOutBack:
                return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
            case LeanTweenType.easeOutBounce:
                return BounceOut(t);
            // In this stub every other ease type falls back to linear, while LeanTween gives each
            // named type its own curve (easeInQuad, for example, starts slow).
            default:
                return t;
        }
    }

    private static float BounceOut(float t)
    {
        const float n1 = 7.5625f;
        const float d1 = 2.75f;
        if (t < 1f / d1)
        {
            return n1 * t * t;
        }
        if (t < 2f / d1)
        {
            t -= 1.5f / d1;
            return n1 * t * t + 0.75f;
        }
        if (t < 2.5f / d1)
        {
            t -= 2.25f / d1;
            return n1 * t * t + 0.9375f;
        }
        t -= 2.625f / d1;
        return n1 * t * t + 0.984375f;
    }

    // Exact at both ends, so a finished tween lands on its target value.
    private static float Lerp(float from, float to, float e)
    {
        if (e == 0f)
        {
            return from;
        }
        if (e == 1f)
        {
            return to;
        }
        return from + (to - from) * e;
    }

    private static Vector3 Lerp(Vector3 from, Vector3 to, float e)
    {
        return new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), Lerp(from.z, to.z, e));
    }

    private static float DeltaAngle(float from, float to)
    {
        float delta = (to - from) % 360f;
        if (delta > 180f)
        {
            delta -= 360f;
        }
        else if (delta < -180f)
        {
            delta += 360f;
        }
        return delta;
    }

    private static Quaternion AxisAngle(Vector3 axis, float degrees)
    {
        float length = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
        if (length < 1e-6f)
        {
            return new Quaternion(0f, 0f, 0f, 1f);
        }
        float half = degrees * MathF.PI / 360f;
        float s = MathF.Sin(half) / length;
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
    }

    private static Quaternion Multiply(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
}
