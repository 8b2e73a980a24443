/// <summary>
/// A house on the map; its scene is entered when it is tapped.
/// </summary>
public class MapHouseButton : CCButton
{
    public GameSceneID sceneId = GameSceneID.None;
}
