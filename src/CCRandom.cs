/*
 * Thin wrappers over UnityEngine.Random. GetRandomItem picks a uniform element and returns the
 * type's default for a null or empty list, so a default result may mean no pick.
 */
using System.Collections.Generic;

public static class CCRandom
{
    // Max is exclusive.
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static T GetRandomItem<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
