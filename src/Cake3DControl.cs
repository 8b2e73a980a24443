using UnityEngine;

/// <summary>
/// Lives below the cake shape's root: finds where the pointer meets the cake and counts the
/// decorations put on it.
/// </summary>
public class Cake3DControl : MonoBehaviour
{
    private RaycastHit m_Hit;
    private int m_Count;

    // The nearest hit on the cake under the pointer; no collider when the pointer misses it.
    public RaycastHit GetRaycastHit()
    {
        m_Hit = new RaycastHit();
        foreach (RaycastHit hit in CCCollider.GetHitList(Input.mousePosition))
        {
            if (hit.collider.transform.IsChildOf(transform.parent))
            {
                m_Hit = hit;
                break;
            }
        }
        return m_Hit;
    }

    public bool IsTouch()
    {
        return GetRaycastHit().collider != null;
    }

    // Whether the last hit was on the cake piece.
    public bool IsTouchPiece()
    {
        return m_Hit.collider != null && m_Hit.collider.GetComponentInParent<CakePiectTag>() != null;
    }

    public void AddCount()
    {
        m_Count++;
    }
}
