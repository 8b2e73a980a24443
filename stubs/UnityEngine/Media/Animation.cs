// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip, WrapMode
// (no curves; what plays and for how long is kept, in game time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Default, Once and Loop exist here; Unity's WrapMode also has Clamp (equal to Once),
    /// PingPong and ClampForever.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
    }

    public class AnimationClip : Object
    {
        private WrapMode m_WrapMode = WrapMode.Default;

        // Also the blank placeholder (what Resources.Load gives for missing art).
        public AnimationClip()
        {
        }

        // No curves are kept, so every clip has the placeholder length.
        public float length
        {
            get { return 1f; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        // No curves: sampling moves nothing.
        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    public class AnimationState
    {
        internal Animation m_Animation;
        private AnimationClip m_Clip;
        private string m_Name;
        private WrapMode m_WrapMode;
        /// <summary>
        /// No public speed or time property is exposed, so a state here always runs at speed 1 and
        /// its time can't be read or set; Unity's AnimationState lets both be set.
        /// </summary>
        private float m_Speed = 1f;
        private bool m_Enabled;
        private float m_Time;
        private float m_Mark;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_Animation = animation;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip.wrapMode;
        }

        internal AnimationState CopyFor(Animation animation)
        {
            AnimationState s = new AnimationState(animation, m_Clip, m_Name);
            s.m_WrapMode = m_WrapMode;
            s.m_Speed = m_Speed;
            return s;
        }

        public string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float length
        {
            get { return m_Clip.length; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public bool enabled
        {
            get
            {
                Advance();
                return m_Enabled;
            }
            set
            {
                Advance();
                m_Enabled = value;
                m_Mark = Time.time;
            }
        }

        internal void Start()
        {
            Advance();
            if (!m_Enabled)
            {
                m_Time = 0f;
                m_Enabled = true;
                m_Mark = Time.time;
            }
        }

        // Counts the playing time from an earlier moment.
        internal void StartedAt(float mark)
        {
            m_Mark = mark;
        }

        internal void Stop()
        {
            m_Enabled = false;
            m_Time = 0f;
        }

        // Time runs while enabled; a Once clip that reaches its end stops and rewinds, as in Unity.
        private void Advance()
        {
            if (!m_Enabled)
            {
                return;
            }
            float now = Time.time;
            m_Time += System.Math.Max(0f, now - m_Mark) * m_Speed;
            m_Mark = now;
            WrapMode mode = m_WrapMode;
            if (mode == WrapMode.Default)
            {
                mode = m_Animation.wrapMode != WrapMode.Default ? m_Animation.wrapMode : WrapMode.Once;
            }
            if (mode == WrapMode.Once && (m_Time >= length || m_Time < 0f))
            {
                Stop();
            }
        }
    }

    /// <summary>
    /// Unlike Unity's Animation, there is no indexer by name and no Rewind, Sample, Blend or
    /// PlayQueued; states are reached only by enumerating the component.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private AnimationClip m_Clip;
        private bool m_PlayAutomatically = true;
        private WrapMode m_WrapMode = WrapMode.Default;
        private List<AnimationState> m_States = new List<AnimationState>();
        [System.NonSerialized] private bool m_AutoPlayed;
        [System.NonSerialized] private float m_Created = Time.time;

        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && FindState(value) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool playAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        // Also applies to every state, as in Unity.
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set
            {
                m_WrapMode = value;
                foreach (AnimationState s in States)
                {
                    s.wrapMode = value;
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                AutoPlay();
                foreach (AnimationState s in States)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // A clone made by Instantiate shares the list with its source; it takes fresh states of its own.
        private List<AnimationState> States
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (!ReferenceEquals(s.m_Animation, this))
                    {
                        List<AnimationState> own = new List<AnimationState>();
                        foreach (AnimationState source in m_States)
                        {
                            own.Add(source.CopyFor(this));
                        }
                        m_States = own;
                        break;
                    }
                }
                return m_States;
            }
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState s in States)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        private AnimationState FindState(AnimationClip clip)
        {
            AnimationState found = FindState(clip.name);
            if (found != null && ReferenceEquals(found.clip, clip))
            {
                return found;
            }
            foreach (AnimationState s in States)
            {
                if (ReferenceEquals(s.clip, clip))
                {
                    return s;
                }
            }
            return null;
        }

        // playAutomatically: Unity plays the default clip when the object is enabled. The engine sends
        // no messages to this component, so the first question about playback starts it, counting
        // its time from when the component was made (added, instantiated or built with its scene).
        private void AutoPlay()
        {
            if (m_AutoPlayed)
            {
                return;
            }
            m_AutoPlayed = true;
            if (m_PlayAutomatically && m_Clip != null && enabled && gameObject.activeInHierarchy && Play())
            {
                FindState(m_Clip).StartedAt(m_Created);
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> states = States;
            AnimationState old = FindState(newName);
            if (old != null)
            {
                states.Remove(old);
            }
            AnimationState s = new AnimationState(this, clip, newName);
            if (m_WrapMode != WrapMode.Default)
            {
                s.wrapMode = m_WrapMode;
            }
            states.Add(s);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = FindState(name);
            return s != null ? s.clip : null;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public bool Play()
        {
            if (m_Clip == null)
            {
                m_AutoPlayed = true;
                return false;
            }
            AnimationState s = FindState(m_Clip);
            return s != null && Play(s.name);
        }

        // Stops the other states; a state that is already playing goes on without rewinding.
        public bool Play(string animation)
        {
            m_AutoPlayed = true;
            AnimationState target = FindState(animation);
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in States)
            {
                if (s != target)
                {
                    s.Stop();
                }
            }
            target.Start();
            return true;
        }

        // No blending is kept: a cross-fade switches at once.
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            m_AutoPlayed = true;
            foreach (AnimationState s in States)
            {
                s.Stop();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }
    }
}
