/*
 * Drives the library by calling PlayerLoop.Tick by hand and asserting what has or has not happened
 * between ticks. Each test starts an invoke, coroutine, tween or download, advances engine time in
 * fixed steps and inspects the result; destroyed objects are found with == null. The web test
 * serves a PNG from a local HttpListener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using JALMENIA.Common.Models;
using JALMENIA.Common.Pattern;
using JALMENIA.Common.Util;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Tests {

	private class Single : NonMonoSingleton<Single> {}

	[Fact]
	public void InvokerCallsBackOnceAfterItsDelayThenDestroysItself() {
		int calls = 0;
		Invoker invoker = Invoker.Create("test");
		invoker.StartInvoke(() => calls++, 1f);
		Invoker silent = Invoker.Create("null");
		// A null callback with no delay should end its Invoker by the first tick without throwing.
		silent.StartInvoke(null, 0f);
		PlayerLoop.Tick(0.5f);
		Assert.Equal(0, calls);
		Assert.True(silent.gameObject == null);
		// Engine time goes from 0.5 to 1.1, past the 1 s delay; the further 1 s tick shows the
		// callback ran only once.
		PlayerLoop.Tick(0.6f);
		PlayerLoop.Tick(1f);
		Assert.Equal(1, calls);
		Assert.True(invoker.gameObject == null);
	}

	[Fact]
	public void TakeScreenshotGivesTheScreenAtTheEndOfTheFrame() {
		UnityEngine.Screen.SetResolution(4, 3, false);
		Texture2D shot = null;
		JALMENIA.Common.Util.Screen.TakeScreenshot(t => shot = t);
		// Nothing is captured until the end-of-frame step of a tick.
		Assert.Null(shot);
		PlayerLoop.Tick(0.1f);
		Assert.Equal((4, 3), (shot.width, shot.height));
	}

	[Fact]
	public void SingletonAndIdFactory() {
		Assert.Same(Single.Instance, Single.Instance);
		// Only this test draws ids, so the static counter is expected to start at 1.
		Assert.Equal(new[] { 1, 2, 3 }, new[] { IdFactory.NextId, IdFactory.NextId, IdFactory.NextId });
		Assert.Matches("^[A-Z0-9]{8}$", IdFactory.RandomString);
	}

	[Fact]
	public void LoadWebTextureDecodesThePictureOrGivesNull() {
		// Port 0 lets the OS choose a free port, which is read and then released for the
		// HttpListener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() => {
			while (true) {
				HttpListenerContext context = server.GetContext();
				if (context.Request.Url.AbsolutePath == "/pic.png") {
					// 2x2: red and green on top, blue and white below.
					context.Response.OutputStream.Write(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAYAAABytg0kAAAAEklEQVR42mP4z8DwHwyBNBgAAEnICfcD2WTxAAAAAElFTkSuQmCC"));
				} else {
					// A 404 faults the download, so the loader is expected to pass null.
					context.Response.StatusCode = 404;
				}
				context.Response.Close();
			}
		});

		// missing starts non-null so the loop can see its null callback arrive; the prefab test
		// uses the same trick.
		Texture2D picture = null, missing = new Texture2D(1, 1);
		Loader.LoadWebTexture(url + "pic.png", t => picture = t);
		Loader.LoadWebTexture(url + "none.png", t => missing = t);
		// Up to 500 rounds of 10 ms, about 5 s, until both callbacks have run.
		for (int i = 0; i < 500 && (picture == null || missing != null); i++) {
			Thread.Sleep(10);
			PlayerLoop.Tick(0.01f);
		}
		server.Stop();

		Assert.Equal((2, 2), (picture.width, picture.height));
		// Row order is flipped on decoding, so pixel (0, 0) is the image's bottom-left, the blue
		// one.
		Assert.Equal(new Color(0, 0, 1, 1), picture.GetPixels(0, 0, 1, 1)[0]);
		Assert.Null(missing);
	}

	[Fact]
	public void LoadPrefabGivesTheAssetAtThePathOrNull() {
		GameObject prefab = new GameObject("Cube");
		Resources.Add("Prefabs/Cube", prefab);
		GameObject found = null, missing = prefab;
		Loader.LoadPrefab("Prefabs/Cube", go => found = go);
		Loader.LoadPrefab("Prefabs/None", go => missing = go);
		PlayerLoop.Tick(0.1f);
		Assert.Same(prefab, found);
		Assert.Null(missing);
	}

	[Fact]
	public void MoveToAndScaleToReachTheTargetAndKeepTheObject() {
		GameObject go = new GameObject("Moved");
		int moved = 0;
		go.MoveTo(new Vector3(2, 4, 6), 1f, OnCompleteAction: () => moved++);
		go.ScaleTo(new Vector3(3, 3, 3), 1f);
		PlayerLoop.Tick(0.5f);
		// Half of the 1 s: position (0,0,0) to (2,4,6) is at (1,2,3), and scale (1,1,1) to (3,3,3)
		// is at (2,2,2).
		Assert.Equal((new Vector3(1, 2, 3), new Vector3(2, 2, 2)), (go.transform.position, go.transform.localScale));
		PlayerLoop.Tick(0.5f);
		PlayerLoop.Tick(0.5f);
		Assert.Equal((new Vector3(2, 4, 6), new Vector3(3, 3, 3)), (go.transform.position, go.transform.localScale));
		Assert.Equal(1, moved);
		Assert.True(go != null);
	}

	[Fact]
	public void ToSpriteCoversTheWholeTexture() {
		Texture2D texture = new Texture2D(4, 2);
		Sprite sprite = texture.ToSprite();
		Assert.Same(texture, sprite.texture);
		Assert.Equal((new Rect(0, 0, 4, 2), new Vector2(.5f, .5f)), (sprite.rect, sprite.pivot));
	}

	[Fact]
	public void CutQuadAndCutCircleKeepTheCentredSquare() {
		foreach ((int width, int height) in new[] { (34, 24), (24, 31) }) {
			Texture2D source = new Texture2D(width, height);
			for (int i = 0; i < width * height; i++) {
				source.SetPixel(i % width, i / width, new Color(i, 0, 0, 1));
			}
			// For 34x24 the square starts at (5, 0); for 24x31 it starts at (0, 3).
			int x0 = (width - 24) / 2, y0 = (height - 24) / 2;
			Assert.Equal(source.GetPixels(x0, y0, 24, 24), source.CutQuad().GetPixels(0, 0, 24, 24));

			Texture2D circle = source.CutCircle();
			Assert.Equal((24, 24), (circle.width, circle.height));
			Assert.Equal(source.GetPixels(width / 2, height / 2, 1, 1), circle.GetPixels(12, 12, 1, 1));
			// The corners lie outside the circle and are cleared.
			Assert.Equal(new[] { Color.clear, Color.clear }, new[] { circle.GetPixels(0, 0, 1, 1)[0], circle.GetPixels(23, 23, 1, 1)[0] });
		}
		Texture2D square = new Texture2D(3, 3);
		Assert.Same(square, square.CutQuad());
	}
}
