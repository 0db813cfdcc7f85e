/*
 * Captures the screen into a texture, using one object per capture. Create builds a GameObject
 * that survives scene loads. GetScreenshot starts a coroutine that reads the whole screen into an
 * RGB24 texture and hands it to OnScreenshotReady subscribers. The coroutine then destroys the
 * GameObject.
 */
namespace JALMENIA.Common.Models
{

	using System;
	using System.Collections;
	using UnityEngine;



	public class ScreenshotMaker : MonoBehaviour {

		//--------------------------------------
		//  Events
		//--------------------------------------

		public Action<Texture2D> OnScreenshotReady = delegate {};

		//--------------------------------------
		//  Create
		//--------------------------------------

		public static ScreenshotMaker Create() {
			return new GameObject("ScreenshotMaker").AddComponent<ScreenshotMaker>();
		}


		private void Awake()  {
			MonoBehaviour.DontDestroyOnLoad(gameObject);
		}



		//--------------------------------------
		// Public Methods
		//--------------------------------------

		public void GetScreenshot() {

			StartCoroutine(SaveScreenshot());
		}

		private IEnumerator SaveScreenshot() {
			// Waiting for the end of the frame lets rendering finish first, because ReadPixels
			// copies from the currently active render target.
			yield return new WaitForEndOfFrame();

			int width = Screen.width;
			int height = Screen.height;

			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();

			if(OnScreenshotReady != null) {
				OnScreenshotReady(tex);
			}

			Destroy(gameObject);

		}



	}

}
