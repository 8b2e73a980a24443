// Stand-in for the Unity engine: ParticleSystem and its module views (no particles; whether it plays
// is kept, in game time).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Views onto the system, as in Unity: setting a member through a copy changes the system.
        public struct MainModule
        {
            private ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return m_System.m_PlayOnAwake; }
                set { m_System.m_PlayOnAwake = value; }
            }
        }

        // Unity's defaults for a new system.
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private float m_StartLifetime = 5f;

        // Playback is not copied by Instantiate, as in Unity.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_Time;
        [System.NonSerialized] private float m_Mark;
        [System.NonSerialized] private bool m_AutoPlayed;
        [System.NonSerialized] private float m_Created = Time.time;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // A system that does not loop plays until its duration is over and its last particles have
        // lived out their start lifetime.
        public bool isPlaying
        {
            get
            {
                AutoPlay();
                Advance();
                return m_Playing;
            }
        }

        // playOnAwake: the engine sends no messages to this component, so the first question about
        // playback starts a system that is active, counting its time from when the component was
        // made (added, instantiated or built with its scene).
        private void AutoPlay()
        {
            if (m_AutoPlayed)
            {
                return;
            }
            m_AutoPlayed = true;
            if (m_PlayOnAwake && gameObject.activeInHierarchy)
            {
                PlaySelf();
                m_Mark = m_Created;
            }
        }

        private void Advance()
        {
            float now = Time.time;
            if (m_Playing)
            {
                m_Time += System.Math.Max(0f, now - m_Mark);
                if (!m_Loop && m_Time >= m_Duration + m_StartLifetime)
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
            m_Mark = now;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        private void PlaySelf()
        {
            m_AutoPlayed = true;
            Advance();
            if (!m_Playing)
            {
                if (!m_Paused)
                {
                    m_Time = 0f;
                }
                m_Playing = true;
            }
            m_Paused = false;
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.PlaySelf();
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_AutoPlayed = true;
                ps.m_Playing = false;
                ps.m_Paused = false;
                ps.m_Time = 0f;
            }
        }

        // Fast-forwards to the given time (from the start when restart) and leaves the system paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_AutoPlayed = true;
                ps.Advance();
                ps.m_Time = restart ? t : ps.m_Time + t;
                ps.m_Playing = false;
                ps.m_Paused = true;
            }
        }
    }
}
