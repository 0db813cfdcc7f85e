/*
 * Starts asynchronous loads. Each method creates a loader object, subscribes the caller's callback
 * to that loader's completion event, and only then starts loading.
 */
namespace JALMENIA.Common.Util {
	using System;
	using JALMENIA.Common.Models;
	using System.IO;
	using UnityEngine;

	public static class Loader {

		
		//------------------------------------------
		// Public Methods
		//------------------------------------------

		public static void LoadWebTexture(string url, Action<Texture2D> callback) {
			WWWTextureLoader loader = WWWTextureLoader.Create();
			loader.OnLoad += callback;
			loader.LoadTexture(url);

		}

		public static void LoadPrefab(string localPath, Action<GameObject> callback) {
			PrefabAsyncLoader loader = PrefabAsyncLoader.Create();
			loader.ObjectLoadedAction += callback;
			loader.LoadAsync(localPath);
		}


	}

}
