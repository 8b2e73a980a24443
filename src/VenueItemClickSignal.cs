/// <summary>
/// Signal that carries the item button whose selection just changed, and is shared by all item
/// buttons.
/// </summary>
public class VenueItemClickSignal : strange.extensions.signal.impl.Signal<VenueItemButton> 
{
}
