/*
 * Sets the fill fraction of a progress bar image.
 */
using UnityEngine;
using UnityEngine.UI;

public class HairSalonChangeColorLoadingControl : MonoBehaviour
{
    public RectTransform rect;
	public Image fill;

	public void setPer(float value){
		fill.fillAmount = value;
	}
}
