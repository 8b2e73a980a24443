/// <summary>
/// Extension methods that map a GameCharacterID to string names: a prefab name, a character name
/// looked up through CCEnum.Get, and a body name.
/// </summary>
public static class GameCharacterIDExtensions
{
    public static string GetPrefabsName(this GameCharacterID ID)
    {
        switch (ID)
        {
            case GameCharacterID.Bridge:
                return "player_prefabs";
            case GameCharacterID.Bridgroom:
                return "groom_prefabs";
            case GameCharacterID.Flowergirl:
                return "flowergirl_prefabs";
        }
        // Any ID not matched above falls back to the Bridge prefab name.
        return "player_prefabs";
    }

    public static string GetCharterName(this GameCharacterID ID)
    {
        return CCEnum.Get(ID, 0);
    }

    public static string GetBodyName(this GameCharacterID ID)
    {
        // Only Bridge has a body name, so every other ID gets an empty string.
        if (ID != GameCharacterID.Bridge)
        {
            return string.Empty;
        }
        return "bridge_001";
    }
}
