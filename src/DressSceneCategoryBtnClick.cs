/*
 * Signal carrying a DressCategory for a category button click.
 */
using strange.extensions.signal.impl;

public class DressSceneCategoryBtnClick : Signal<DressCategory>
{
}
