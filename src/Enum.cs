/// <summary>
/// Defines the game's shared enumerations: scene, button, layer, item, dress, audio, music, store,
/// makeup, spa, wedding and gown-design identifiers, plus several step and state sequences. Most
/// members carry explicit numbers, grouped into ranges under the section headings, so code can cast
/// between ints and these types. Several enums attach one or two text strings to each member
/// through EnumDesc. GameLayerMask and GameSceneInteractTriggerType are Flags enums whose members
/// combine by bitwise OR. A member with no explicit value takes the previous value plus one, or 0
/// if it comes first.
/// </summary>
public enum GameSceneID
{
	None					= 0,
	/// <summary>
	/// Unknown is -1 and separate from None at 0, so a default-initialised GameSceneID reads as
	/// None, not Unknown.
	/// </summary>
	Unknown					= -1,

	// 主要场景
    Map						= 1,
    Dress					= 2,
    Spa						= 3,

	// 特別场景
	CoverPage				= 12,
	/// <summary>
	/// The special scenes start at 12 and leave gaps such as 16, 18, 22 and 24, so Enum.IsDefined
	/// returns false for those ints.
	/// </summary>
	Clinic					= 13,
	Bedroom					= 14,
	Singroom				= 15,

	Feed					= 17,
	Photo					= 19,
	HomePlay				= 20,
	Party					= 21,
	CoverShoot				= 23,
	MakeUp					= 25,
	HairSalon				= 27,
	PersonalShopper			= 30,

	// Dress Scenes (40~46)
	Dress_Default			= 40,
	/// <summary>
	/// The seven dress scenes run from 40 to 46 without a gap, so Dress_Default plus an offset of 0
	/// to 6 names each one; for example, 40 + 3 is 43, Dress_Leisure_B.
	/// </summary>
	Dress_Summer			= 41,
	Dress_Leisure_A			= 42,
	Dress_Leisure_B			= 43,
	Dress_Nightclub			= 44,
	Dress_Designer			= 45,
	Dress_Sports			= 46,

	/// <summary>
	/// Numbering continues past the dress block: 47 to 49 here, Dress_Groom and Dress_Bride at 50
	/// and 51, and FaceMorph at 52.
	/// </summary>
	WeddingCeremony			= 47,
	GownDesign				= 48,
	Cakedesign				= 49,

	Dress_Groom				= 50,
	Dress_Bride				= 51,

	FaceMorph				= 52,
}

public enum GameButtonID
{
	None					= 0,

	//----------------------------------------------------------
	// 一般 Button	1-19
	//----------------------------------------------------------
	Scene_Back				= 1,
	Popup_Close				= 2,
	Scene_Gift				= 3,
	Popup_Sure				= 4,
	RateUs_Ask				= 5,
	Scene_Next				= 6,
	Next_Screen				= 7,
	Popup_False				= 8,
	Scene_Previous			= 9,
	/// <summary>
	/// The general range jumps from 9 to 13 here, so 10, 11 and 12 have no member, and casting them
	/// gives an unnamed GameButtonID.
	/// </summary>
	GoStore					= 13,
	Prompt					= 14,
	Scence_MakeUp_Eye		= 15,
	Scence_MakeUp_Face		= 16,
	More_Apps				= 17,
	Store_Btn				= 18,
	Download				= 19,



	//----------------------------------------------------------
	// Photo 有關的按鈕	= 20-28
	//----------------------------------------------------------
	Photo_PickImageByAlbum	= 20,	// 從相簿拿照片首
	Photo_ChangeCamera		= 21,	// 換鏡頭
	Photo_SwitchToCamera	= 22,	// 換攝影機模式
	Photo_SwitchToImageBg	= 23,	// 換其他圖片模式
	Photo_ParticleEffect    = 24,	// 完成拍照所觸發的動畫
	Photo_ScreenShot	    = 25,	// 把東西拍照起來
	Photo_SavePhoto	   		= 26,	// 在拍照後進行存檔
	Photo_Photoshot	   		= 27,	// 拍照的快門按鈕
	Photo_PopupClose		= 28,	// 關閉照片 popup
	
	



	//----------------------------------------------------------
	// 一般場景間切換 101
	//----------------------------------------------------------
	Normal_SwitchScene   	= 101,

