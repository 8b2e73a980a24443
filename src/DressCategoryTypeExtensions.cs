/*
 * Static lookup tables keyed by dress category and scene type. They give colour counts, the
 * categories grouped with a category, a per-category rate, icon sprite paths in a normal and a
 * selected form, grid layouts for item lists, and whether a category can be locked. Every method
 * maps enum values through if or switch branches and has a fallback for anything unlisted. Adding
 * a category therefore means checking each method's fallback.
 */
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public static class DressCategoryTypeExtensions
{
	/// <summary>
	/// Returns how many colour choices a category has in a scene. Any scene other than Bridgeroom
	/// and GownDesign takes the last branch: Bridge with Dress gives 5, and Bridge with Veil gives
	/// 4.
	/// </summary>
	public static int GetColorCount(this DressType scene, DressCategory category)
	{
		if (scene == DressType.Bridgeroom)
		{
			if (category == DressCategory.Body || category == DressCategory.Tie)
			{
				return 1;
			}
			return 4;
		}
		else if (scene == DressType.GownDesign)
		{
			// In GownDesign, Top, Bottom and Sleeve get one colour, Belt gets 5 and everything
			// else gets 4.
			if (category == DressCategory.Top || category == DressCategory.Bottom || category == DressCategory.Sleeve)
			{
				return 1;
			}
			if (category == DressCategory.Belt)
			{
				return 5;
			}
			return 4;
		}
		else
		{
			if (category == DressCategory.Bouquets || category == DressCategory.Jewelry)
			{
				return 1;
			}
			if (category == DressCategory.Dress)
			{
				return 5;
			}
			return 4;
		}
	}

	public static bool IsAcessory(this DressCategory _type)
	{
		// Exactly five categories count as accessories, and GetRate folds them together.
		switch (_type)
		{
			case DressCategory.Glasses:
			case DressCategory.Necklace:
			case DressCategory.Bracelet:
			case DressCategory.Earrings:
			case DressCategory.Gloves:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Always starts with the category itself. Dress adds six more, for seven in all. Swimwear adds
	/// four, Top and Bottom add two, and Stocking adds one. Any other category gives a one-item
	/// list. The lists are not symmetric: Dress lists Corsage, but Corsage lists only itself.
	/// </summary>
	public static List<DressCategory> GetSlotList(this DressCategory _type)
	{
		List<DressCategory> list = new List<DressCategory>();
		list.Add(_type);
		if (_type == DressCategory.Dress)
		{
			list.Add(DressCategory.Top);
			list.Add(DressCategory.Bottom);
			list.Add(DressCategory.Corsage);
			list.Add(DressCategory.Belt);
			list.Add(DressCategory.Sleeve);
			list.Add(DressCategory.Swimwear);
		}
		if (_type == DressCategory.Top)
		{
			list.Add(DressCategory.Dress);
			list.Add(DressCategory.Swimwear);
		}
		if (_type == DressCategory.Bottom)
		{
			list.Add(DressCategory.Dress);
			list.Add(DressCategory.Swimwear);
		}
		if (_type == DressCategory.Swimwear)
		{
			list.Add(DressCategory.Dress);
			list.Add(DressCategory.Top);
			list.Add(DressCategory.Bottom);
			list.Add(DressCategory.Stocking);
		}
		if (_type == DressCategory.Stocking)
		{
			list.Add(DressCategory.Swimwear);
		}
		return list;
	}

	public static float GetRate(this DressCategory _type)
	{
		// Accessories become Acessory, which has no case below, so every accessory rates 0;
		// Necklace, for example, gives 0f.
		if (_type.IsAcessory())
		{
			_type = DressCategory.Acessory;
		}
		// Unlisted categories keep this 0. Dress rates 0.08, twice the 0.04 of Top, Bottom,
		// Stocking, Shoes and Swimwear.
		float result = 0f;
		switch (_type)
		{
			case DressCategory.Top:
			case DressCategory.Bottom:
			case DressCategory.Stocking:
			case DressCategory.Shoes:
			case DressCategory.Swimwear:
				result = 0.04f;
				break;
			case DressCategory.Dress:
				result = 0.08f;
				break;
		}
		return result;
	}

	/// <summary>
	/// Builds the resource path of a category icon; only the Bridgeroom and Bridge scenes have
	/// entries.
	/// </summary>
	public static string GetSpriteName_Normal(this DressCategory category, DressType _Scenetype)
	{
		if (_Scenetype == DressType.Bridgeroom)
		{
			switch (category)
			{
				case DressCategory.Hair:
					return "bridgeroom_category/dressup_icon_boy_hairs";
				case DressCategory.Body:
					return "bridgeroom_category/dressup_icon_boy_skins";
				case DressCategory.Suit:
					return "bridgeroom_category/dressup_icon_boy_suits";
				case DressCategory.Tie:
					return "bridgeroom_category/dressup_icon_boy_tie";
				case DressCategory.Shoes:
					return "bridgeroom_category/dressup_icon_boy_shoses";
			}
		}
		if (_Scenetype == DressType.Bridge)
		{
			switch (category)
			{
				case DressCategory.Dress:
					return "bride_category/dressup_icon_girl_predesigned";
				case DressCategory.PlayerDesign:
					return "bride_category/dressup_icon_girl_playerdesigned";
				case DressCategory.Veil:
					return "bride_category/dressup_icon_girl_veil";
				case DressCategory.Shoes:
					return "bride_category/dressup_icon_girl_shoes";
				case DressCategory.Jewelry:
					return "bride_category/dressup_icon_girl_jewelry";
				case DressCategory.Gloves:
					return "bride_category/dressup_icon_girl_glove";
				case DressCategory.Bouquets:
					return "bride_category/dressup_icon_girl_bouquets";
			}
		}
		// Any unmapped scene or category yields the literal text "null", not a null reference.
		return "null";
	}

	/// <summary>
	/// Same table as GetSpriteName_Normal with "_xz" appended to each path; DressCategoryButton
	/// swaps between the two, so both need an entry for each category.
	/// </summary>
	public static string GetSpriteName_Selected(this DressCategory category, DressType _Scenetype)
	{
		if (_Scenetype == DressType.Bridgeroom)
		{
			switch (category)
			{
				case DressCategory.Hair:
					return "bridgeroom_category/dressup_icon_boy_hairs_xz";
				case DressCategory.Body:
					return "bridgeroom_category/dressup_icon_boy_skins_xz";
				case DressCategory.Suit:
					return "bridgeroom_category/dressup_icon_boy_suits_xz";
				case DressCategory.Tie:
					return "bridgeroom_category/dressup_icon_boy_tie_xz";
				case DressCategory.Shoes:
					return "bridgeroom_category/dressup_icon_boy_shoses_xz";
			}
		}
		if (_Scenetype == DressType.Bridge)
		{
			switch (category)
			{
				case DressCategory.Dress:
					return "bride_category/dressup_icon_girl_predesigned_xz";
				case DressCategory.PlayerDesign:
					return "bride_category/dressup_icon_girl_playerdesigned_xz";
				case DressCategory.Veil:
					return "bride_category/dressup_icon_girl_veil_xz";
				case DressCategory.Shoes:
					return "bride_category/dressup_icon_girl_shoes_xz";
				case DressCategory.Jewelry:
					return "bride_category/dressup_icon_girl_jewelry_xz";
				case DressCategory.Gloves:
					return "bride_category/dressup_icon_girl_glove_xz";
				case DressCategory.Bouquets:
					return "bride_category/dressup_icon_girl_bouquets_xz";
			}
		}
		// Falls back to the same "null" text as the normal variant.
		return "null";
	}

	/// <summary>
	/// Every layout keeps cells 174 wide and pads only the top and bottom (RectOffset takes left,
	/// right, top, bottom). Categories differ in cell height, padding and vertical spacing.
	/// </summary>
	public static GridInfo GetGridInfo(this DressCategory category)
	{
		GridInfo gridInfo = new GridInfo();
		switch (category)
		{
			case DressCategory.Suit:
				gridInfo.padding = new RectOffset(0, 0, 25, 30);
				gridInfo.cellSize = new Vector2(174f, 188f);
				gridInfo.spacing = new Vector2(0f, 20f);
				break;
			case DressCategory.Dress:
				gridInfo.padding = new RectOffset(0, 0, 10, 10);
				gridInfo.cellSize = new Vector2(174f, 150f);
				gridInfo.spacing = new Vector2(0f, 20f);
				break;
			case DressCategory.Veil:
				gridInfo.padding = new RectOffset(0, 0, 20, 20);
				gridInfo.cellSize = new Vector2(174f, 190f);
				gridInfo.spacing = new Vector2(0f, 20f);
				break;
			case DressCategory.Jewelry:
				gridInfo.padding = new RectOffset(0, 0, 10, 10);
				gridInfo.cellSize = new Vector2(174f, 165f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			case DressCategory.Gloves:
				gridInfo.padding = new RectOffset(0, 0, 20, 20);
				gridInfo.cellSize = new Vector2(174f, 160f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			case DressCategory.Shoes:
				gridInfo.padding = new RectOffset(0, 0, 10, 10);
				gridInfo.cellSize = new Vector2(174f, 172f);
				// Negative vertical spacing makes shoe rows overlap by 10 units.
				gridInfo.spacing = new Vector2(0f, -10f);
				break;
			case DressCategory.Bouquets:
				gridInfo.padding = new RectOffset(0, 0, 20, 20);
				gridInfo.cellSize = new Vector2(174f, 162f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			case DressCategory.Hair:
				gridInfo.padding = new RectOffset(0, 0, 20, 20);
				gridInfo.cellSize = new Vector2(174f, 165f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			case DressCategory.Tie:
				gridInfo.padding = new RectOffset(0, 0, 20, 20);
				gridInfo.cellSize = new Vector2(174f, 162f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			case DressCategory.Body:
				gridInfo.padding = new RectOffset(0, 0, 30, 30);
				gridInfo.cellSize = new Vector2(174f, 170f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
			default:
				// Unlisted categories get 25 top padding, no bottom padding and cells 172 high.
				gridInfo.padding = new RectOffset(0, 0, 25, 0);
				gridInfo.cellSize = new Vector2(174f, 172f);
				gridInfo.spacing = new Vector2(0f, 0f);
				break;
		}
		return gridInfo;
	}

	/// <summary>
	/// Returns true for every category except Body.
	/// </summary>
	public static bool GetLockEnable(this DressCategory category)
	{
		GridInfo gridInfo = new GridInfo();
		DressCategory dressCategory = category;
		if (dressCategory != DressCategory.Body)
		{
			return true;
		}
		return false;
	}
}
