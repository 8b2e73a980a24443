/*
 * Static helpers for FaceMorphType: a fixed item count, string keys and sprite paths built from
 * the type and an index, and a per-type record of the chosen item, kept in a static cache and
 * mirrored to recordStateModel.
 */
using System;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public static class MorphTypeExtensions
{
    public static int ItemCounts(this FaceMorphType pType)
    {
        return 6;
    }

    /// <summary>
    /// Takes a zero-based index and pads the one-based number to three digits: index 0 gives
    /// ..._001.
    /// </summary>
    public static string GetRVKey(this FaceMorphType pType, int pIndex)
    {
        pIndex++;
        return string.Format("{0}_{1}_{2:D3}",GameSceneID.FaceMorph.GetSceneName(),pType.Get(),pIndex);
    }

    private static Dictionary<FaceMorphType, int> mRecord = new Dictionary<FaceMorphType, int>();
    /// <summary>
    /// Reads only the cache, so it returns false until GetCategoryRecord or SetCategoryRecord has
    /// filled in the type.
    /// </summary>
    public static bool GetItemSelectStatus(this FaceMorphType pType, int pIndex)
    {
        if (mRecord.ContainsKey(pType) && mRecord[pType] == pIndex)
            return true;
        return false;
    }

    public static string CategorySpritePath(this FaceMorphType pType,bool pSelect)
    {
        return string.Format("facemorph_icon_{0}{1}", pType.Get(), pSelect ? "_xz" : string.Empty);
    }

    /// <summary>
    /// Unlike GetRVKey, the index is used as given: 1 gives ..._001.
    /// </summary>
    public static string ItemSpritePath(this FaceMorphType pType, int pIndex)
    {
        return string.Format("facemorph_{0}_{1:D3}", pType.Get(), pIndex);
    }

    static string CategoryRecordKey(this FaceMorphType pType)
    {
        return string.Format("FaceMorphType_{0}",pType.Get()).ToUpper();
    }

    public static void SetCategoryRecord(this FaceMorphType pType,int pIndex)
    {
        mRecord[pType] = pIndex;
        GameData.Instance.recordStateModel.SetData(pType.CategoryRecordKey(),pIndex);
    }

    /// <summary>
    /// Falls back to the saved value on a cache miss; a saved 0 is replaced by 3, then cached and
    /// saved again.
    /// </summary>
    public static int GetCategoryRecord(this FaceMorphType pType)
    {
        if (mRecord.ContainsKey(pType))
        {
            return mRecord[pType];
        }
        else
        {
            int record = GameData.Instance.recordStateModel.GetInt(pType.CategoryRecordKey());
            if (record == 0)
                record = 3;        
            mRecord.Add(pType,record);
            pType.SetCategoryRecord(record);
            return record;
        }
    }
}
