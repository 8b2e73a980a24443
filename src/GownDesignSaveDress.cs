/*
 * Keeps a capped list of saved gown designs, newest first. When the list is full, the last entry
 * is dropped and its icon file deleted. The new design then goes to the front, becomes current and
 * the data is saved.
 */
using UnityEngine;
using System.IO;
using TabTale.Zenmenia;


public class GownDesignSaveDress : CCGameView 
{
	private static GownDesignSaveDress _this = null;
	public static GownDesignSaveDress Instance
	{
		get
		{
			if(_this == null)
				_this = new GownDesignSaveDress();
			
			return _this;
		}
	}

	public void SaveData(GownDesignDressData data)
	{
		if(GownDesignData.Instance.dressDataList.Count == GownDesignData.MaxDesigns)
		{
			//字典最后一个
			DeleteOldIcon(GownDesignData.Instance.dressDataList[GownDesignData.MaxDesigns - 1].GetIconPath());
			GownDesignData.Instance.dressDataList.RemoveAt(GownDesignData.MaxDesigns - 1);
		}
        GownDesignData.Instance.dressDataList.Insert(0, data);
		GownDesignData.Instance.curDress = data;
		GownDesignData.Instance.Save();
	}


	void DeleteOldIcon(string path)
	{	
		if(File.Exists(path))
		{
			File.Delete(path);
		}
	}
}
