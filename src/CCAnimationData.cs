using UnityEngine;

/// <summary>
/// One clip a character can play: the animator state name, the sound key played with it ("" for
/// none) and whether it loops. Compared by reference, so shared clips come from GameData.
/// </summary>
public class CCAnimationData
{
    private readonly string m_AnimName;
    private readonly string m_SoundKey;
    private readonly WrapMode m_WrapMode;

    public CCAnimationData(string animName, string soundKey, WrapMode wrapMode)
    {
        m_AnimName = animName;
        m_SoundKey = soundKey ?? string.Empty;
        m_WrapMode = wrapMode;
    }

    public string AnimName
    {
        get { return m_AnimName; }
    }

    public string SoundKey
    {
        get { return m_SoundKey; }
    }

    public WrapMode mWrapMode
    {
        get { return m_WrapMode; }
    }

    public override string ToString()
    {
        return m_AnimName;
    }
}
