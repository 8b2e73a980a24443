/// <summary>
/// The player's gold. The game keeps none yet; item buttons only hold it.
/// </summary>
public class GameGoldModel
{
}