	//----------------------------------------------------------
	// 地圖專用 201-204
	//----------------------------------------------------------
	Map_Party				= 201,	// 派對	
	Map_PartyTime			= 202,	// 派對	
	Map_EnterHome			= 203,	// 進入房子
	Map_Gift_Btn			= 204,	// 禮物盒

	//----------------------------------------------------------
	// 捏捏變臉布			= 301
	//----------------------------------------------------------
	FaceMorph				= 301,	// 進入捏捏變臉布


	//----------------------------------------------------------
	// Grid			= 1001 - 1002
	//----------------------------------------------------------
	Grid_Next				= 1001,	
	Grid_Prev				= 1002,	

	//----------------------------------------------------------
	// 特殊場景		= 1003 - 
	//----------------------------------------------------------
	Scene_Check				= 1003,
	Scene_Test				= 1004,
	/// <summary>
	/// Scene_Check, Scene_Test and the four Menu directions continue the 1000 block right after
	/// Grid_Prev at 1002, running from 1003 to 1008.
	/// </summary>
	Menu_Up					= 1005,	
	Menu_Down				= 1006,	
	Menu_Left				= 1007,	
	Menu_Right				= 1008,	

	//----------------------------------------------------------
	// 派對模式		= Start 2101
	//----------------------------------------------------------
	Party_Start				= 2101,	
	Party_PhotoShot			= 2102,	

	//----------------------------------------------------------
	// CoverShoot
	//----------------------------------------------------------
	CS_Result_OK			= 3001,
	/// <summary>
	/// CoverShoot buttons use 3001 to 3004, in the order they are declared.
	/// </summary>
	CS_Result_Save			= 3002,
	CS_SavePhoto			= 3003,
	CS_Result_Close			= 3004,

	//----------------------------------------------------------
	// Contest
	//----------------------------------------------------------
	Contest_Vote_A			= 4001,
	/// <summary>
	/// Contest buttons use 4001 to 4004, so each of these blocks starts on a round thousand.
	/// </summary>
	Contest_Vote_B			= 4002,
	Contest_Map				= 4003,
	Contest_Restart			= 4004,

	//----------------------------------------------------------
	// GUI Store			= 9001
	//----------------------------------------------------------
	Store_Restore			= 9001,
	/// <summary>
	/// Store buttons run from 9001 to 9005, and the WeddingBook block starts at 9100.
	/// </summary>
	Store_Gostore			= 9002,
	Store_God				= 9003,
	Store_Reset				= 9004,
	Store_Ministore			= 9005,

	//----------------------------------------------------------
	// WeddingBook		
	//----------------------------------------------------------
	WeddingBook				= 9100,
	/// <summary>
	/// The WeddingBook entries 9101 to 9109 follow WeddingBook at 9100 in order, so WeddingBook
	/// plus n gives the nth entry; for example, 9100 + 7 = 9107, WeddingBook_Photo.
	/// </summary>
	WeddingBook_BrideDress	= 9101,
	WeddingBook_GroomDress	= 9102,
	WeddingBook_Cake			= 9103,
	WeddingBook_Hair			= 9104,
	WeddingBook_MakeUp		= 9105,
	WeddingBook_Spa			= 9106,
	WeddingBook_Photo		= 9107,
	WeddingBook_Gown			= 9108,
	WeddingBook_Wedding		= 9109,

	//----------------------------------------------------------
	// Wedding				= 9200 起始
	//----------------------------------------------------------
	Wedding_MuShi_Goom		= 9200,		// 司儀引導伴郎出場
	Wedding_Bride_Ido		= 9201,		// 伴娘發問 是否
	Wedding_Groom_Ido		= 9202,		// 伴郎發問 是否
	Wedding_MuShi_Bride		= 9203,		// 司儀引導新娘出場
	Wedding_MuShi_Kiss		= 9204,		// 司儀引導接吻

	//----------------------------------------------------------
	// GownDesign			= 10001 起始
	//----------------------------------------------------------
	GownDesgin_Delete		= 10001,	// GownDesign獨立刪除


}

