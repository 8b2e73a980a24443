// Stand-in for the Unity engine: AudioSource, AudioClip (silent; what plays is kept,
// in real time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Also the blank placeholder (what Resources.Load gives for missing art).
        public AudioClip()
        {
        }

        // No samples are kept, so every clip has the placeholder length.
        public float length
        {
            get { return 1f; }
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;
        // Playback is not copied by Instantiate, as in Unity.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_Time;
        [System.NonSerialized] private float m_Mark;
        [System.NonSerialized] private float m_OneShotsEnd;
        [System.NonSerialized] private bool m_AutoPlayed;
        [System.NonSerialized] private float m_Created = Time.unscaledTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get
            {
                AutoPlay();
                Advance();
                return (m_Playing && !m_Paused) || Time.unscaledTime < m_OneShotsEnd;
            }
        }

        // playOnAwake: Unity plays the clip when the source is enabled. The engine sends no messages
        // to this component, so the first question about playback starts it, counting its time from
        // when the component was made (added, instantiated or built with its scene).
        private void AutoPlay()
        {
            if (m_AutoPlayed)
            {
                return;
            }
            m_AutoPlayed = true;
            if (m_PlayOnAwake && m_Clip != null && enabled && gameObject.activeInHierarchy)
            {
                Play();
                m_Mark = m_Created;
            }
        }

        private void Advance()
        {
            float now = Time.unscaledTime;
            if (m_Playing && !m_Paused)
            {
                m_Time += System.Math.Max(0f, now - m_Mark);
                if (!m_Loop && m_Time >= m_Clip.length)
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
            m_Mark = now;
        }

        public void Play()
        {
            m_AutoPlayed = true;
            Advance();
            m_Paused = false;
            m_Time = 0f;
            m_Playing = m_Clip != null;
        }

        public void Stop()
        {
            m_AutoPlayed = true;
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShotsEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                return;
            }
            m_OneShotsEnd = System.Math.Max(m_OneShotsEnd, Time.unscaledTime + clip.length);
        }
    }
}
