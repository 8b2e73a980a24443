using UnityEngine;

// Marks the cake top, whose collider takes toppers.
public class CakeTopTag : MonoBehaviour
{
}

// Marks the cake piece that is cut at the wedding.
public class CakePiectTag : MonoBehaviour
{
}

// Marks the tip of the pattern tool.
public class CakePattenPointTag : MonoBehaviour
{
}

// A ribbon on a cake layer; index and layer are set on the prefab.
public class CakeRibbonTag : MonoBehaviour
{
    public int index;
    public int layer;

    public void SetColliderEnable(bool enable)
    {
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
        {
            c.enabled = enable;
        }
    }
}
