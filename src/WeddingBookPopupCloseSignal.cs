/*
 * Carries the scene picked in the wedding book popup to the map scene.
 */
using strange.extensions.signal.impl;


public class WeddingBookPopupCloseSignal:Signal<GameSceneID>
{
}
