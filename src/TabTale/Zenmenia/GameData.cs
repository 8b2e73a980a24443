/*
 * Holds one lazily created, process-wide object with the session's game state: a RecordStateModel
 * whose values persist to disk, an in-memory set of keys released by rewarded videos, the current
 * and previous scene, and one CCAnimationData per character clip, built at construction. The clip
 * getters return the same objects on every call, so callers that compare clips by reference see
 * matches. The helper methods derive values from this state: star counts, the one-time rate-us
 * check (which counts itself in the saved record), swatch sprite paths, the product an item
 * belongs to and saved item counts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Zenmenia
{
    /// <summary>
    /// The game's data for the session: the saved record, the current and previous scene, items
    /// released for this session by a watched video, and the shared character clips (each CA_ clip
    /// is made once, as the animation data compares them by reference).
    /// </summary>
    public class GameData
    {
        /// <summary>
        /// Saved-record key for how often the rate-us popup was allowed; with a limit of 1,
        /// FinishRateusShowedLimit gives true at most once per saved record.
        /// </summary>
        private const string RateUsShowedKey = "rateus_showed_count";
        private const int RateUsShowLimit = 1;
        /// <summary>
        /// GetItemCount puts this in front of its key, so key "x" reads the saved value
        /// "item_count_x".
        /// </summary>
        private const string ItemCountKeyPrefix = "item_count_";

        private static GameData s_Instance;

        /// <summary>
        /// Test builds show the store's god-purchase and reset buttons. Nothing turns it on.
        /// </summary>
        public static bool TestMode = false;

        /// <summary>
        /// Readonly, so every caller of recordStateModel shares this one record and its cache of
        /// the saved file.
        /// </summary>
        private readonly RecordStateModel m_RecordStateModel = new RecordStateModel();
        /// <summary>
        /// Keys of rewarded videos watched this session. It is never saved, so releases are lost
        /// when the app restarts; as a set, releasing the same key twice keeps one entry.
        /// </summary>
        private readonly HashSet<string> m_TempReleased = new HashSet<string>();

        /// <summary>
        /// Starts as None while lastSceneId starts as Unknown, and the two are set independently.
        /// </summary>
        private GameSceneID m_CurSceneID = GameSceneID.None;
        private GameSceneID m_LastSceneId = GameSceneID.Unknown;

        /// <summary>
        /// Each clip field is built once when GameData is created and never replaced, so a CA_
        /// getter returns the same object every time.
        /// </summary>
        private readonly CCAnimationData m_Basic_Standby = Clip("com_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Coverpage_Standby = Clip("coverpage_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Coverpage_Kiss = Clip("coverpage_kiss", WrapMode.Once);
        private readonly CCAnimationData m_Face_Happysee = Clip("face_happysee", WrapMode.Once);
        private readonly CCAnimationData m_Face_Hi = Clip("face_hi", WrapMode.Once);
        private readonly CCAnimationData m_Face_Look = Clip("face_look", WrapMode.Once);
        private readonly CCAnimationData m_Face_Pain = Clip("face_pain", WrapMode.Once);
        private readonly CCAnimationData m_Face_Perfume = Clip("face_perfume", WrapMode.Once);
        private readonly CCAnimationData m_FlowerGirl_StandBy = Clip("flowergirl_standby", WrapMode.Loop);
        private readonly CCAnimationData m_FlowerGirl_Pose3 = Clip("flowergirl_pose3", WrapMode.Once);
        private readonly CCAnimationData m_FlowerGirl_Pose4 = Clip("flowergirl_pose4", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_StandBy = Clip("gowndesign_standby", WrapMode.Loop);
        private readonly CCAnimationData m_GownDesign_StandBy02 = Clip("gowndesign_standby02", WrapMode.Loop);
        private readonly CCAnimationData m_GownDesign_Top = Clip("gowndesign_top", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Bottom = Clip("gowndesign_bottom", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Sleeve = Clip("gowndesign_sleeve", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Bumanyi = Clip("gowndesign_bumanyi", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Pose3 = Clip("gowndesign_pose3", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Pose4 = Clip("gowndesign_pose4", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Height = Clip("gowndesign_height", WrapMode.Once);
        private readonly CCAnimationData m_GownDesign_Zhanbi = Clip("gowndesign_zhanbi", WrapMode.Once);
        private readonly CCAnimationData m_Groom_Dress_Standby = Clip("groom_dress_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Groom_Dress_Pose_02 = Clip("groom_dress_pose_02", WrapMode.Once);
        private readonly CCAnimationData m_Photo_StandBy = Clip("photo_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Photo_01 = Clip("photo_01", WrapMode.Once);
        private readonly CCAnimationData m_Photo_02 = Clip("photo_02", WrapMode.Once);
        private readonly CCAnimationData m_Photo_03 = Clip("photo_03", WrapMode.Once);
        private readonly CCAnimationData m_Salon_Standby = Clip("salon_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Salon_Smile = Clip("salon_smile", WrapMode.Once);
        private readonly CCAnimationData m_Salon_Win = Clip("salon_win", WrapMode.Once);
        private readonly CCAnimationData m_Salon_Zhaojingzi = Clip("salon_zhaojingzi", WrapMode.Once);
        private readonly CCAnimationData m_Salon_Zhayanjing = Clip("salon_zhayanjing", WrapMode.Once);
        private readonly CCAnimationData m_Spa_Standby = Clip("spa_standby", WrapMode.Loop);
        private readonly CCAnimationData m_Spa_Standby_Loop = Clip("spa_standby_loop", WrapMode.Loop);
        private readonly CCAnimationData m_Touch = Clip("touch", WrapMode.Once);

        public static GameData Instance
        {
            get
            {
                // Created on the first read; later reads return the same object.
                if (s_Instance == null)
                {
                    s_Instance = new GameData();
                }
                return s_Instance;
            }
        }

        public RecordStateModel recordStateModel
        {
            get { return m_RecordStateModel; }
        }

        public GameSceneID CurSceneID
        {
            get { return m_CurSceneID; }
            // A plain store: it does not copy the old value into lastSceneId, so callers moving
            // between scenes set both.
            set { m_CurSceneID = value; }
        }

        /// <summary>
        /// The scene before the current one; Unknown in the first scene of the session.
        /// </summary>
        public GameSceneID lastSceneId
        {
            get { return m_LastSceneId; }
            set { m_LastSceneId = value; }
        }

        public CCAnimationData CA_Basic_Standby { get { return m_Basic_Standby; } }
        public CCAnimationData CA_Coverpage_Standby { get { return m_Coverpage_Standby; } }
        public CCAnimationData CA_Coverpage_Kiss { get { return m_Coverpage_Kiss; } }
        public CCAnimationData CA_Face_Happysee { get { return m_Face_Happysee; } }
        public CCAnimationData CA_Face_Hi { get { return m_Face_Hi; } }
        public CCAnimationData CA_Face_Look { get { return m_Face_Look; } }
        public CCAnimationData CA_Face_Pain { get { return m_Face_Pain; } }
        public CCAnimationData CA_Face_Perfume { get { return m_Face_Perfume; } }
        public CCAnimationData CA_FlowerGirl_StandBy { get { return m_FlowerGirl_StandBy; } }
        public CCAnimationData CA_FlowerGirl_Pose3 { get { return m_FlowerGirl_Pose3; } }
        public CCAnimationData CA_FlowerGirl_Pose4 { get { return m_FlowerGirl_Pose4; } }
        public CCAnimationData CA_GownDesign_StandBy { get { return m_GownDesign_StandBy; } }
        public CCAnimationData CA_GownDesign_StandBy02 { get { return m_GownDesign_StandBy02; } }
        public CCAnimationData CA_GownDesign_Top { get { return m_GownDesign_Top; } }
        public CCAnimationData CA_GownDesign_Bottom { get { return m_GownDesign_Bottom; } }
        public CCAnimationData CA_GownDesign_Sleeve { get { return m_GownDesign_Sleeve; } }
        public CCAnimationData CA_GownDesign_Bumanyi { get { return m_GownDesign_Bumanyi; } }
        public CCAnimationData CA_GownDesign_Pose3 { get { return m_GownDesign_Pose3; } }
        public CCAnimationData CA_GownDesign_Pose4 { get { return m_GownDesign_Pose4; } }
        public CCAnimationData CA_GownDesign_Height { get { return m_GownDesign_Height; } }
        public CCAnimationData CA_GownDesign_Zhanbi { get { return m_GownDesign_Zhanbi; } }
        public CCAnimationData CA_Groom_Dress_Standby { get { return m_Groom_Dress_Standby; } }
        public CCAnimationData CA_Groom_Dress_Pose_02 { get { return m_Groom_Dress_Pose_02; } }
        public CCAnimationData CA_Photo_StandBy { get { return m_Photo_StandBy; } }
        public CCAnimationData CA_Photo_01 { get { return m_Photo_01; } }
        public CCAnimationData CA_Photo_02 { get { return m_Photo_02; } }
        public CCAnimationData CA_Photo_03 { get { return m_Photo_03; } }
        public CCAnimationData CA_Salon_Standby { get { return m_Salon_Standby; } }
        public CCAnimationData CA_Salon_Smile { get { return m_Salon_Smile; } }
        public CCAnimationData CA_Salon_Win { get { return m_Salon_Win; } }
        public CCAnimationData CA_Salon_Zhaojingzi { get { return m_Salon_Zhaojingzi; } }
        public CCAnimationData CA_Salon_Zhayanjing { get { return m_Salon_Zhayanjing; } }
        public CCAnimationData CA_Spa_Standby { get { return m_Spa_Standby; } }
        public CCAnimationData CA_Spa_Standby_Loop { get { return m_Spa_Standby_Loop; } }
        public CCAnimationData CA_Touch { get { return m_Touch; } }

        /// <summary>
        /// Progress stars for an item worn in a scene, by how it was unlocked: 1 free, 2 by video,
        /// 3 as a reward.
        /// </summary>
        public int GetSceneStar(GameSceneID sceneID, SceneStarState state)
        {
            // Any state other than RV and Reward, free included, gives 1.
            switch (state)
            {
                case SceneStarState.RV:
                    return 2;
                case SceneStarState.Reward:
                    return 3;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// True once the first wedding is done and the rate-us popup has not yet been shown as
        /// often as allowed; a true answer counts as one showing.
        /// </summary>
        public bool FinishRateusShowedLimit()
        {
            // Before the first flow is finished the call returns false without touching the
            // counter, so those calls use none of the allowance.
            if (!CCBehavior.FirstFlowFinished)
            {
                return false;
            }
            // A missing key reads as 0. With a limit of 1, the first qualifying call sees 0, saves
            // 1 and returns true; every later call sees 1 and returns false, in later sessions
            // too, because the count is saved.
            int showed = m_RecordStateModel.GetInt(RateUsShowedKey);
            if (showed >= RateUsShowLimit)
            {
                return false;
            }
            // SetData writes the file at once, so the showing is counted even if the app closes
            // straight after.
            m_RecordStateModel.SetData(RateUsShowedKey, showed + 1);
            return true;
        }

        /// <summary>
        /// The swatch sprite of the item in the given colour, e.g.
        /// "UI/bridge/dress/DCOLOR_bridge_dress_003_color_002".
        /// </summary>
        public string ChangeColorBtnSpriteName(CCDressItemData data, int colorIndex)
        {
            // The last part of the path is the name GetDressItemName builds with colorIndex set on
            // colored; the scene and category folders come from data.
            CCDressItemData colored = data;
            colored.colorIndex = colorIndex;
            return string.Format("UI/{0}/{1}/DCOLOR_{2}", data.scene.Get(), data.category.Get(), colored.GetDressItemName());
        }

        /// <summary>
        /// The product that unlocks an item: the spa tools come with the spa; other items are free.
        /// </summary>
        public GameProductID GetItemPruductID(GameItemID itemID)
        {
            // Every item not listed here gives None, meaning no product is needed.
            switch (itemID)
            {
                case GameItemID.spa_brush:
                case GameItemID.spa_soap:
                case GameItemID.spa_nozzle:
                case GameItemID.spa_towel:
                case GameItemID.spa_perfume:
                    return GameProductID.Spa;
                default:
                    return GameProductID.None;
            }
        }

        /// <summary>
        /// Releases an item for this session after its rewarded video was watched.
        /// </summary>
        public void TempRelease(string rvKey)
        {
            // Null and empty keys are ignored, so the IsTempReleased overloads never match them.
            if (!string.IsNullOrEmpty(rvKey))
            {
                m_TempReleased.Add(rvKey);
            }
        }

        /// <summary>
        /// Matches by the enum member's name, so it finds only releases whose rvKey is exactly that
        /// name, case included.
        /// </summary>
        public bool IsTempReleased(GameItemID itemID)
        {
            return m_TempReleased.Contains(itemID.ToString());
        }

        public bool IsTempReleased(string rvKey)
        {
            // The same lookup for a raw key; null or empty gives false.
            return !string.IsNullOrEmpty(rvKey) && m_TempReleased.Contains(rvKey);
        }

        /// <summary>
        /// How many of an item the player owns (saved under "item_count_&lt;key&gt;").
        /// </summary>
        public int GetItemCount(string key)
        {
            // A missing or unreadable count reads as 0 through GetInt.
            return m_RecordStateModel.GetInt(ItemCountKeyPrefix + key);
        }

        /// <summary>
        /// Makes a new CCAnimationData on each call; each field initializer calls it once, which
        /// keeps every clip a single shared object.
        /// </summary>
        private static CCAnimationData Clip(string animName, WrapMode wrapMode)
        {
            return new CCAnimationData(animName, string.Empty, wrapMode);
        }
    }
}
