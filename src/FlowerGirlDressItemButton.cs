/*
 * Defines the flower girl dress types and extension methods that turn each type into a Resources
 * prefab path and a rewarded-video key. It also defines a button for each dress. When listeners
 * are attached, the button clears its highlight, since isDeafault returns false for every type.
 * For most types it also loads a lock-state child that gates clicks behind a rewarded video. An
 * unlocked click marks the button selected before the base click handling runs.
 */
using UnityEngine;

public enum FlowerGirlDressTypes
{
    None = 0,
    Dress_001 = 1,
    Dress_002 ,
    Dress_003 ,
    Dress_004 ,
    Dress_005 ,
}


public static class FlowerGirlDressTypesExtensions
{
    public static bool isDeafault(this FlowerGirlDressTypes pType)
    {
        return false;
    }

    /// <summary>
    /// Maps the type to a three-digit number: Dress_003 gives
    /// "flowergirl/dress/flowergirl_dress_003_color_001". None matches no case, keeps 0 and returns
    /// an empty string.
    /// </summary>
    public static string DressPerfabsPath(this FlowerGirlDressTypes pType)
    {
        string tPrefix = "flowergirl/dress/flowergirl_dress_";
        string tSubfix = "_color_001";
        int tValue = 0;
        switch (pType)
        {
            case FlowerGirlDressTypes.Dress_001:
                tValue = 1;
                break;

            case FlowerGirlDressTypes.Dress_002:
                tValue = 2;
                break;

            case FlowerGirlDressTypes.Dress_003:
                tValue = 3;
                break;

            case FlowerGirlDressTypes.Dress_004:
                tValue = 4;
                break;
            case FlowerGirlDressTypes.Dress_005:
                tValue = 5;
                break;
        }

        if (tValue == 0)
            return string.Empty;

        return string.Format("{0}{1:D3}{2}", tPrefix, tValue, tSubfix);
    }
    /// <summary>
    /// The number defaults to 1, so any type without a case here, such as None or Dress_005, yields
    /// "Wedding_FlowerGirlDress_001"; Dress_002 yields "Wedding_FlowerGirlDress_002".
    /// </summary>
    public static string GetRVKey(this  FlowerGirlDressTypes pType)
    {
        int tValue = 1;
        switch (pType)
        {
            case FlowerGirlDressTypes.Dress_001:
                tValue = 1;
                break;

            case FlowerGirlDressTypes.Dress_002:
                tValue = 2;
                break;

            case FlowerGirlDressTypes.Dress_003:
                tValue = 3;
                break;

            case FlowerGirlDressTypes.Dress_004:
                tValue = 4;
                break;
        }

        return  string.Format("Wedding_FlowerGirlDress_{0:D3}", tValue);
    }
}

public class FlowerGirlDressItemButton : CCButton
{
    public FlowerGirlDressTypes type;
    [SerializeField]
    private GameObject m_Select;

    //选择状态
    bool _SelectState = false;

    WeddingButtonState m_StateControl = null;

    protected override void AddListeners()
    {
        base.AddListeners();
        InitItem();
    }

    void InitItem()
    {
        selectState = type.isDeafault();

        InitState(type);
    }

    void InitState(FlowerGirlDressTypes pType)
    {
        // None and Dress_003 get no lock control, so m_StateControl stays null and OnButtonClick
        // lets them through without a lock check.
        if (pType == FlowerGirlDressTypes.None || pType == FlowerGirlDressTypes.Dress_003)
            return;

        m_StateControl = CCLoad.Load<WeddingButtonState>("wedding_button_state", transform);

        m_StateControl.isGoldLock = false;
        m_StateControl.foreverLock = false;
        // Only the rewarded-video lock is enabled; the gold and permanent locks are switched off.
        m_StateControl.isRVLovk = true;

        m_StateControl.InitRVInfo(GameProductID.AllItems, pType.GetRVKey());
    }

    protected override void OnButtonClick()
    {
        // While locked, a click only offers the video; selection and the base click handling are
        // skipped.
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();
            return;
        }

        selectState = true;
        base.OnButtonClick();
    }

    /// <summary>
    /// The setter also toggles the highlight object, so the flag and the visual never disagree.
    /// </summary>
    public bool selectState
    {
        get
        {
            return _SelectState;
        }
        set
        {
            _SelectState = value;
            m_Select.SetActive(value);
        }
    }
}
