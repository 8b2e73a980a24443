public static class GameSceneIDExtensions
{
    /// <summary>
    /// Name of the Unity scene loaded for the id; empty for None and Unknown.
    /// </summary>
    public static string GetSceneName(this GameSceneID id)
    {
        if (id == GameSceneID.None || id == GameSceneID.Unknown)
        {
            return string.Empty;
        }
        return id.ToString();
    }

    /// <summary>
    /// Scene name used in analytics event keys; empty for None and Unknown.
    /// </summary>
    public static string GetFlurrySceneName(this GameSceneID id)
    {
        switch (id)
        {
            case GameSceneID.None:
            case GameSceneID.Unknown:
                return string.Empty;
            case GameSceneID.CoverPage:
                return "Cover_Page";
            case GameSceneID.Dress_Bride:
                return "BrideDressup";
            case GameSceneID.Dress_Groom:
                return "GroomDressup";
            case GameSceneID.Cakedesign:
                return "CakeDesign";
            case GameSceneID.MakeUp:
                return "Makeup";
        }
        return id.ToString();
    }
}