/// <summary>
/// Values are layer numbers, not masks. 3, 5, 6 and 7 are absent, and 1 &lt;&lt;
/// (int)GameLayer.Environment gives 4096, the bit that GameLayerMask.Environment uses.
/// </summary>
public enum GameLayer
{
	Default						= 0,
	TransparentFX				= 1,
	Ignore_Raycast				= 2,
	Water						= 4,
	UI							= 8,
	Screen						= 9,
	Dress_Effect				= 10,
	Transition					= 11,
	Environment					= 12,
	SceneContent			    = 13,	//  可被站立的東西
	InteractArea				= 14,	// 觸發入住的區域
}

/// <summary>
/// Bits 12 and 13 match GameLayer.Environment and GameLayer.SceneContent, so Scene covers both
/// layers and HasFlag(Environment) is true for Scene.
/// </summary>
[System.Flags]
public enum GameLayerMask
{
	/// <summary>
	/// None is 0, and HasFlag(None) returns true for any value, so test for None by equality.
	/// </summary>
	None						= 0,
	Environment					= 1<<12, // 4096
	Scene						= 1<<12|1<<13, // 12288
}


public enum GameTtaiContentType
{
	None,
	Scene						= 1,

}


/// <summary>
/// Each member pairs a number from 0 to 3 with an EnumDesc string; changing one does not change the
/// other.
/// </summary>
public enum GameCharacterID
{
	[EnumDesc("none")]	None				= 0,
	[EnumDesc("Jack")]	Bridge				= 1,
	[EnumDesc("Cooper")]Bridgroom			= 2,
	[EnumDesc("Lucy")]	Flowergirl			= 3,
}


/// <summary>
/// Values run from 0 to 5 without a gap, in the declared order.
/// </summary>
public enum GameLanguage
{
	English						= 0,
	ChineseSimplified			= 1,
	Japanese					= 2,
	Korean						= 3,
	ChineseTraditional			= 4,
	Russia						= 5,
}

/// <summary>
/// Numbers run from 0 to 25 without a gap, so every int in that range casts to a named category.
/// </summary>
public enum DressCategory
{
	[EnumDesc("none")]			None					= 0,

	[EnumDesc("dress")]			Dress					= 1,
	[EnumDesc("top")]			Top						= 2,
	[EnumDesc("bottom")]		Bottom					= 3,
	[EnumDesc("shoes")]			Shoes					= 4,
	[EnumDesc("stockings")]		Stocking				= 5,
	[EnumDesc("glasses")]		Glasses					= 6,
	[EnumDesc("necklace")]		Necklace				= 7,
	[EnumDesc("swimwear")]		Swimwear				= 8,
	[EnumDesc("bracelet")]		Bracelet				= 9,
	[EnumDesc("earrings")]		Earrings				= 10,
	[EnumDesc("gloves")]		Gloves					= 11,
	[EnumDesc("belt")]			Belt					= 12,
	[EnumDesc("tattoo")]		Tattoo					= 13,
	[EnumDesc("acessories")]	Acessory				= 14,
	[EnumDesc("hair")]			Hair					= 15,
	[EnumDesc("crown")]			Crown					= 16,
	[EnumDesc("jewelry")]		Jewelry					= 17,

	[EnumDesc("sleeve")]		Sleeve					= 18,
	[EnumDesc("veil")]			Veil					= 19,

	[EnumDesc("tie")]			Tie						= 20,
	[EnumDesc("suit")]			Suit					= 21,
	[EnumDesc("body")]			Body					= 22,
	[EnumDesc("corsage")]		Corsage					= 23,
	[EnumDesc("bouquets")]		Bouquets				= 24,
	[EnumDesc("playerdesign")]	PlayerDesign			= 25,


}

public enum GameDressMainCategory
{
	Non						= 0,
	Dressup					= 1,
	Makeup					= 2,
	Skins					= 3,
	Spa						= 4,
	Role					= 5,
}


/// <summary>
/// Values 0 to 60 have no gaps. The entries from cheek (20) to perfume (37) use lower-case names,
/// and the Role entries close the range at 56 to 60.
/// </summary>
public enum GameDressSubCategory
{
	Non						= 0,	
	Longdress				= 1,
	Shortdress				= 2,
	Dress					= 3,
	Skirt					= 4,
	Hair					= 5,
	Crown					= 6,
	Necklace				= 7,
	Earrings				= 8,
	Gloves					= 9,
	Handchain				= 10,
	Stockings				= 11,
	Shoes					= 12,
	Stick					= 13,
	Suit					= 14,
	Package					= 15,
	Scarf					= 16,
	Skin					= 17,

