/// <summary>
/// The same view base as TabTale.GameView, under the name some scripts use.
/// </summary>
public class CCGameView : TabTale.GameView
{
}
