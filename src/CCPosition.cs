/*
 * Extension methods that change one coordinate of a transform's position. Since the position is a
 * struct copy, each reads it, edits one field and writes the whole vector back, leaving the other
 * two axes as they were.
 */
using UnityEngine;

public static class CCPosition
{
    public static void SetLocal_X(this Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }

    public static void SetLocal_Y(this Transform trans, float y)
    {
        Vector3 pos = trans.localPosition;
        pos.y = y;
        trans.localPosition = pos;
    }

    public static void SetLocal_Z(this Transform trans, float z)
    {
        Vector3 pos = trans.localPosition;
        pos.z = z;
        trans.localPosition = pos;
    }

    // World position.
    public static void Set_Y(this Transform trans, float y)
    {
        Vector3 pos = trans.position;
        pos.y = y;
        trans.position = pos;
    }
}