	Hat						= 18,
	Glasses					= 19,
	cheek					= 20,
	eyeshadow				= 21,
	eyeliner				= 22,
	eyelash					= 23,
	eyebrow					= 24,
	lipstick				= 25,
	lip_gloss				= 26,
	eyecolor				= 27,
	painting				= 28,

	ball_pen				= 29,

	cleanser				= 30,
	nosestrip				= 31,
	pimple					= 32,
	mask					= 33,
	steam					= 34,
	pouch					= 35,
	concealer				= 36,
	perfume					= 37,

	Tops					= 38,
	Pants					= 39,
	Wings					= 40,
	Accessories				= 41,
	Vmask					= 42,
	Fur						= 43,
	Towel					= 44,
	Bottom					= 45,
	Coverups				= 46,
	Swimwear				= 47,
	Bracelet				= 48,
	Jewelry					= 49,
	Bouquet					= 50,
	Veil					= 51,
	VeilGloves				= 52,
	Ring					= 53,
	BridemaidsDress			= 54,
	BridemaidsHair			= 55,

	RoleEye					= 56,
	RoleFace				= 57,
	RoleMouth				= 58,
	RoleNose				= 59,
	RoleChain				= 60,
}

/// <summary>
/// None is -1 and Basic is 0, so an uninitialised GameDressGroup field reads as Basic, not None.
/// </summary>
public enum GameDressGroup
{

	Basic					= 0,	//固定穿在身上 Ex:化裝元素
	Random_All				= 1,	//隨機穿戴所有衣服  Ex:換裝中的隨意搭配
	Random_Unlock			= 2,	//隨機穿戴已解鎖衣服(加上預設) Ex:出現在晚會中的女生
	Random_Lock				= 3,	//隨機穿戴鎖住的衣服(加上預設) Ex:鎖住時穿著的衣服
	Spa_Towel				= 4,	//興銷館捨毛巾
	None                     = -1,//目前擺放在房子裡面想通的servieDress
}

/// <summary>
/// Face1 to Face4 equal 1 to 4, so the digit in each name is its value.
/// </summary>
public enum GamePlayerTypes
{
	None					= 0,	//準備空氣人型
	Face1					= 1,
	Face2					= 2,
	Face3					= 3,
	Face4					= 4,
}

/// <summary>
/// The blocks are declared out of numeric order. Enum.GetValues sorts by value, so the spa items at
/// 301 to 305 come before the Clinic items at 1301.
/// </summary>
public enum GameItemID
{
	None					= 0,

	Clinic_Clip				= 1301,
	Clinic_Inject			= 1302,
	Clinic_Xray				= 1303,
	Clinic_Temp				= 1304,
	Clinic_Heart			= 1305,
	Clinic_Zoom				= 1306,
	Clinic_Pill				= 1307,
	Clinic_Spary			= 1308,

	spa_brush				= 301,			// 洗手刷 id
	spa_soap				= 302,			// 肥皂 id
	spa_nozzle				= 303,			// 蓮蓬頭 id
	spa_towel				= 304,			// 小毛巾 id
	spa_perfume				= 305,			// 香水 id

	/// <summary>
	/// The Feed items are contiguous: Feed_00n equals 1700 + n, so Feed_007 is 1707.
	/// </summary>
	Feed_001				= 1701,
	Feed_002				= 1702,
	Feed_003				= 1703,
	Feed_004				= 1704,
	Feed_005				= 1705,
	Feed_006				= 1706,
	Feed_007				= 1707,
	Feed_008				= 1708,
	Feed_009				= 1709,
	Feed_010				= 1710,

	Party_Caidai			= 2101,
	Party_Hat				= 2102,
	Party_Bubble			= 2103,
	Party_Bell				= 2104,
	Party_Fangk				= 2105,
	Party_Star				= 2106,

	/// <summary>
	/// Homeplay numbers skip 3005 and 3010, so those ints have no member.
	/// </summary>
	Homeplay_Baozhi			= 3001,
	Homeplay_Juanzhi		= 3002,
	Homeplay_Penhu			= 3003,
	Homeplay_Phone			= 3004,
	Homeplay_Shouyinji		= 3006,
	Homeplay_Skate			= 3007,
	Homeplay_TV				= 3008,
	Homeplay_Xiezi			= 3009,
	Homeplay_Phone_01		= 3011,
	Homeplay_Phone_02		= 3012,
	Homeplay_TV_01			= 3013,
	Homeplay_TV_02			= 3014,
}

