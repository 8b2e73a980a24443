/*
 * Signal carrying the item whose colour swatches are re-initialised.
 */
using strange.extensions.signal.impl;

public class DressColorInitSignal : Signal<CCDressItemData>
{
}
