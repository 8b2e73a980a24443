/*
 * Fades a RawImage from its current icon to each new texture. While the component is enabled, its
 * DisplayImage coroutine is registered as the controller's display callback, and that registration
 * is cleared on disable. Each swap waits a random 1–3 seconds, fades to transparent, sets the
 * texture, fades back and waits again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace RenreRia.EmbeddedAdvertising
{
	[AddComponentMenu("RenreRia/Embedded Advertising/AppShelf Fade Display")]
	public class TallenorAppShelfFadeDisplay : TabTale.GameView
	{	
		/**
		 * Unity Attributes
		 */
		public RawImage				mIconRawTexture = null;
		#region unity_functions
		
		void Start()
		{
			// Without an assigned image, the RawImage on this same object is used.
			if(mIconRawTexture == null)
			{
				mIconRawTexture = transform.GetComponent<RawImage>();
			}
			
			TallenorAppShelfIconController.InitAd("http://moreapps.example/unity_more_apps/weddingplane_moreapps.json");
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}

		void OnEnable()
		{
			TallenorAppShelfIconController.DisplayAdCoroutneFunc = new TallenorAppShelfIconController.ImageDisplayCoroutneFunc(DisplayImage);
		}
		
		void OnDisable()
		{
			TallenorAppShelfIconController.DisplayAdCoroutneFunc = null;
		}

		IEnumerator DisplayImage(Texture2D pNewTexture)
		{
			if(mIconRawTexture == null)
				yield break;
			
			if(mIconRawTexture.texture != null)
			{
				// Receiving the texture already shown returns at once, with no fade or delay.
				if(mIconRawTexture.texture == pNewTexture)
					yield break;
			}

			float pDurationTime = Random.Range(1f, 3f);
			yield return new WaitForSeconds(pDurationTime);
			yield return StartCoroutine(ChangColor(true));

			mIconRawTexture.texture = pNewTexture;
			yield return StartCoroutine(ChangColor(false));

			pDurationTime = Random.Range(1f, 3f);
			yield return new WaitForSeconds(pDurationTime);
		}

		IEnumerator ChangColor(bool pIsClear)
		{
			Color pColor;
			if(pIsClear)
				pColor = new Color(1f, 1f, 1f, 0f);
			else
				pColor = Color.white;
			
			// The wait below matches this 0.25 s tween, so the caller resumes once the fade ends.
			LeanTween.color(gameObject, pColor, 0.25f);
			yield return new WaitForSeconds(0.25f);
		}
		#endregion
	}
}
