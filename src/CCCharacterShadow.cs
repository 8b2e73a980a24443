using System;
using UnityEngine;

/// <summary>
/// The blob shadow under a character. Each frame it sits under the followed bone (the character
/// root when none is set), moved by RootOffset; its height is the character root's (or the bone's
/// with followY) plus OffsetY.
/// </summary>
public class CCCharacterShadow : MonoBehaviour
{
    public float OffsetY = 0.002f;
    public Vector3 RootOffset = Vector3.zero;
    public bool followY = true;

    [NonSerialized]
    private Transform m_FollowRoot;
    [NonSerialized]
    private Transform m_CharacterRoot;

    public void SetFollowRootTrans(Transform root)
    {
        m_FollowRoot = root;
        UpdatePosition();
    }

    private void Awake()
    {
        CCCharacterControl ctrl = GetComponentInParent<CCCharacterControl>(true);
        m_CharacterRoot = ctrl != null ? ctrl.transform : transform.parent;
    }

    private void LateUpdate()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        if (m_CharacterRoot == null)
        {
            return;
        }
        Vector3 rootPos = m_CharacterRoot.position;
        Vector3 pos;
        if (m_FollowRoot != null)
        {
            pos = m_FollowRoot.position + RootOffset;
            if (!followY)
            {
                pos.y = rootPos.y;
            }
        }
        else
        {
            pos = rootPos + RootOffset;
        }
        pos.y += OffsetY;
        transform.position = pos;
    }
}