/// <summary>
/// Child ids are grouped by tens, and each group starts at a value ending in 1; for example,
/// Worm_001 is 1031 and Worm_005 is 1035.
/// </summary>
public enum GameItemChildID
{
	Non					= 0,

	thron_001			= 1001,
	thron_002			= 1002,
	thron_003			= 1003,

	Xray_001			= 1011,
	Xray_002			= 1012,
	Xray_003			= 1013,

	Scary_001			= 1021,
	Scary_002			= 1022,
	Scary_003			= 1023,

	Worm_001			= 1031,
	Worm_002			= 1032,
	Worm_003			= 1033,
	Worm_004			= 1034,
	Worm_005			= 1035,
}

/// <summary>
/// The implicit values 0 to 3 follow the declared order, so inserting a member shifts the numbers
/// of every member after it.
/// </summary>
public enum SceneStatus
{
	Ready,
	Play,
	Using,
	Complete,
}

public enum SceneStarState
{
	Released			= 0,	// 未解锁
	RV					= 1,	// 影片鑑賞
	Reward				= 2,	// 領取
}

/// <summary>
/// The letter prefixes a to e follow the values 0 to 4, so sorting by name and sorting by value
/// give the same order.
/// </summary>
public enum FaceMorphType
{
	[EnumDesc("skin")]	a_Color					= 0,
	[EnumDesc("face")]	b_Face					= 1,
	[EnumDesc("eye")]	c_Eye					= 2,
	[EnumDesc("nose")]	d_Nose					= 3,
	[EnumDesc("mouth")]	e_Mouth					= 4,
}

/// <summary>
/// A member's section follows its position, not its number; for example, Gift_Open is 3003 inside
/// the gift group. Every value is distinct, so casting an int back yields a single member.
/// </summary>
[System.Serializable]
public enum GameAudioType
{
	None						= 0,
	//---------------------
	// 一般按鈕
	//---------------------
	Button_Normal				= 1001,
	Button_Category				= 1002,
	Button_Item					= 1003,
	Button_Photo				= 1004,
	Button_StarTouch            = 1007,
	Button_Complete             = 1008,
	Button_Store				= 1100,
			 
	//---------------------
	// 禮物相關
	//---------------------
	Gift_Effect					= 2001,
	Gift_Star_Drop				= 2002,
	Gift_Open                   = 3003,
	
	//---------------------
	// 開啟
	//---------------------
	Button_Open					= 3100,
	Character_Change_Dress		= 3101,	
				  
	//---------------------
	// Home
	//---------------------
	Character_Home_StartDrag	= 3001,
	Home_Model_Click			= 4001,
	Home_Model_Putdown			= 4002,
	Home_Gift_Look				= 4003,
	Home_Gift_Falldown			= 4004,
	Home_Gift_Click_1			= 4005,
	Home_Gift_Click_2			= 4006,
	
	//---------------------
	// Party
	//---------------------
	Party_ScreenShoot			= 5001,
	Party_Caidai				= 5002,
	Party_Bubble				= 5003,
	Party_Star					= 5004,
	Party_Fangk					= 5005,

	Button_Partybulid_Category	= 5006,
	Button_Partybulid_Item		= 5007,
	Button_Partyplay_Item		= 5008,

	/// <summary>
	/// Party background tracks are contiguous: Party_BgMusic_0n is 5100 + n, so Party_BgMusic_04 is
	/// 5104.
	/// </summary>
	Party_BgMusic_01			= 5101,
	Party_BgMusic_02			= 5102,
	Party_BgMusic_03			= 5103,
	Party_BgMusic_04			= 5104,
	Party_BgMusic_05			= 5105,
	Party_BgMusic_06			= 5106,

	//---------------------
	// HairSalon
	//---------------------
	HairSalon_pao				= 6001,
	HairSalon_water				= 6002,
	HairSalon_wind				= 6003,
	HairSalon_hair				= 6004,
	HairSalon_findBug1			= 6005,
	HairSalon_findBug2			= 6006,
	HairSalon_findBug3			= 6007,
	HairSalon_findBug4			= 6008,
	hairSalon_changeType		= 6009,
	//---------------------
	// PersonalShopper
	//---------------------
	Shopping_clothes_DropToBox  = 7001,
	Shopping_dragDownDingDing   = 7002,
	Shopping_clothes_backToBox	= 7003,
	Shopping_Dougou             = 7004,

