// The host's part: calls each utility, ticks the player loop and prints the results.
using System;
using System.Threading;
using JALMENIA.Common.Models;
using JALMENIA.Common.Pattern;
using JALMENIA.Common.Util;
using UnityEngine;

public class Settings : NonMonoSingleton<Settings> {}

public static class Program {

	public static void Main(string[] args) {
		bool running = true;
		UnityEngine.Screen.SetResolution(640, 480, false);

		JALMENIA.Common.Util.Screen.TakeScreenshot(shot => Console.WriteLine($"Screenshot: {shot.width}x{shot.height}"));
		Console.WriteLine($"One singleton: {Settings.Instance == Settings.Instance}");
		Console.WriteLine($"Ids: {IdFactory.NextId}, {IdFactory.NextId}; random: {IdFactory.RandomString}");

		// Registers the object under "Cube" so the lookup in LoadPrefab finds it; an unknown path
		// would hand the callback null.
		Resources.Add("Cube", new GameObject("Cube"));
		Loader.LoadPrefab("Cube", cube => {
			Console.WriteLine($"Prefab: {cube.name}");
			// Both tweens start on the same cube and run side by side, each over 0.5 s of ticked
			// time, about 25 ticks.
			cube.MoveTo(new Vector3(1, 2, 3), 0.5f, OnCompleteAction: () => Console.WriteLine($"Moved to {cube.transform.position}"));
			cube.ScaleTo(new Vector3(2, 2, 2), 0.5f, OnCompleteAction: () => Console.WriteLine($"Scaled to {cube.transform.localScale}"));
		});

		if (args.Length > 0) {
			Loader.LoadWebTexture(args[0], t => Console.WriteLine(t == null ? "Download failed" :
				$"Picture: {t.width}x{t.height}, CutCircle: {t.CutCircle().width}, CutQuad: {t.CutQuad().width}, {t.ToSprite().rect}"));
		}

		// Ends the loop after 3 s of player-loop time rather than wall time, about 150 ticks of
		// 0.02 s.
		Invoker.Create("end").StartInvoke(() => running = false, 3f);
		while (running) {
			Thread.Sleep(20);
			// Each tick advances engine time and runs updates and due coroutines; the real sleep
			// gives downloads time to finish.
			PlayerLoop.Tick(0.02f);
		}
		Console.WriteLine("Invoker ended the run");
	}
}
