using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drops of the water overlay on the hair; drop i hides when wet spot i is dried.
/// </summary>
public class HairSalonDyeWaterHideControl : MonoBehaviour
{
    public List<GameObject> waterList = new List<GameObject>();

    public void hideByIndex(int index)
    {
        if (index >= 0 && index < waterList.Count)
        {
            waterList[index].SetActive(false);
        }
    }
}
