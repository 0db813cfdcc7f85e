/*
 * Downloads one image URL on its own scene-surviving GameObject. After Create, the LoadTexture
 * coroutine waits for the WWW request, passes the result to OnLoad once and then destroys the
 * object.
 */
namespace JALMENIA.Common.Models
{
	using System;
	using System.Collections;
	using UnityEngine;

	public class WWWTextureLoader : MonoBehaviour {

		public Action<Texture2D> OnLoad = delegate {};

		public static WWWTextureLoader Create() {
			return new GameObject("WWWTextureLoader").AddComponent<WWWTextureLoader>();
		}

		private void Awake()  {
			MonoBehaviour.DontDestroyOnLoad(gameObject);
		}

		public void LoadTexture(string url) {
			StartCoroutine(Load(url));
		}

		private IEnumerator Load(string url) {
			WWW www = new WWW(url);
			yield return www;

			// A failed download gives null.
			OnLoad(www.error == null ? www.texture : null);
			Destroy(gameObject);
		}
	}
}