	//---------------------
	// Contest
	//---------------------
	Contest_Select_FlyDown		= 8001,
	Contest_Play_ProcessStar	= 8002,
	Contest_Result_Congratulation=8003,
	Contest_Play_ShowVS			= 8004,
	Contest_Result_Score		= 8005,
	Contest_Play_Lose			= 8006,
	Contest_Result_Fire			= 8007,
	Contest_Result_CountDown	= 8008,
	Contest_TScene_Miss			= 8009,
	Contest_TScene_Blast		= 8010,
	Contest_GoldDown			= 8011,
	Contest_GoldFlyToTarget		= 8012,
	Contest_TScene_Photo		= 8013,
	Contest_TScene_Cheer		= 8014,
	Contest_Tip_Appear			= 8015,

    //---------------------
    // SPA
    //---------------------
    Spa_Cleanser                = 8101,
    Spa_Pimple                  = 8102,
    Spa_PimpleSwab              = 8103,
    Spa_NosestripUp             = 8104,
    Spa_NosestripDown           = 8105,
    Spa_Steam                   = 8106,
    Spa_Pouch                   = 8107,
    Spa_Concealer               = 8108,
    Spa_Perfume                 = 8109,

	//---------------------
	// GownDesign
	//---------------------

	Gowndesign_Ruler			= 9001,
	Gowndesign_MeasureFinish	= 9002,
	Gowndesign_Seal				= 9003,

	//---------------------
	// CakeDesign
	//---------------------

	Cakedesign_Rotate		    = 10001,
	Cakedesign_Frosting			= 10002,
	Cakedesign_2D				= 10003,
	Cakedesign_Top				= 10004,
	Cakedesign_Ribbon			= 10005,


}

/// <summary>
/// Values run from 0 to 9 without a gap, and Default at 0 is what an unset field holds.
/// </summary>
public enum GameBgMusicType
{
	Default						= 0,

	CoverAndMap					= 1,	// 封面+地圖
	Spa							= 2,	// SPA
	DressupAndMakeup			= 3,	// 換裝+化妝
	Dance_Music					= 4,	// 舞曲
	Dance_Entrance				= 5,	// 入口背景
	Dance_Select				= 6,	// 角色選擇
	Dance_Finished				= 7,
	PhotoAndRole				= 8,	// 23 & 30 拍照與角色扮演背景
	Wedding_Ceremony			= 9,	// 婚禮

}

public enum SocialNetwork{
	NoNetwork					= 0, 
	Facebook					= 1, 
	GameCenter					= 2, 
	PlayServices				= 3, 
}


/// <summary>
/// None is -1, so an uninitialised GameProductID field holds 0, FullVersion, rather than None.
/// </summary>
public enum GameProductID {

	None				= -1,
	
	FullVersion			= 0,	// 全解版
	
	AllItems			= 1,	// 衣服包
	NoAds				= 2,	// 廣告

	HairSalon			= 3,	// 美髮店
	CoverShoot			= 4,	// 雜誌封面
	Spa					= 5,	// Spa 沙龍
	WeddingCeremony		= 6		// 婚禮舉辦權


}

/// <summary>
/// This numbering is separate from GameProductID, and the same int names different products in
/// each; for example, 5 is Spa there and Dresses here. A direct cast between the two changes the
/// meaning.
/// </summary>
public enum GameStoreProductId{

	Unlock_All					= 0,    // 21 項 畫面與服裝皆解鎖
	SceneLimitation_Spa			= 1,	// SPA SALON 14 項場景
	SceneLimitation_Photo		= 2,	// PHOTO 3 項場景

	SceneLimitation_Dance		= 3,
	SceneLimitation_Home		= 4,
		
	Dresses						= 5,   // 1~4 項 灰仔

