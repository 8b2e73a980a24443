/*
 * Signal whose true shows and false hides the colour bar.
 */
using strange.extensions.signal.impl;

public class DressColorBarShowSignal : Signal<bool>
{
}
