/*
 * Turns a guest toward the main character's main bone every frame, changing only the pitch. Yaw
 * and roll stay at the local angles captured in AddListeners, so Play must start after that. Play
 * never ends on its own; its caller stops the coroutine.
 */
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

    public IEnumerator Play()
    {
        GameObject tBrideBone = mCharacterMgr.MainCharacter.Bone.MainBone;

        while (true)
        {
            transform.LookAt(tBrideBone.transform);
            Vector3 tAngles = transform.localEulerAngles;
            tAngles.y = mOriginLocalAngle.y;
            tAngles.z = mOriginLocalAngle.z;
            // Angles above 180 are mirrored as 360 - x, so 350 becomes 10 and 90 stays 90; the
            // result always lies in 0..180.
            if (tAngles.x <= 180) tAngles.x = Mathf.Clamp(tAngles.x, 0, 180);
            else tAngles.x = Mathf.Clamp(360 - tAngles.x, 0, 180);
            transform.transform.localEulerAngles = tAngles;     
            yield return new WaitForEndOfFrame();
        }
    } 

}
