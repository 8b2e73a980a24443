/*
 * Holds one gown design as five dress parts plus texture, color and icon numbers, and converts it
 * to and from a flat JSON object. ToString and the string constructor mirror each other: each part
 * is written through its own ToString and read back through its own string constructor under the
 * same key. The icon number locates a saved icon file, which GetIconPath resolves and DeleteIcon
 * removes.
 */
using System;
using LitJson;

#region Serializable data
public struct GownDesignDressData{
	public CCDressItemData topItemData;
	public CCDressItemData bottomItemData;
	public CCDressItemData beltItemData;
	public CCDressItemData corsageItemData;
	public CCDressItemData sleeveItemData;
	public int texID;
	public int colorID;

	public int iconIndex;

	public GownDesignDressData(CCDressItemData _topItemData, CCDressItemData _bottomItemData, CCDressItemData _beltItemData, 
	                       CCDressItemData _corsageItemData, CCDressItemData _sleeveItemData, int _texID, int _colorID, int _iconIndex) {
		topItemData = _topItemData;
		bottomItemData = _bottomItemData;
		beltItemData = _beltItemData;
		corsageItemData = _corsageItemData;
		sleeveItemData = _sleeveItemData;
		
		texID = _texID;
		colorID = _colorID;

		iconIndex = _iconIndex;
	}

	/// <summary>
	/// Expects the text that ToString produces; int.Parse throws if the tex, color or icon value is
	/// not an integer string.
	/// </summary>
	public GownDesignDressData(string info) {
		var desc = JsonMapper.ToObject(info);
		topItemData = new CCDressItemData(desc["top"].ToString());
		bottomItemData = new CCDressItemData(desc["bottom"].ToString());
		beltItemData = new CCDressItemData(desc["belt"].ToString());
		corsageItemData = new CCDressItemData(desc["corsage"].ToString());
		sleeveItemData = new CCDressItemData(desc["sleeve"].ToString());
		texID = int.Parse(desc["tex"].ToString());
		colorID = int.Parse(desc["color"].ToString());
		iconIndex = int.Parse(desc["icon"].ToString());
	}

	public override string ToString ()
	{
		// Every value is stored as a JSON string, the three numbers included, which is why the
		// string constructor reads them with ToString and then int.Parse; for example, texID 3 is
		// written as "tex":"3".
		var desc = new JsonData();
		desc["top"] = topItemData.ToString();
		desc["bottom"] = bottomItemData.ToString();
		desc["belt"] = beltItemData.ToString();
		desc["corsage"] = corsageItemData.ToString();
		desc["sleeve"] = sleeveItemData.ToString();
		desc["tex"] = texID.ToString();
		desc["color"] = colorID.ToString();
		desc["icon"] = iconIndex.ToString();

		return desc.ToJson();
	}
	
	/// <summary>
	/// The path is derived only from iconIndex, so two designs with the same index share one icon
	/// file.
	/// </summary>
	public string GetIconPath () {
		return CharacterSnapshotControl.PlayerDesignIconPath(iconIndex, SnapShotPathModel.Read);
	}
	
	public void DeleteIcon () {
		string path = GetIconPath();
		// Does nothing when no file exists at the icon path.
		if (System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);
		}
	}

	public static bool operator == (GownDesignDressData left, GownDesignDressData right) {
		// Equal only when all eight fields match, so designs with the same parts but a different
		// icon index count as different.
		if ((left.topItemData == right.topItemData) &&
		    (left.bottomItemData == right.bottomItemData) &&
		    (left.beltItemData == right.beltItemData) &&
		    (left.corsageItemData == right.corsageItemData) &&
		    (left.sleeveItemData == right.sleeveItemData) && 
		    (left.texID == right.texID) && 
		    (left.colorID == right.colorID) &&
		    (left.iconIndex == right.iconIndex)) {
			return true;
		}
		return false;
	}

	public static bool operator != (GownDesignDressData left, GownDesignDressData right) {
		return !(left == right);
	}
}
#endregion
