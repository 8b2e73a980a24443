/*
 * Lists the ring choices and derives from each one its default-wear flag, a prefab path under
 * Rings/ and a rewarded-video key.
 */
using UnityEngine;

public enum RingItemTypes
{
    Ring_None = 0,
    Ring_001 = 1,

    Ring_002 = 2,
    Ring_003 = 3,
    Ring_004 = 4,

    Ring_005 = 5,
    Ring_006 = 6,
    Ring_007 = 7,

    Ring_008 = 8,
    Ring_009 = 9,
    Ring_010 = 10,
}

public static class RingItemTypesExtensions
{
    public static bool isDefaultWear(this RingItemTypes pType)
    {
        if (pType == RingItemTypes.Ring_001)
            return true;
        return false;
    }

    public static string RingPerfabsPath(this RingItemTypes pType, bool pReal = false)
    {
        if (pType == RingItemTypes.Ring_None)
            return null;
        
        // The value is padded to three digits, e.g. Ring_007 gives "Rings/ring_007", or
        // "Rings/_ring_007" when pReal is true; Ring_None yields null.
        if(!pReal)
            return string.Format("Rings/ring_{0:D3}", (int)pType);
        else
            return string.Format("Rings/_ring_{0:D3}", (int)pType);
    }

    public static string GetRVKey(this RingItemTypes pType)
    {
        var tName = (int)pType;
        return string.Format("wedding_ring_{0:D3}", tName);
    }
}
