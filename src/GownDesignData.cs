using System.Collections.Generic;
using LitJson;
using UnityEngine;
using TabTale.Zenmenia;

/// <summary>
/// The player's gown designs: the ten newest saved designs (newest first), the design worn now
/// and the number of the last save, kept in the game record; plus the state of the design
/// scene in progress (steps done, recorded shape, chosen fabric) and whether the dress-up scene
/// was entered from a finished design.
/// </summary>
public class GownDesignData
{
    private const string RecordKey = "gown_design_data";
    public const int MaxDesigns = 10;

    private static GownDesignData _this;
    private string m_DataPath;

    public List<GownDesignDressData> dressDataList = new List<GownDesignDressData>();
    public GownDesignDressData curDress;
    public int curIndex;
    public bool isFromDesign;

    public List<GownDesignStepType> finishStepList = new List<GownDesignStepType>();
    public CCDressItemData recordTopData;
    public CCDressItemData recordBottomData;
    public int curTexId;
    public int curColorId;

    /// <summary>
    /// The designs of the current data folder, read from the record the first time.
    /// </summary>
    public static GownDesignData Instance
    {
        get
        {
            if (_this == null || _this.m_DataPath != Application.persistentDataPath)
            {
                _this = new GownDesignData();
                _this.Load();
            }
            return _this;
        }
    }

    /// <summary>
    /// Keeps the ten newest designs: the oldest is dropped with its icon file.
    /// </summary>
    public void AddDesignData(GownDesignDressData data)
    {
        if (dressDataList.Count >= MaxDesigns)
        {
            dressDataList[MaxDesigns - 1].DeleteIcon();
            dressDataList.RemoveAt(MaxDesigns - 1);
        }
        dressDataList.Insert(0, data);
        curDress = data;
        Save();
    }

    public void Save()
    {
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        foreach (GownDesignDressData data in dressDataList)
        {
            list.Add(data.ToString());
        }
        JsonData desc = new JsonData();
        desc["list"] = list;
        desc["cur"] = curDress == default(GownDesignDressData) ? "" : curDress.ToString();
        desc["index"] = curIndex;
        GameData.Instance.recordStateModel.SetData(RecordKey, desc.ToJson());
    }

    private void Load()
    {
        m_DataPath = Application.persistentDataPath;
        string saved = GameData.Instance.recordStateModel.GetString(RecordKey);
        if (string.IsNullOrEmpty(saved))
        {
            return;
        }
        JsonData desc = JsonMapper.ToObject(saved);
        JsonData list = desc["list"];
        for (int i = 0; i < list.Count; i++)
        {
            dressDataList.Add(new GownDesignDressData((string)list[i]));
        }
        string cur = (string)desc["cur"];
        if (!string.IsNullOrEmpty(cur))
        {
            curDress = new GownDesignDressData(cur);
        }
        curIndex = (int)desc["index"];
    }
}
