/*
 * Slides this mask object from startPos to endPos over moveTotalTime seconds, then deactivates it.
 * While the mask moves, its own material and every renderer under target, inactive ones included,
 * have their render queues raised by 4000; the same amount is taken back when the move ends.
 * target must be set before Start runs.
 */
using UnityEngine;

public class VenueMaskMove : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 endPos;
    public float moveTotalTime = 1f;
    private float m_MoveTime;
    private bool m_IsMoving;
    public GameObject target;
    public GameObject effect;
    private Renderer m_MaskRenderer;
    private Renderer[] m_TargetRenderers;

    private void Start() {
        m_MaskRenderer = GetComponent<Renderer>();
        m_TargetRenderers = target.GetComponentsInChildren<Renderer>(true);
        ChangeRenderQueue(4000);
        m_MoveTime = 0;
        m_IsMoving = true;
    }

    private void Update() {
        if (m_IsMoving == false)
            return;

        m_MoveTime += Time.deltaTime;

        // Lerp clamps its factor to 1, so a last frame that overshoots moveTotalTime still lands
        // exactly on endPos.
        transform.localPosition = Vector3.Lerp(startPos, endPos, m_MoveTime / moveTotalTime);

        if (m_MoveTime >= moveTotalTime) {
            // Subtracting the same 4000 undoes the offset from Start. This puts every material
            // back on its earlier queue before the object is deactivated.
            ChangeRenderQueue(-4000);
            m_IsMoving = false;
            gameObject.SetActive(false);
        }
    }

    private void ChangeRenderQueue(int value) {
        m_MaskRenderer.material.renderQueue += value;

        for (int i = 0; i < m_TargetRenderers.Length; ++i) {
            m_TargetRenderers[i].material.renderQueue += value;
        }
    }
}
