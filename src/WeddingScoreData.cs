/*
 * Lazily created singleton that stores a completion fraction per game scene and a fixed top score
 * per scene. UpdateProgress clamps and records progress, GetProgress reads it back with the
 * ceremony always complete and unrecorded scenes at zero, and SceneTopScore gives the weight the
 * score popup multiplies by that progress.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeddingScoreData
{
    private Dictionary<GameSceneID, float> mProcressData;
    private Dictionary<GameSceneID, float> mScoreDateList;

    public WeddingScoreData()
    {
        mProcressData = new Dictionary<GameSceneID, float>();
        mScoreDateList = new Dictionary<GameSceneID, float>();

        // These nine top scores sum to 5001 (3 × 1000 + 3 × 500 + 350 + 150 + 1).
        mScoreDateList.Add(GameSceneID.Spa, 1000);
        mScoreDateList.Add(GameSceneID.HairSalon, 1000);
        mScoreDateList.Add(GameSceneID.CoverShoot, 1000);
        mScoreDateList.Add(GameSceneID.Dress_Bride, 500);
        mScoreDateList.Add(GameSceneID.Dress_Groom, 500);
        mScoreDateList.Add(GameSceneID.GownDesign, 500);
        mScoreDateList.Add(GameSceneID.Cakedesign, 350);
        mScoreDateList.Add(GameSceneID.MakeUp, 150);
        mScoreDateList.Add(GameSceneID.WeddingCeremony, 1);
    }

    private static WeddingScoreData _this;
    public static WeddingScoreData Instance
    {
        get
        {
            if (_this == null)
                _this = new WeddingScoreData();
            return _this;
        }
    }

    /// <summary>
    /// 更新进度
    /// 30% ,0.3
    /// </summary>
    /// <param name="pId"></param>
    public void UpdateProgress(GameSceneID pId, float pProgress)
    {
        if (mProcressData == null)
            mProcressData = new Dictionary<GameSceneID, float>();

        // Input is clamped, e.g. 1.3 stores 1 and -0.2 stores 0.
        pProgress = Mathf.Clamp(pProgress, 0f, 1f);

        if (!mProcressData.ContainsKey(pId))
        {
            mProcressData.Add(pId, pProgress);
            return;
        }

        // CanCoverProgress returns true for every scene, so later calls overwrite the stored value
        // even when lower, and the keep-the-higher branch is not reached.
        if (CanCoverProgress(pId))
        {
            mProcressData[pId] = pProgress;
        }
        else
        {
            if (mProcressData[pId] < pProgress)
                mProcressData[pId] = pProgress;
        }
    }

    public float GetProgress(GameSceneID pId)
    {
        // The ceremony reports 1 whatever was stored for it.
        if (pId == GameSceneID.WeddingCeremony)
            return 1;

        if (mProcressData.ContainsKey(pId))
            return mProcressData[pId];

        return 0f;
    }

    private bool CanCoverProgress(GameSceneID pId)
    {
        return true;
    }

    public float SceneTopScore(GameSceneID pId)
    {
        if (mScoreDateList.ContainsKey(pId))
            return mScoreDateList[pId];

        // Scenes missing from the table weigh 1.
        return 1f;
    }
}
