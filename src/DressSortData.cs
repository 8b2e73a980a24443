/*
 * Groups item data lists by category for one scene type.
 */
using System.Collections.Generic;

public class DressSortData
{
	public DressType SceneType;

	public Dictionary<DressCategory, List<CCDressItemData>> SortData;
}
