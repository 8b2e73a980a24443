/*
 * Times each clip itself instead of reading Animator state. PlayAnimation starts the state, takes
 * the clip's length from the controller and resets a timer. Update advances that timer, and
 * OnClipEnd then asks the scene animation data for the next clip or restarts a looping one.
 * SetAnimatorController should come first: without a controller, PlayAnimation only warns, yet it
 * still times the clip, plays the sound and raises m_OnPlayAnimation.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a character's clips on its Animator. Each clip plays for its length; when it ends, the
/// scene's animation data picks the next one (auto switch, on by default), otherwise a looping
/// clip starts over and a one-shot clip holds its last frame.
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
    /// <summary>
    /// This length is used when no clip can be found, so timing and auto switching still move on
    /// after one second.
    /// </summary>
    private const float DefaultClipLength = 1f;

    /// <summary>
    /// Raised after every PlayAnimation call, including clips picked by auto switch, but not on
    /// loop restarts.
    /// </summary>
    public Action<CCAnimationData> m_OnPlayAnimation;

    [NonSerialized]
    private Animator m_Animator;
    [NonSerialized]
    private string m_ControllerName;
    [NonSerialized]
    private ISceneAnimationData m_SceneAnimData;
    [NonSerialized]
    private bool m_AutoSwitch = true;
    [NonSerialized]
    private CCAnimationData m_CurrAnimData;
    [NonSerialized]
    private float m_ClipLength;
    [NonSerialized]
    private float m_ClipTime;
    /// <summary>
    /// Update counts time only while this is true. It is cleared when the controller changes or
    /// when a clip ends without a successor.
    /// </summary>
    [NonSerialized]
    private bool m_Playing;

    public ISceneAnimationData SceneAnimData
    {
        get { return m_SceneAnimData; }
    }

    public CCAnimationData CurrAnimData
    {
        get { return m_CurrAnimData; }
    }

    private Animator CharacterAnimator
    {
        get
        {
            if (m_Animator == null)
            {
                // The search includes inactive children; if none is found, an Animator is added
                // here, so this property never returns null.
                m_Animator = GetComponentInChildren<Animator>(true);
                if (m_Animator == null)
                {
                    m_Animator = gameObject.AddComponent<Animator>();
                }
            }
            return m_Animator;
        }
    }

    public void SetAnimatorController(string name)
    {
        RuntimeAnimatorController controller = Resources.Load<RuntimeAnimatorController>(name);
        if (controller == null)
        {
            Debug.LogError("CCCharacterAnimation: no animator controller " + name);
            return;
        }
        m_ControllerName = name;
        CharacterAnimator.runtimeAnimatorController = controller;
        // Stops timing the previous clip. Nothing auto-switches until the next PlayAnimation.
        m_Playing = false;
    }

    public void SetAnimationData(ISceneAnimationData data)
    {
        m_SceneAnimData = data;
    }

    public void SetAutoSwithEnable(bool enable)
    {
        m_AutoSwitch = enable;
    }

    /// <summary>
    /// Plays the clip the animation data gives next (nothing when it gives none).
    /// </summary>
    public void SwitchAnimation()
    {
        if (m_SceneAnimData == null)
        {
            return;
        }
        CCAnimationData next = m_SceneAnimData.GetNextAnimData();
        if (next != null)
        {
            PlayAnimation(next);
        }
    }

    public void PlayAnimation(CCAnimationData data)
    {
        if (data == null)
        {
            return;
        }
        Animator animator = CharacterAnimator;
        if (animator.runtimeAnimatorController == null)
        {
            Debug.LogWarning("CCCharacterAnimation: " + name + " has no animator controller for " + data.AnimName);
        }
        else
        {
            // Playing on layer 0 from normalized time 0 restarts the state even if it is already
            // playing.
            animator.Play(data.AnimName, 0, 0f);
        }
        m_CurrAnimData = data;
        m_ClipLength = GetAnimatinClipLength(data);
        m_ClipTime = 0f;
        m_Playing = true;

        if (!string.IsNullOrEmpty(data.SoundKey))
        {
            CCSound.Play(data.SoundKey);
        }
        if (m_OnPlayAnimation != null)
        {
            m_OnPlayAnimation(data);
        }
    }

    /// <summary>
    /// Plays the clip and waits until it has run once.
    /// </summary>
    public IEnumerator StartPlay(CCAnimationData data)
    {
        PlayAnimation(data);
        // WaitForSeconds uses scaled time. The wait covers only this clip's length, even if auto
        // switch starts another clip afterwards.
        yield return new WaitForSeconds(GetAnimatinClipLength(data));
    }

    public float GetAnimatinClipLength(CCAnimationData data)
    {
        if (data == null)
        {
            return 0f;
        }
        AnimationClip clip = GetAnimationClip(data.AnimName);
        // For example, a 2.5 s clip yields 2.5; a missing clip with no fallback yields 1.
        return clip != null ? clip.length : DefaultClipLength;
    }

    /// <summary>
    /// The clip of that name in the current animator controller; a placeholder clip when the
    /// controller has none.
    /// </summary>
    public AnimationClip GetAnimationClip(string clipName)
    {
        RuntimeAnimatorController controller = CharacterAnimator.runtimeAnimatorController;
        if (controller != null)
        {
            // The first clip whose name matches wins.
            foreach (AnimationClip clip in controller.animationClips)
            {
                if (clip != null && clip.name == clipName)
                {
                    return clip;
                }
            }
        }
        // Falls back to a clip loaded from Resources under that name. When that also fails, the
        // error is logged and callers get null.
        AnimationClip placeholder = Resources.Load<AnimationClip>(clipName);
        if (placeholder == null)
        {
            Debug.LogError("CCCharacterAnimation: no clip " + clipName + " in " + m_ControllerName);
        }
        return placeholder;
    }

    private void Update()
    {
        if (!m_Playing)
        {
            return;
        }
        // Scaled time means a time scale of 0 freezes the timer and therefore the switching.
        m_ClipTime += Time.deltaTime;
        // A clip length of 0 ends the clip on the first Update.
        if (m_ClipTime < m_ClipLength)
        {
            return;
        }
        OnClipEnd();
    }

    private void OnClipEnd()
    {
        // Cleared first so that a one-shot clip with no successor stops being timed and the
        // Animator holds its last frame.
        m_Playing = false;
        // A successor from the scene data takes precedence over looping the current clip.
        if (m_AutoSwitch && m_SceneAnimData != null)
        {
            CCAnimationData next = m_SceneAnimData.GetNextAnimData();
            if (next != null)
            {
                PlayAnimation(next);
                return;
            }
        }
        // The restart bypasses PlayAnimation, so m_OnPlayAnimation is not raised and the previous
        // m_ClipLength is kept.
        if (m_CurrAnimData != null && m_CurrAnimData.mWrapMode == WrapMode.Loop)
        {
            // A loop starts over without its sound.
            if (CharacterAnimator.runtimeAnimatorController != null)
            {
                CharacterAnimator.Play(m_CurrAnimData.AnimName, 0, 0f);
            }
            m_ClipTime = 0f;
            m_Playing = true;
        }
    }
}
