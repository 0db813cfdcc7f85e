/*
 * Loads one Resources asset by path on its own scene-surviving GameObject. After Create,
 * ObjectLoadedAction is called once by the LoadAsync coroutine when the request is done, with the
 * asset cast to GameObject, which is null for an asset of another type. The coroutine then
 * destroys the object.
 */
namespace JALMENIA.Common.Models
{
	using System;
	using System.Collections;
	using UnityEngine;

	public class PrefabAsyncLoader : MonoBehaviour {

		public Action<GameObject> ObjectLoadedAction = delegate {};

		public static PrefabAsyncLoader Create() {
			return new GameObject("PrefabAsyncLoader").AddComponent<PrefabAsyncLoader>();
		}

		private void Awake()  {
			MonoBehaviour.DontDestroyOnLoad(gameObject);
		}

		public void LoadAsync(string localPath) {
			StartCoroutine(Load(localPath));
		}

		private IEnumerator Load(string localPath) {
			ResourceRequest request = Resources.LoadAsync(localPath);
			yield return request;

			// Null where nothing is at that path.
			ObjectLoadedAction(request.asset as GameObject);
			Destroy(gameObject);
		}
	}
}
