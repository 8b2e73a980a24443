/*
 * Makes an image drip repeatedly: it waits hidden for hzTime seconds, then shows itself and slides
 * to (0, -300) over 0.3 s. It then hides and restarts the wait. Disabling the object destroys it,
 * so a drop lives only as long as its parent stays active.
 */
using UnityEngine;
using UnityEngine.UI;

public class HairSalonDropWaterControl : MonoBehaviour
{
	public Image img;
	public RectTransform imgRect;

	/// <summary>
	/// With the default of 0 the first fall starts on the first frame; the owner is expected to set
	/// a real interval.
	/// </summary>
	public float hzTime = 0;
	private float hasTime;
	private bool running;
	
	void Awake(){
		Color c = Color.white;
		c.a = 0f;
		img.color = c;
	}

	void Update () {
		if (!running) {
			hasTime += Time.deltaTime;
			// The timer advances only between falls, and runEnd resets it once a fall finishes.
			if(hasTime >= hzTime){
				beginRun();
				return;
			}
		}
	}
	
	void OnDisable(){
		LeanTween.cancel (gameObject);
		DestroyObject(gameObject);
	}

	public void beginRun(){
		imgRect.anchoredPosition = Vector2.zero;
		img.color = Color.white;
		LeanTween.move (imgRect, new Vector3 (0, -300, 0), 0.3f).setOnComplete(runEnd);
		running = true;
	}

	private void runEnd(){
		Color c = Color.white;
		c.a = 0f;
		img.color = c;
		running = false;
		hasTime = 0;
	}


}