	RemoveAds					= 6,	// 去除廣告
	Invitations					= 7,   // 5~10項 和服裝一起推出，邀請函
	Jewelry_Hair				= 8,   // 6~15項 和服裝一起推出，珠寶、髮飾
	Veils_Gloves_Shoes			= 9,   // 7~13項 和服裝一起推出，婚紗、面紗、手套、婚紗鞋
	Hidden_Cinderella			= 10,   // 隱藏版1 灰姑娘
	Hidden_PrincessBell			= 11,   // 隱藏版2 精靈公主小貝爾
}

/// <summary>
/// All equals 3, the OR of InArea (1) and ReachLocation (2). A check such as (value &amp; InArea)
/// != 0 is true for both InArea and All.
/// </summary>
[System.Flags]
public enum GameSceneInteractTriggerType{
	None						= 0,	// 不進行觸發
	InArea						= (1 << 0), // in area
	ReachLocation				= (1 << 1), // reach way point
	All							= InArea|ReachLocation, // in area and reach way point
}

/// <summary>
/// The letter prefixes a to h match the values 1 to 8, with Non at 0 ahead of them.
/// </summary>
public enum WeddingState{
	Non					= 0,
	a_VenueDesign		= 1,
	b_FlowerGirlDU		= 2,
	c_Animation1		= 3,
	d_RingSelect		= 4,
	e_Animation2		= 5,
	f_CurCake			= 6,
	g_Snapshot			= 7,
	h_Scoring			= 8,

}

public enum GameRedCarpetExclamationType{
	None				= 0,
	TakePhotos			= 1,
	FanSigns			= 2,
	WallSigns			= 3,

	GoToMiniScene		= 4,	// 可以到迷你商店展示台看看

}

public enum GameRedCarpetFlowClipType{
	None				= 0,
	RedCarpet_CarEnter	= 1,
	RedCarpet_OpenDoor	= 2,
	RedCarpet_GotoffCar	= 3,
	RedCarpet_CloseDoor	= 4,
	RedCarpet_ShowPose	= 5,
	WallSignIn			= 6,
	WallSigning			= 7,
}

public enum GameSceneLockMaskType{
	None				= 0,
	ShowLockFirst		= 1,
	ShowMiniStoreFirst	= 2,
}

public enum SnapShotPathModel{
	Read							= 0,
	Write							= 1
}

public enum SnapshotPath{
	[EnumDesc("none")]				None							= 0,
	[EnumDesc("WeddingBookIcon")]	WeddingBookIcon					= 1,
	[EnumDesc("Character")]			Character						= 2,
}

/// <summary>
/// Null here is the member 0, not a C# null. An enum field never holds null, so an unset value
/// reads as Null.
/// </summary>
public enum NextButtonState{
	Null							= 0,
	Next							= 1,
	Complete						= 2,
}


public enum GameStoreState{
	Null							= 0,
	Normal							= 1,
	New								= 2,
	Update							= 3,
	Banner							= 4,
}


public enum GameSceneState{
	Null							= 0,
	Normal							= 1,
	Coming							= 2,
}


//---------------------------------------------
// TallenorSpec

public enum SpaCategory{

	/// <summary>
	/// Values 0 to 8 are contiguous, and PimpleSwab jumps to 20, so 9 to 19 have no member.
	/// </summary>
	None							= 0,
	Cleanser						= 1,
	Mask							= 2,
	Pimple							= 3,
	Nosestrip						= 4,
	Steam							= 5,
	Pouch							= 6,
	Concealer						= 7,
	Perfume							= 8,
	PimpleSwab						= 20,
}

/// <summary>
/// This enum and MakeupCategoryType are numbered independently: Eyelid is 4 here, while 4 in
/// MakeupCategoryType is Eyeline, so the two do not convert by cast.
/// </summary>
public enum MakeupTargetType{
	None							= 0,
	Eyebrow							= 1,
	Eyecolor						= 2,
	Eyelash							= 3,
	Eyelid							= 4,
	Lip								= 5,
	Cheek							= 6,
	Painting						= 7,
}

public enum MakeupPaintType{
	ChangeTexture					= 0,
	PaintTexture					= 1,
}

public enum MakeupCategoryType{
	None							= 0,
	Eyebrow							= 1,
	Eyecolor						= 2,
	Eyelash							= 3,
	Eyeline							= 4,
	Eyeshadow						= 5,
	Lipgloss						= 6,
	Lipstick						= 7,
	Cheek							= 8,
	Painting						= 9,
}

