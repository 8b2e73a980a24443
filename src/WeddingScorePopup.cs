/*
 * Score popup that, when shown, starts every child progress bar with its scene's stored progress
 * and sums a weighted score of top score times progress. After a delay of the bar speed it reveals
 * stars one at a time from fixed score thresholds, then activates one of four level objects by the
 * score's share of the summed top scores. Clicking the confirm button sets a static flag and
 * closes the popup.
 */
using System.Collections;
using UnityEngine;

public class WeddingScorePopup : CCPopupView
{
    [SerializeField]
    private GameObject[] m_Star;

    [SerializeField]
    private GameObject[] m_StarHalf;

    [SerializeField]
    private GameObject m_Level1;
    [SerializeField]
    private GameObject m_Level2;
    [SerializeField]
    private GameObject m_Level3;
    [SerializeField]
    private GameObject m_Level4;

    public static string Prefab = "Wedding_Score";
    /// <summary>
    /// Static, so once set it holds across every instance of this popup.
    /// </summary>
    public static bool hadClickVBtn = false;

    protected override void OnShow()
    {
        base.OnShow();
        PlayProcress();
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Sure: hadClickVBtn = true; ClosePopup(); break;
            default: base.OnButtonClick(button); break;
        }
    }

    /// <summary>
    /// Summed over every progress bar in PlayProcress; mAllScore collects their top scores and
    /// becomes the divisor in PlayStar.
    /// </summary>
    private float mAccumulativeScore = 0;
    private float mAllScore = 0;
    private void PlayProcress()
    {
        WeddingSocreProcressCtrl[] tScocereProcressList = this.transform.GetComponentsInChildren<WeddingSocreProcressCtrl>();
        CCSound.Play("4.04");
        foreach (var item in tScocereProcressList)
        {
            var tProcress = WeddingScoreData.Instance.GetProgress(item.sceneId);
            var tScore = WeddingScoreData.Instance.SceneTopScore(item.sceneId);

            mAllScore += tScore;
            mAccumulativeScore += tScore * tProcress;
            item.PlayProcress(tProcress);
        }

        if (!CCBehavior.FirstFlowFinished) {
            CCFlurry.Count("First_Time_Flow_WeddingCeremony_score_popup",
                new object[] { "Score", mAccumulativeScore });
        }

        StartCoroutine(PlayStar());
    }

    private IEnumerator PlayStar()
    {
        yield return new WaitForSeconds(WeddingSocreProcressCtrl.Speed);

        var tLev = mAccumulativeScore / mAllScore;
        var tStarNum = 0.5f;

        // Thresholds use the absolute weighted score, e.g. 2600 gives 3.5 stars; below 150 the
        // count stays 0.5.
        if (mAccumulativeScore >= 4500) tStarNum = 5;
        else if (mAccumulativeScore >= 4000) tStarNum = 4.5f;
        else if (mAccumulativeScore >= 3000) tStarNum = 4f;
        else if (mAccumulativeScore >= 2000) tStarNum = 3.5f;
        else if (mAccumulativeScore >= 1250) tStarNum = 3f;
        else if (mAccumulativeScore >= 500) tStarNum = 2.5f;
        else if (mAccumulativeScore >= 450) tStarNum = 2f;
        else if (mAccumulativeScore >= 300) tStarNum = 1.5f;
        else if (mAccumulativeScore >= 150) tStarNum = 1; 

        var tStarIndex = 0;
        // Each pass shows a full star while at least 1 remains, otherwise a half star; 3.5 shows
        // full stars 0 to 2 and a half star at index 3, so both arrays need as many entries as
        // stars shown.
        while (true)
        {
            if (tStarNum <= 0)
                break;

            CCSound.Play("4.05");

            GameObject tStar = null;
            if (tStarNum >= 1)
                tStar = m_Star[tStarIndex];
            else
                tStar = m_StarHalf[tStarIndex];

            tStarIndex++;
            tStarNum--;

            LeanTween.scale(tStar, Vector3.one, .3f).setEase(LeanTweenType.easeOutBack);

            yield return new WaitForSeconds(.5f);
        }

        yield return new WaitForEndOfFrame();

        // The level uses the ratio, not the star count: 2600 of 5001 is about 0.52, above 0.4,
        // giving level 3.
        if (tLev > 0.8f)
        {
            m_Level4.SetActive(true);
        }
        else if (tLev > 0.4f)
        {
            m_Level3.SetActive(true);
        }
        else if (tLev > 0.1f)
        {
            m_Level2.SetActive(true);
        }
        else
        {
            m_Level1.SetActive(true);
        }

        if (!CCBehavior.FirstFlowFinished && tLev > 0.8f)
        {
            CCFlurry.Count("First_Time_Flow_WeddingCeremony_reached_perfect_wedding_popup", new object[0]);
        }
    }
}
