/*
 * Plays looping background music and one-shot effects through two AudioSources on one shared
 * object, and owner-bound sounds on each owner's own AudioSource, with the on/off setting kept in
 * PlayerPrefs. Every clip is loaded from Resources by a string key, and scene music keys are
 * lowercased enum names. The static m_MusicKey holds the current music: PlayBgMusic sets it,
 * StartMusic plays it and SetSoundEnable(true) plays it again. The two static sources exist only
 * after GetRoot has run, which is why MusicPlaying and the stop path check m_Root first.
 */
using UnityEngine;

public static class CCSound
{
    private const string SoundEnableKey = "cc_sound_enable";

    private static GameObject m_Root;
    private static AudioSource m_MusicSource;
    private static AudioSource m_EffectSource;
    private static string m_MusicKey = string.Empty;

    public static bool GetSoundEnable()
    {
        // The default of 1 means sound counts as on until a value has been saved.
        return PlayerPrefs.GetInt(SoundEnableKey, 1) == 1;
    }

    /// <summary>
    /// Saved at once. Turning sound off stops what plays; turning it on resumes the current music.
    /// </summary>
    public static void SetSoundEnable(bool enable)
    {
        // This is read before SetInt, because afterwards GetSoundEnable would already return the
        // new value and changed would always be false.
        bool changed = enable != GetSoundEnable();
        PlayerPrefs.SetInt(SoundEnableKey, enable ? 1 : 0);
        PlayerPrefs.Save();
        if (enable)
        {
            // Music restarts when sound was just turned on, or when it was already on but nothing
            // is playing (for example, the root was destroyed); on and already playing leaves the
            // music alone.
            if (changed || !MusicPlaying())
            {
                StartMusic();
            }
        }
        else
        {
            // Both sources are added together with the root, so a live root means both exist.
            if (m_Root != null)
            {
                m_MusicSource.Stop();
                m_EffectSource.Stop();
            }
            if (changed)
            {
                Debug.Log("Sound off");
            }
        }
    }

    public static void Play(GameAudioType type)
    {
        if (type == GameAudioType.None)
        {
            return;
        }
        // The enum value's name is the Resources key.
        Play(type.ToString());
    }

    // A one-shot effect by clip key.
    public static void Play(string key)
    {
        if (string.IsNullOrEmpty(key) || !GetSoundEnable())
        {
            return;
        }
        AudioClip clip = LoadClip(key);
        if (clip == null)
        {
            return;
        }
        // The shared object is created only once a clip has loaded, so a missing clip creates
        // nothing.
        GetRoot();
        m_EffectSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays on the owner's own AudioSource, so that Stop(owner) or destroying the owner ends it.
    /// </summary>
    public static void Play(GameObject owner, GameAudioType type, bool loop)
    {
        if (owner == null || type == GameAudioType.None || !GetSoundEnable())
        {
            return;
        }
        AudioClip clip = LoadClip(type.ToString());
        if (clip == null)
        {
            return;
        }
        // An owner's existing first AudioSource is reused, and setting its clip replaces whatever
        // it was playing.
        AudioSource source = owner.GetComponent<AudioSource>();
        if (source == null)
        {
            source = owner.AddComponent<AudioSource>();
            source.playOnAwake = false;
        }
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    public static void Stop(GameObject owner)
    {
        if (owner == null)
        {
            return;
        }
        AudioSource source = owner.GetComponent<AudioSource>();
        if (source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Loops the music; the same music already playing goes on. With sound off the key is kept and
    /// plays when sound comes back.
    /// </summary>
    public static void PlayBgMusic(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        // The same key that is no longer playing falls through and starts again.
        if (key == m_MusicKey && MusicPlaying())
        {
            return;
        }
        // The key is stored even with sound off, so that turning sound on later plays it.
        m_MusicKey = key;
        if (GetSoundEnable())
        {
            StartMusic();
        }
    }

    public static void PlayBgMusic(GameSceneID sceneId)
    {
        PlayBgMusic(GetMusicKey(sceneId));
    }

    private static string GetMusicKey(GameSceneID sceneId)
    {
        GameBgMusicType type;
        // Scenes not listed here get DressupAndMakeup.
        switch (sceneId)
        {
            case GameSceneID.CoverPage:
            case GameSceneID.Map:
                type = GameBgMusicType.CoverAndMap;
                break;
            case GameSceneID.Spa:
                type = GameBgMusicType.Spa;
                break;
            case GameSceneID.CoverShoot:
            case GameSceneID.PersonalShopper:
                type = GameBgMusicType.PhotoAndRole;
                break;
            case GameSceneID.WeddingCeremony:
                type = GameBgMusicType.Wedding_Ceremony;
                break;
            default:
                type = GameBgMusicType.DressupAndMakeup;
                break;
        }
        // For example, Spa becomes the key "spa".
        return type.ToString().ToLowerInvariant();
    }

    private static void StartMusic()
    {
        if (string.IsNullOrEmpty(m_MusicKey))
        {
            return;
        }
        AudioClip clip = LoadClip(m_MusicKey);
        if (clip == null)
        {
            return;
        }
        // The root is created here and not earlier, so a bad key never creates the sound object.
        GetRoot();
        m_MusicSource.clip = clip;
        m_MusicSource.loop = true;
        m_MusicSource.Play();
        Debug.Log("Music: " + m_MusicKey);
    }

    private static bool MusicPlaying()
    {
        // A destroyed root compares equal to null in Unity, so its destroyed source is never
        // touched.
        return m_Root != null && m_MusicSource.isPlaying;
    }

    private static AudioClip LoadClip(string key)
    {
        // Resources.Load returns null for an unknown key, and a warning is logged on every such
        // call.
        AudioClip clip = Resources.Load<AudioClip>(key);
        if (clip == null)
        {
            Debug.LogWarning("CCSound: no clip " + key);
        }
        return clip;
    }

    // The sound object lives across scene loads; it is made again if it was destroyed.
    private static GameObject GetRoot()
    {
        if (m_Root == null)
        {
            m_Root = new GameObject("CCSound");
            Object.DontDestroyOnLoad(m_Root);
            m_MusicSource = m_Root.AddComponent<AudioSource>();
            m_MusicSource.playOnAwake = false;
            m_EffectSource = m_Root.AddComponent<AudioSource>();
            m_EffectSource.playOnAwake = false;
        }
        return m_Root;
    }
}
