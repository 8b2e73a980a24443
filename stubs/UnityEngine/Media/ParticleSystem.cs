// Stand-in for the Unity engine: ParticleSystem and its module views (no particles; whether it plays
// is kept, in game time).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            private float m_Constant;

            public MinMaxCurve(float constant)
            {
                m_Constant = constant;
            }

            public float constant
            {
                get { return m_Constant; }
                set { m_Constant = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            private Color m_Color;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
            }

            public Color color
            {
                get { return m_Color; }
                set { m_Color = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        // Views onto the system, as in Unity: setting a member through a copy changes the system.
        public struct MainModule
        {
            private ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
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

            public MinMaxCurve startLifetime
            {
                get { return m_System.m_StartLifetime; }
                set { m_System.m_StartLifetime = value.constant; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_System.m_StartSpeed; }
                set { m_System.m_StartSpeed = value.constant; }
            }

            public MinMaxCurve startSize
            {
                get { return m_System.m_StartSize; }
                set { m_System.m_StartSize = value.constant; }
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value.color; }
            }

            public float simulationSpeed
            {
                get { return m_System.m_SimulationSpeed; }
                set
                {
                    m_System.Advance();
                    m_System.m_SimulationSpeed = value;
                }
            }
        }

        public struct EmissionModule
        {
            private ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value.constant; }
            }
        }

        // Unity's defaults for a new system.
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private float m_StartLifetime = 5f;
        private float m_StartSpeed = 5f;
        private float m_StartSize = 1f;
        private Color m_StartColor = Color.white;
        private float m_SimulationSpeed = 1f;
        private bool m_EmissionEnabled = true;
        private float m_RateOverTime = 10f;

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

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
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

        public bool isPaused
        {
            get
            {
                AutoPlay();
                return m_Paused;
            }
        }

        public bool isStopped
        {
            get { return !isPlaying && !m_Paused; }
        }

        public float time
        {
            get
            {
                AutoPlay();
                Advance();
                return m_Loop ? m_Time % m_Duration : System.Math.Min(m_Time, m_Duration);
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
                m_Time += System.Math.Max(0f, now - m_Mark) * m_SimulationSpeed;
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

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_AutoPlayed = true;
                ps.Advance();
                if (ps.m_Playing)
                {
                    ps.m_Playing = false;
                    ps.m_Paused = true;
                }
            }
        }

        // No particles are kept, so there is nothing to remove.
        public void Clear(bool withChildren = true)
        {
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

    public class ParticleSystemRenderer : Renderer
    {
    }
}
