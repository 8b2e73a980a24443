/*
 * Shows a finger-and-arrow hint. Its three objects start hidden when listeners are attached.
 * PlayStart reveals them and tweens the finger toward the end marker's position, repeating the
 * tween mRepeatCount times. PlayEnd hides and destroys the whole view.
 */
using UnityEngine;
using TabTale;

public class ArrowGuide : GameView
{
    [SerializeField]
    private GameObject m_Finger;
    [SerializeField]
    private GameObject m_EndPos;
    [SerializeField]
    private GameObject m_Arrow;

    Vector3 mEndPos;

    static float mAnimTime = 1.5f;

    static int mRepeatCount = 3;

    protected override void AddListeners()
    {
        base.AddListeners();
        
        m_Finger.SetActive(false);
        m_EndPos.SetActive(false);
        m_Arrow.SetActive(false);
        // The target is read once here, so moving the end marker afterwards does not change where
        // the finger goes.
        mEndPos = m_EndPos.transform.position;
    }

    protected override void RemoveListeners()
    {
        if (m_Finger != null)
        {
            LeanTween.cancel(m_Finger);
        }
        base.RemoveListeners();
    }

    public void PlayStart()
    {
        m_Finger.SetActive(true);
        m_EndPos.SetActive(true);
        m_Arrow.SetActive(true);
        if (m_Finger != null)
        {
            // Ignoring time scale keeps the hint moving while the game is paused with a time scale
            // of zero; the finger object is destroyed once the repeats finish.
            LeanTween.move(m_Finger, mEndPos, mAnimTime).setIgnoreTimeScale(true).setRepeat(mRepeatCount).setDestroyOnComplete(true);
        }
    }

    public void PlayEnd()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
