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
            m_StateTime = normalizedTime * clip.length;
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

        public void SetBool(string name, bool value)
        {
            Values[name] = value ? 1f : 0f;
        }
    }
}
