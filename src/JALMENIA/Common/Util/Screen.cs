/*
 * Takes a screenshot by subscribing the callback to a new ScreenshotMaker before starting its
 * capture.
 */
namespace JALMENIA.Common.Util {

	using System;
	using UnityEngine;

	public static class Screen {

		public static void TakeScreenshot(Action<Texture2D> callback) {
			var s = JALMENIA.Common.Models.ScreenshotMaker.Create();
			s.OnScreenshotReady += callback;
			s.GetScreenshot();
		}	
	}
}
