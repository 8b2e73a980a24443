using UnityEngine;

/// <summary>
/// Put on a 3-D decoration's mesh. While it is moving its collider is off, so the pointer ray
/// meets the cake behind it; a placed decoration can be picked up again and moved, and one let go
/// off the cake is removed.
/// </summary>
public class CakeDecorationCollider : MonoBehaviour
{
    private Collider m_Collider;
    private GameObject m_Target;
    private bool m_OnCake = true;

    void Awake()
    {
        m_Collider = GetComponent<Collider>();
        if (m_Collider == null)
        {
            m_Collider = gameObject.AddComponent<BoxCollider>();
        }
        SetEnable(true);
    }

    // The placed decoration under the pointer, or null.
    public static CakeDecorationCollider GetTouchDecoration()
    {
        foreach (CakeDecorationCollider d in CCCollider.GetComponents<CakeDecorationCollider>(Camera.main, Input.mousePosition))
        {
            return d;
        }
        return null;
    }

    public void SetMoveTarget(GameObject target)
    {
        m_Target = target;
    }

    // True while the decoration follows the pointer.
    public void SetEnable(bool moving)
    {
        m_Collider.enabled = !moving;
    }

    public void OnDrag()
    {
        if (m_Target == null)
        {
            return;
        }
        SetEnable(true);
        CakeControl control = FindObjectOfType<CakeControl>();
        RaycastHit hit = control.Cake3DContorl.GetRaycastHit();
        m_OnCake = hit.collider != null;
        Transform t = m_Target.transform;
        if (!m_OnCake)
        {
            Vector3 pos = Input.mousePosition + new Vector3(-20, 30, 0);
            pos.z = 0.8f;
            t.parent = null;
            t.position = Camera.main.ScreenToWorldPoint(pos);
            t.localEulerAngles = Vector3.left * 90;
            return;
        }
        Vector3 normal = hit.normal;
        Vector3 up = hit.transform.position - hit.point;
        up.y = 3;
        Vector3.OrthoNormalize(ref normal, ref up);
        t.position = hit.point;
        t.rotation = Quaternion.LookRotation(normal, up);
        t.Rotate(new Vector3(-90, 0, 0));
        t.parent = control.Cake3DContorl.IsTouchPiece() ? control.CakePiect.transform : hit.collider.transform;
    }

    public void OnDragEnd()
    {
        if (m_Target == null)
        {
            return;
        }
        if (!m_OnCake)
        {
            Destroy(m_Target);
            return;
        }
        SetEnable(false);
    }
}
