/*
 * When the view adds its listeners, this waits for its child Animation's clip to nearly finish,
 * stops it, and reparents this object onto the main character's ring finger bone.
 */
using UnityEngine;
using System.Collections;

public class BindRingOnBride:TabTale.GameView 
{
    [Inject]
    public CCCharacterManager mCharMgr { get; set; }

    Animation mAnim;

    protected override void AddListeners()
    {
        base.AddListeners();

        //设置绑定新戒指的时机
        mAnim = transform.GetComponentInChildren<Animation>();
        StartCoroutine(BindRing());
    }

    IEnumerator BindRing()
    {
        // Subtracting the current frame's delta ends the wait about one frame before the clip's
        // end.
        yield return new WaitForSeconds(mAnim.clip.length - Time.deltaTime);
        mAnim.Stop();
        this.transform.SetParent(mCharMgr.MainCharacter.Bone.m_RingFingerBone.transform);
    }

}
