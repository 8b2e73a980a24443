/*
 * Gives enum values display strings. EnumDescAttribute lists strings on an enum member, and the
 * Get extension reads them by reflection once per value. It caches the array, or null when the
 * member has none, so later calls only touch the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumDescAttribute : Attribute
{
    public string[] descs;

    public EnumDescAttribute(params string[] pDescs)
    {
        descs = pDescs ?? new string[0];
    }
}

public static class CCEnum
{
    private static readonly Dictionary<Enum, string[]> m_Cache = new Dictionary<Enum, string[]>();

    /// <summary>
    /// The index-th EnumDesc string of the value; the member name when it has none at that index.
    /// </summary>
    public static string Get(this Enum e, int index = 0)
    {
        if (e == null)
        {
            return string.Empty;
        }
        string[] descs = GetDescs(e);
        if (descs != null && index >= 0 && index < descs.Length)
        {
            return descs[index];
        }
        return e.ToString();
    }

    private static string[] GetDescs(Enum e)
    {
        string[] descs;
        if (m_Cache.TryGetValue(e, out descs))
        {
            return descs;
        }
        // A value with no declared member, such as an undeclared number, finds no field, so null
        // is cached and Get falls back to the value's own text.
        FieldInfo field = e.GetType().GetField(e.ToString(), BindingFlags.Public | BindingFlags.Static);
        if (field != null)
        {
            EnumDescAttribute attr = (EnumDescAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescAttribute));
            if (attr != null)
            {
                descs = attr.descs;
            }
        }
        m_Cache[e] = descs;
        return descs;
    }
}
