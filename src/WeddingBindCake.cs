/*
 * Clones a given cake object four times onto scene anchors, two plain and two on dishes, and later
 * removes the clones. BindCake fills the four fields, and DelateEatCake destroys whatever they
 * hold at that moment.
 */
using UnityEngine;

public class WeddingBindCake : MonoBehaviour
{
    [SerializeField]
    private Transform m_LeftCakeTrans;
    [SerializeField]
    private Transform m_RightCakeTrans;

    [SerializeField]
    private Transform m_LeftDishCakeTrans;
    [SerializeField]
    private Transform m_RightDishCakeTrans;

    private GameObject mCake1;
    private GameObject mCake2;
    private GameObject mCake3;
    private GameObject mCake4;

    public void BindCake(GameObject pCake)
    {
        // The clones are kept in fields so that DelateEatCake can destroy them later.
        mCake1 = CreateCake(pCake, m_LeftCakeTrans);
        mCake2 = CreateCake(pCake, m_RightCakeTrans);
        mCake3 = CreateDishCake(pCake, m_LeftDishCakeTrans);
        mCake4 = CreateDishCake(pCake, m_RightDishCakeTrans);
    }

    private GameObject CreateCake(GameObject pCake, Transform pParent)
    {
        GameObject tmpCake = Instantiate(pCake);
        GameObject tmpGo;

        tmpCake.transform.localPosition = Vector3.zero;
        tmpGo = new GameObject();
        // An empty pivot is placed at a fixed point in the cake's local space, then moved under
        // the anchor while keeping its world position. The cake is hung beneath it, and the pivot
        // is snapped to the anchor origin, so that point of the cake sits on the anchor.
        tmpGo.transform.SetParent(tmpCake.transform);
        tmpGo.transform.localPosition = new Vector3(-0.045f, -0.082f, 0.432f);
        tmpGo.transform.SetParent(pParent);
        tmpCake.transform.SetParent(tmpGo.transform);
        tmpGo.transform.localPosition = Vector3.zero;

        // Scaling the pivot shrinks the cake around that point to 4%.
        tmpGo.transform.localScale = Vector3.one * 0.04f;

        return tmpCake;
    }

    private GameObject CreateDishCake(GameObject pCake, Transform pParent)
    {
        GameObject tmpCake = Instantiate(pCake);
        GameObject tmpGo;

        tmpCake.transform.localPosition = Vector3.zero;
        tmpGo = new GameObject();
        tmpGo.transform.SetParent(tmpCake.transform);
        tmpGo.transform.localPosition = new Vector3(-0.045f, -0.082f, 0.432f);
        tmpGo.transform.SetParent(pParent);
        tmpCake.transform.SetParent(tmpGo.transform);
        // This uses the same pivot setup, but shifted 0.008 left and with half height relative to
        // width.
        tmpGo.transform.localPosition = Vector3.left * 0.008f;
        tmpGo.transform.localScale = new Vector3(0.2f, 0.1f, 0.2f);

        return tmpCake;
    }


    public void DelateEatCake()
    {
        Destroy(mCake1);
        Destroy(mCake2);
        Destroy(mCake3);
        Destroy(mCake4);
        mCake1 = null;
        mCake2 = null;
        mCake3 = null;
        mCake4 = null;

    }
}
