using UnityEngine;
using System.Collections;

public class GuestLookAtBride:TabTale.GameView 
{
    [Inject]
    public CCCharacterManager mCharacterMgr { get; set; }

    Vector3 mOriginLocalAngle;

    protected override void AddListeners()
    {
        base.AddListeners();

        mOriginLocalAngle = transform.localEulerAngles;
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    /// <summary>
    /// Runs until the coroutine is stopped. Original local y and z are kept, so the guest only
    /// tilts on x toward the bride's main bone.
    /// </summary>
    public IEnumerator Play()
    {
        GameObject mObj = mCharacterMgr.MainCharacter.Bone.MainBone;

        while (true)
        {
            transform.LookAt(mObj.transform);
            Vector3 tv3 = transform.localEulerAngles;
            tv3.y = mOriginLocalAngle.y;
            tv3.z = mOriginLocalAngle.z;
            // An x above 180 is mirrored to a positive angle; e.g. 350 becomes 10.
            if (tv3.x <= 180) tv3.x = Mathf.Clamp(tv3.x, 0, 180);
            else tv3.x = Mathf.Clamp(360 - tv3.x, 0, 180);
            transform.transform.localEulerAngles = tv3;     
            yield return new WaitForEndOfFrame();
        }
    } 

}
