/*
 * Wraps a list of salon toggle buttons: onByIndex sets one by list position, and setlock shows or
 * hides img as the group's lock cover.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class HairSalonToggleGroup : MonoBehaviour {
	public List<HairSalonToggleBtn> toggleList = new List<HairSalonToggleBtn>();
	public Image img;
	public void onByIndex(int index,bool isOn){
		toggleList [index].SetOn (isOn);
	}

	public void setlock(bool locked){
		img.gameObject.SetActive(locked);
	}
}
