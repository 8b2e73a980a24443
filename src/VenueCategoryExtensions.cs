/// <summary>
/// Venue item lists: item indexes are 1-based, as VenueScreenControl numbers its buttons.
/// </summary>
public static class VenueCategoryExtensions
{
    public static bool IsDefaultSelect(this VenueCategory pType)
    {
        return pType == VenueCategory.a_Arches;
    }

    /// <summary>
    /// Categories not listed here have 0 items.
    /// </summary>
    public static int Count(this VenueCategory pType)
    {
        switch (pType)
        {
            case VenueCategory.a_Arches:
            case VenueCategory.b_AislePetals:
            case VenueCategory.c_AisleDecors:
                return 6;
            case VenueCategory.d_Musics:
                return 4;
        }
        return 0;
    }

    public static string GetName(this VenueCategory pType)
    {
        return pType.Get();
    }

    public static string UISpritePath(this VenueCategory pType, int pIndex)
    {
        // The category name is lowercased and the index is padded to three digits, so 2 becomes
        // 002.
        return string.Format("UI/venue/venue_{0}_icon_{1:D3}", pType.Get().ToLower(), pIndex);
    }

    /// <summary>
    /// Like MorphTypeExtensions.GetRVKey, e.g. Arches 2 gives "WeddingCeremony_Arches_002".
    /// </summary>
    public static string GetRVKey(this VenueCategory pType, int pIndex)
    {
        // Unlike the paths, this key keeps the category name's case.
        return string.Format("{0}_{1}_{2:D3}", GameSceneID.WeddingCeremony.GetSceneName(), pType.Get(), pIndex);
    }

    public static string ModelPerfabPath(this VenueCategory pType, int pIndex)
    {
        // The lowercased name is both the folder and part of the file name.
        return string.Format("venue/{0}/venue_{0}_{1:D3}", pType.Get().ToLower(), pIndex);
    }

    /// <summary>
    /// The effect and mask prefabs share the model path plus a suffix, so renaming a model means
    /// renaming all three.
    /// </summary>
    public static string EffectPerfabPath(this VenueCategory pType, int pIndex)
    {
        return pType.ModelPerfabPath(pIndex) + "_effect";
    }

    public static string MaskPerfabPath(this VenueCategory pType, int pIndex)
    {
        return pType.ModelPerfabPath(pIndex) + "_mask";
    }
}