public enum MakeupToolDirection{
	Up								= 0,
	Down							= 1,
	Left							= 2,
	Right							= 3,
}

/// <summary>
/// From_Other is 0, so an unset value reads as From_Other.
/// </summary>
public enum SceneEnterEventType{
	From_Other						= 0,
	From_Done_Click					= 1,
	From_Map_Click					= 2,
	From_WeddingAlbum_Click			= 3,
	From_WeddingScorePopUp_Click	= 4,
	From_Thought_Bubble_Click		= 5,

}

/// <summary>
/// The implicit values are 0, 1 and 2 in the declared order, with Non as the default.
/// </summary>
public enum MapWalkStatus{

	Non,	//Null
	Wan,	//完
	Ti,		//替
}

public enum VenueCategory{
	[EnumDesc("None")]				None							= 0,
	[EnumDesc("Arches")]			a_Arches						= 1,
	[EnumDesc("AislePetals")]		b_AislePetals					= 2,
	[EnumDesc("AisleDecors")]		c_AisleDecors					= 3,
	[EnumDesc("Musics")]			d_Musics						= 4
}

/// <summary>
/// The 21 names are in alphabetical order, numbered from 0 to 20 without a gap.
/// </summary>
public enum Colors{
	aqua			= 0,
	black			= 1,
	blue			= 2,
	brown			= 3,
	cyan			= 4,
	darkblue		= 5,
	fuchsia			= 6,
	green			= 7,
	grey			= 8,
	lightblue		= 9,
	lime			= 10,
	magenta			= 11,
	maroon			= 12,
	navy			= 13,
	olive			= 14,
	purple			= 15,
	red				= 16,
	silver			= 17,
	teal			= 18,
	white			= 19,
	yellow			= 20,
}

public enum GameRuntimeState{
	Non				= 0,
	Cinema			= 1,	// 播放演出
	Animation		= 2,	// 小動作
}

/// <summary>
/// Each member carries two EnumDesc strings, and the values run from 0 to 3.
/// </summary>
public enum DressType{
	[EnumDesc("bridge" , "bridge")]				Bridge							= 0,
	[EnumDesc("bridegroom", "bridegroom")]		Bridgeroom						= 1,
	[EnumDesc("flowergirl", "flowergirl")]		Flowergirl						= 2,
	[EnumDesc("gowndesign", "gowndesign")]		GownDesign						= 3,

}


public enum GownDesignStepType{
	None						= 0,
	Measurement					= 1,
	Shape						= 2,
	Fabric						= 3,
	Corsage						= 4,
	Belts						= 5,
	Ending						= 6,
	Back						= 7,
}

public enum GownDesignCategory{
	[EnumDesc("None")]				None							= 0,
	[EnumDesc("Top")]				Top								= 1,
	[EnumDesc("Bottom")]			Bottom							= 2,
	[EnumDesc("Sleeves")]			Sleeves							= 3,
}

/// <summary>
/// ClickRule takes 1, so MeasureStep_n equals n + 1; for example, MeasureStep_3 is 4.
/// </summary>
public enum GownDesignMeasureStep{
	None							= 0,
    ClickRule						= 1,
    MeasureStep_1					= 2,
    MeasureStep_2					= 3,
    MeasureStep_3					= 4,
    MeasureStep_4					= 5,
    MeasureStep_5					= 6
}

public enum HairSalonStepType{
	None							= 0,
	Shampoo							= 1,
	Shower							= 2,
	Direr							= 3,		// Direr
	Bacteria_comb					= 4,
	Dye								= 5,
	Comb							= 6,
}


/// <summary>
/// The implicit values are Both 0, Horizontal 1, Vertical 2 and None 3, so an unset field holds
/// Both, not None.
/// </summary>
public enum DragMoveType{
	Both, Horizontal, Vertical, None
}

/// <summary>
/// These values share 0 to 3 with MakeupToolDirection but in a different order: Up is 2 here and 0
/// there, so casting between them swaps directions.
/// </summary>
public enum GuideArrowType{
	Left,
	Right,
	Up,
	Down,
}

/// <summary>
/// The values are zero-based: CS_Cover_0n equals n - 1, so CS_Cover_03 is 2.
/// </summary>
public enum CoverPhotoID{

	CS_Cover_01						= 0,
	CS_Cover_02						= 1,
	CS_Cover_03						= 2
}
