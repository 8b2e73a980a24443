/*
 * Keeps the camera slowly drifting in a six-step loop and, on MoveIn, glides it to a preset
 * position and angle before drifting again. m_MoveCoroutine always holds whichever coroutine is
 * current, so MoveIn can stop the drift or an earlier move before starting its own. movescale sets
 * the drift size and is overwritten by MoveInAction, so the drift amplitude depends on the last
 * preset chosen.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class CSCameraControl : GameView
{
    [Inject]
    public CCCharacterManager m_CharacterManager { get; set; }
    [SerializeField]
    private Vector3[] m_CameraPos;
    [SerializeField]
    private Vector3[] m_CameraAngel;
    private Coroutine m_MoveCoroutine;

    /// <summary>
    /// Drift amplitude: X and Y steps move by movescale and Z steps by half of it. For example, 0.3
    /// gives ±0.3 on X and ±0.15 on Z.
    /// </summary>
    [SerializeField]
    private float movescale = 0.3f;

    protected override void Start()
    {
        base.Start();
        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }

    /// <summary>
    /// Each step tweens relative to the current world position over 3 s and then waits 3 s, so one
    /// step ends before the next reads the position. Summed over the six steps, X (+1 −1 −1 +1 +1
    /// −1), Y (0 +1 −1 −1 +1 0) and Z (+½ −½ −½ +½ +½ −½) all return to zero, so the loop closes on
    /// its start point.
    /// </summary>
    private IEnumerator showCameraAni()
    {
        while (true)
        {
            LeanTween.moveX(this.gameObject, this.transform.position.x + movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);

            LeanTween.moveX(this.gameObject, this.transform.position.x - movescale, 3);
            LeanTween.moveY(this.gameObject, this.transform.position.y + movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);

            LeanTween.moveX(this.gameObject, this.transform.position.x - movescale, 3);
            LeanTween.moveY(this.gameObject, this.transform.position.y - movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);

            LeanTween.moveX(this.gameObject, this.transform.position.x + movescale, 3);
            LeanTween.moveY(this.gameObject, this.transform.position.y - movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);

            LeanTween.moveX(this.gameObject, this.transform.position.x + movescale, 3);
            LeanTween.moveY(this.gameObject, this.transform.position.y + movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);

            LeanTween.moveX(this.gameObject, this.transform.position.x - movescale, 3);
            LeanTween.moveZ(this.gameObject, this.transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
        }
    }

    public void MoveIn(int index)
    {
        // Stopping the current coroutine keeps a running drift loop from issuing tweens against
        // the new target.
        if (m_MoveCoroutine != null)
        {
            StopCoroutine(m_MoveCoroutine);
            m_MoveCoroutine = null;
        }
        m_MoveCoroutine = StartCoroutine(MoveInAction(index));
    }

    /// <summary>
    /// index selects the entry in both m_CameraPos and m_CameraAngel, so both arrays need an entry
    /// at that index.
    /// </summary>
    private IEnumerator MoveInAction(int index)
    {
        // Preset 0 gets a wider drift (0.5) than the others (0.2).
        if (index == 0)
        {
            movescale = 0.5f;
        }
        else
        {
            movescale = 0.2f;
        }
         
        // Preset 1 moves over 1.2 s, and every other preset over 0.8 s.
        float time = 0.8f;
        if (index == 1)
        {
            time += 0.4f;
        }
        CCAction.Stop(gameObject);
        CCAction.MoveLocal(gameObject, m_CameraPos[index], time, LeanTweenType.easeInOutSine);
        CCAction.RotateTo(gameObject, m_CameraAngel[index], time, LeanTweenType.easeInOutSine);

        // The wait matches the tween time, so drift resumes only once the camera has arrived.
        yield return new WaitForSeconds(time);
        // Reassigning the field lets a later MoveIn stop the resumed drift.
        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }
}
