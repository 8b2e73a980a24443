// Stand-in for LeanTween: the static tween starter, stepped once a frame from EngineLoop.AfterUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Move, to, time));
    }

    // Moves the anchored position, as UI code expects.
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr(rectTrans.gameObject, LTDescr.Kind.MoveAnchored, to, time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, to, time));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveZ, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, to, time));
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr(rectTrans.gameObject, LTDescr.Kind.Scale, to, time));
    }

    // World euler angles, each axis the short way round.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Rotate, to, time));
    }

    // Local z angle, straight from the current value to the given one.
    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0f, 0f), time));
    }

    // Turns by 'add' degrees about a local axis.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr descr = new LTDescr(gameObject, LTDescr.Kind.RotateAroundLocal, new Vector3(add, 0f, 0f), time);
        descr.m_Axis = axis;
        return Add(descr);
    }

    // The UI Graphic colour on the object, else its Renderer's material colour.
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        LTDescr descr = new LTDescr(gameObject, LTDescr.Kind.Color, Vector3.zero, time);
        descr.m_ToColor = to;
        return Add(descr);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        return color(rectTrans.gameObject, to, time);
    }

    // Stops every tween on the object; no completion callbacks run.
    public static void cancel(GameObject gameObject)
    {
        for (int i = s_Tweens.Count - 1; i >= 0; i--)
        {
            LTDescr descr = s_Tweens[i];
            if (ReferenceEquals(descr.m_GameObject, gameObject))
            {
                descr.m_Alive = false;
                s_Tweens.RemoveAt(i);
            }
        }
    }

    private static LTDescr Add(LTDescr descr)
    {
        // Unsubscribing first keeps exactly one subscription.
        EngineLoop.AfterUpdate -= Update;
        EngineLoop.AfterUpdate += Update;
        s_Tweens.Add(descr);
        return descr;
    }

    internal static void Remove(LTDescr descr)
    {
        descr.m_Alive = false;
        s_Tweens.Remove(descr);
    }

    // One frame for every tween, in the order they were started. Tweens started by callbacks
    // during this step first move on the next frame.
    private static void Update()
    {
        LTDescr[] tweens = s_Tweens.ToArray();
        foreach (LTDescr descr in tweens)
        {
            if (!descr.m_Alive)
            {
                continue;
            }
            try
            {
                descr.Step();
            }
            catch (Exception e)
            {
                Remove(descr);
                Debug.LogError("LeanTween: " + e);
            }
        }
    }
}
