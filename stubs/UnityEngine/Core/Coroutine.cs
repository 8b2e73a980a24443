// Stand-in for the Unity engine: coroutines and yield instructions, run by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int kRunning = 0, kNextFrame = 1, kSeconds = 2, kEndOfFrame = 3, kCustom = 4, kCoroutine = 5;

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal Coroutine m_Parent;
        internal bool m_Done;
        internal int m_Kind;
        internal int m_Frame;
        internal int m_Phase;
        internal double m_Until;
        internal object m_Wait;
        internal List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntil = -1.0;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0.0)
                    m_WaitUntil = EngineLoop.s_UnscaledTime + waitTime;
                // Waits on simulated unscaled time, which Step advances by one fixed frame,
                // whereas Unity's version reads the real clock (Time.realtimeSinceStartup).
                bool wait = EngineLoop.s_UnscaledTime < m_WaitUntil - 1e-5;
                if (!wait)
                    m_WaitUntil = -1.0;
                return wait;
            }
        }

        public override void Reset()
        {
            m_WaitUntil = -1.0;
        }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> s_Active = new List<Coroutine>();
        static int s_Phase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_Parent = parent;
            s_Active.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.m_Done)
                    return;
                if (!Object.IsAlive(c.m_Owner) || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Stop(c);
                    return;
                }
                c.m_Kind = Coroutine.kRunning;
                c.m_Wait = null;
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.m_Done)
                    return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.m_Routine.Current;
                c.m_Frame = EngineLoop.FrameCount;
                c.m_Phase = s_Phase;
                c.m_Wait = y;
                if (y is WaitForSeconds)
                {
                    c.m_Kind = Coroutine.kSeconds;
                    c.m_Until = EngineLoop.s_Time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.m_Kind = Coroutine.kEndOfFrame;
                }
                else if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (other.m_Done)
                        continue;
                    c.m_Kind = Coroutine.kCoroutine;
                    other.m_Waiters.Add(c);
                }
                else if (y is CustomYieldInstruction)
                {
                    c.m_Kind = Coroutine.kCustom;
                }
                else if (y is IEnumerator)
                {
                    Coroutine child = new Coroutine();
                    child.m_Owner = c.m_Owner;
                    child.m_Routine = (IEnumerator)y;
                    child.m_Parent = c;
                    child.m_Waiters.Add(c);
                    s_Active.Add(child);
                    c.m_Kind = Coroutine.kCoroutine;
                    c.m_Wait = child;
                    Advance(child);
                }
                else
                {
                    c.m_Kind = Coroutine.kNextFrame;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            Coroutine[] waiters = c.m_Waiters.ToArray();
            c.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (!w.m_Done && w.m_Kind == Coroutine.kCoroutine && ReferenceEquals(w.m_Wait, c))
                    Advance(w);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_Done)
                return;
            c.m_Done = true;
            Coroutine child = c.m_Wait as Coroutine;
            if (child != null && ReferenceEquals(child.m_Parent, c))
                Stop(child);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (!c.m_Done && ReferenceEquals(c.m_Owner, owner) && match(c))
                    Stop(c);
            }
        }

        // Resumes the coroutines whose wait is over: the update phase, or the end-of-frame phase.
        internal static void Process(bool endOfFrame)
        {
            s_Phase++;
            int frame = EngineLoop.FrameCount;
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (c.m_Done || c.m_Phase == s_Phase)
                    continue;
                bool ready = false;
                if (endOfFrame)
                {
                    ready = c.m_Kind == Coroutine.kEndOfFrame;
                }
                else if (c.m_Frame < frame)
                {
                    switch (c.m_Kind)
                    {
                        case Coroutine.kNextFrame:
                            ready = true;
                            break;
                        case Coroutine.kSeconds:
                            ready = EngineLoop.s_Time >= c.m_Until - 1e-5;
                            break;
                        case Coroutine.kCustom:
                            try
                            {
                                ready = !((IEnumerator)c.m_Wait).MoveNext();
                            }
                            catch (Exception e)
                            {
                                Messages.LogException(e);
                                Stop(c);
                            }
                            break;
                    }
                }
                if (ready)
                    Advance(c);
            }
            s_Active.RemoveAll(c => c.m_Done);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_Active)
                c.m_Done = true;
            s_Active.Clear();
        }
    }
}
