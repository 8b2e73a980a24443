/// <summary>
/// Signal that carries the category button which has just become selected, and is shared by all
/// category buttons.
/// </summary>
public class VenueCategoryClickSignal : strange.extensions.signal.impl.Signal<VenueCategoryButton> 
{
}
