/*
 * Signal with the category of an item about to be put on.
 */
using strange.extensions.signal.impl;

public class DressSceneChangeDress : Signal<DressCategory>
{
}
