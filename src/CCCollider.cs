using System.Collections.Generic;
using UnityEngine;

public static class CCCollider
{
    private const float MaxDistance = 10000f;

    /// <summary>
    /// True when the pointer, seen through the camera, is over the collider.
    /// </summary>
    public static bool IsTouchCollider(Camera camera, Collider collider)
    {
        if (camera == null || !IsLive(collider))
        {
            return false;
        }
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        return collider.Raycast(ray, out hit, MaxDistance);
    }

    /// <summary>
    /// Every 3-D hit under the screen point, nearest first.
    /// </summary>
    public static List<RaycastHit> GetHitList(Vector3 screenPos)
    {
        return GetHits(Camera.main, screenPos);
    }

    // Only the hits whose collider carries a T.
    public static List<RaycastHit> GetHitList<T>(Vector3 screenPos) where T : Component
    {
        List<RaycastHit> list = new List<RaycastHit>();
        foreach (RaycastHit hit in GetHits(Camera.main, screenPos))
        {
            if (hit.collider.GetComponent<T>() != null)
            {
                list.Add(hit);
            }
        }
        return list;
    }

    /// <summary>
    /// The T of every object hit under the screen point (on the collider or above it), nearest first,
    /// each once.
    /// </summary>
    public static List<T> GetComponents<T>(Camera camera, Vector3 screenPos) where T : Component
    {
        List<T> list = new List<T>();
        foreach (RaycastHit hit in GetHits(camera, screenPos))
        {
            T comp = hit.collider.GetComponentInParent<T>();
            if (comp != null && !list.Contains(comp))
            {
                list.Add(comp);
            }
        }
        return list;
    }

    public static bool GetHitEnable(Collider collider, Vector3 screenPos)
    {
        return GetColliderHit(collider, screenPos).collider != null;
    }

    /// <summary>
    /// The hit of the main camera's ray on this collider alone; a miss gives a hit with no collider.
    /// </summary>
    public static RaycastHit GetColliderHit(Collider collider, Vector3 screenPos)
    {
        RaycastHit hit = new RaycastHit();
        Camera camera = Camera.main;
        if (camera == null || !IsLive(collider))
        {
            return hit;
        }
        Ray ray = camera.ScreenPointToRay(screenPos);
        if (!collider.Raycast(ray, out hit, MaxDistance))
        {
            return new RaycastHit();
        }
        return hit;
    }

    private static List<RaycastHit> GetHits(Camera camera, Vector3 screenPos)
    {
        List<RaycastHit> list = new List<RaycastHit>();
        if (camera == null)
        {
            return list;
        }
        Ray ray = camera.ScreenPointToRay(screenPos);
        list.AddRange(Physics.RaycastAll(ray, MaxDistance));
        list.Sort((a, b) => a.distance.CompareTo(b.distance));
        return list;
    }

    private static bool IsLive(Collider collider)
    {
        return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
    }
}
