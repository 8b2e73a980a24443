// Stand-in for the Unity engine: Animator and RuntimeAnimatorController (no state machine: the state
// asked for plays its clip in game time; parameters are kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        private List<AnimationClip> m_Clips = new List<AnimationClip>();

        // Also the blank placeholder (what Resources.Load gives for missing art).
        public RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips
        {
            get { return m_Clips.ToArray(); }
        }

        // A state without art gets a placeholder clip named after it.
        internal AnimationClip ClipForState(string state)
        {
            foreach (AnimationClip c in m_Clips)
            {
                if (c.name == state)
                {
                    return c;
                }
            }
            AnimationClip clip = new AnimationClip();
            clip.name = state;
            m_Clips.Add(clip);
            return clip;
        }
    }

    public struct AnimatorStateInfo
    {
        private int m_FullPath;
        private int m_ShortName;
        private float m_NormalizedTime;
        private float m_Length;
        private bool m_Loop;

        internal AnimatorStateInfo(string state, float normalizedTime, float length, bool loop)
        {
            int dot = state.LastIndexOf('.');
            m_FullPath = Animator.StringToHash(dot >= 0 ? state : "Base Layer." + state);
            m_ShortName = Animator.StringToHash(dot >= 0 ? state.Substring(dot + 1) : state);
            m_NormalizedTime = normalizedTime;
            m_Length = length;
            m_Loop = loop;
        }

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        public int shortNameHash
        {
            get { return m_ShortName; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public float length
        {
            get { return m_Length; }
        }

        public bool loop
        {
            get { return m_Loop; }
        }

        public float speed
        {
            get { return 1f; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_ShortName;
        }
    }

    public struct AnimatorClipInfo
    {
        private AnimationClip m_Clip;
        private float m_Weight;

        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            m_Clip = clip;
            m_Weight = weight;
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float weight
        {
            get { return m_Weight; }
        }
    }

    public class Animator : Behaviour
    {
        // The parameter table knows its animator, so a clone made by Instantiate takes its own.
        private sealed class Parameters
        {
            public Animator owner;
            public Dictionary<string, float> values = new Dictionary<string, float>();
        }

        private RuntimeAnimatorController m_Controller;
        private float m_Speed = 1f;
        // Playback and parameters are not copied by Instantiate, as in Unity.
        [System.NonSerialized] private string m_State;
        [System.NonSerialized] private AnimationClip m_StateClip;
        [System.NonSerialized] private float m_StateTime;
        [System.NonSerialized] private float m_Mark;
        [System.NonSerialized] private Parameters m_Parameters;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_State = null;
                m_StateClip = null;
                m_StateTime = 0f;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Advance();
                m_Speed = value;
            }
        }

        private void Advance()
        {
            float now = Time.time;
            if (m_State != null)
            {
                m_StateTime += System.Math.Max(0f, now - m_Mark) * m_Speed;
            }
            m_Mark = now;
        }

        // As in Unity, asking again for the state already playing does not restart it unless a
        // normalized time is given.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (m_Controller == null)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            Advance();
            AnimationClip clip = m_Controller.ClipForState(stateName);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_State == stateName)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            m_State = stateName;
            m_StateClip = clip;
            m_StateTime = normalizedTime * clip.length;
        }

        // No blending is kept: a cross-fade switches at once.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_State == null)
            {
                return new AnimatorStateInfo();
            }
            Advance();
            float length = m_StateClip.length;
            bool loop = m_StateClip.wrapMode == WrapMode.Loop || m_StateClip.wrapMode == WrapMode.PingPong;
            return new AnimatorStateInfo(m_State, m_StateTime / length, length, loop);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (m_State == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new AnimatorClipInfo[] { new AnimatorClipInfo(m_StateClip, 1f) };
        }

        private Dictionary<string, float> Values
        {
            get
            {
                if (m_Parameters == null || !ReferenceEquals(m_Parameters.owner, this))
                {
                    Parameters own = new Parameters();
                    own.owner = this;
                    if (m_Parameters != null)
                    {
                        own.values = new Dictionary<string, float>(m_Parameters.values);
                    }
                    m_Parameters = own;
                }
                return m_Parameters.values;
            }
        }

        private float Get(string name)
        {
            float v;
            Values.TryGetValue(name, out v);
            return v;
        }

        public bool GetBool(string name)
        {
            return Get(name) != 0f;
        }

        public void SetBool(string name, bool value)
        {
            Values[name] = value ? 1f : 0f;
        }

        public int GetInteger(string name)
        {
            return (int)Get(name);
        }

        public void SetInteger(string name, int value)
        {
            Values[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get(name);
        }

        public void SetFloat(string name, float value)
        {
            Values[name] = value;
        }

        // No transitions consume a trigger, so it stays set until reset.
        public void SetTrigger(string name)
        {
            Values[name] = 1f;
        }

        public void ResetTrigger(string name)
        {
            Values[name] = 0f;
        }

        // CRC-32 of the name, as Unity hashes state and parameter names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }
    }
}
