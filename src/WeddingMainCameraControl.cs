/*
 * Drives the main camera along an animated fly-through. Each frame it samples the clip at the
 * accumulated time, which moves two marker transforms, and then puts the camera on one marker and
 * aims it at the other. Without an Animation or a clip, it snaps the camera to the markers once
 * and destroys itself. The object also destroys itself once the time passes the clip length.
 */
using UnityEngine;

public class WeddingMainCameraControl : MonoBehaviour 
{
    [HideInInspector]
    public bool m_follow = true;

    [SerializeField]
    Transform m_CameraPosition;
    [SerializeField]
    Transform m_CameraTarget;

    Animation mAnim;
    Camera mMainCamera;
    AnimationClip mClip;
    float mLength;

    int mFrameCount;
    float mTime;

    void Start()
    {
        mAnim = transform.GetComponent<Animation>();
        mMainCamera = Camera.main;

        if (mAnim == null || mAnim.GetClipCount() == 0)
        {
            mMainCamera.transform.position = m_CameraPosition.position;
            mMainCamera.transform.LookAt(m_CameraTarget.position);
            Destroy(this.gameObject);
        }
        else
        {
            mClip = mAnim.clip;
            mLength = CCTool.GetAnimLength(this.gameObject, mClip.name);
        }
    }

    void Update()
    {
        // Clearing m_follow pauses the fly-through. mTime stops too, so playback resumes where it
        // left off.
        if (!m_follow) return;

        mTime += Time.deltaTime;

        if (mTime <= mLength)
        {
            // Sampling by explicit time instead of playing the clip means the pause in Update
            // freezes the pose exactly.
            mClip.SampleAnimation(this.gameObject, mTime);
            mMainCamera.transform.position = m_CameraPosition.position;
            mMainCamera.transform.LookAt(m_CameraTarget.position);

            mFrameCount++;
        }
        else//播放完成删除
        {
            Destroy(this.gameObject);
        }
    }
}
