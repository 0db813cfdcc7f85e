// A stand-in for the Unity engine: only the members that the library, its example and its tests call,
// and a player loop that the host ticks. No renderer, no asset pipeline.
using Wait = (UnityEngine.MonoBehaviour owner, System.Func<bool> ready, System.Action resume);

namespace UnityEngine {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Reflection;
	using System.Threading.Tasks;
	using StbImageSharp;

	public class Object {
		public string name;
		private bool _destroyed;

		/// <summary>
		/// Marks the object, and a GameObject's components, dead at once, so it compares equal to
		/// null straight away; Unity instead destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			obj._destroyed = true;
			if (obj is GameObject go) {
				go._components.ForEach(c => c._destroyed = true);
			}
		}

		/// <summary>
		/// Does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {}

		private static bool Dead(Object obj) => obj is null || obj._destroyed;

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
	}

	public class GameObject : Object {
		internal readonly List<Component> _components = new();

		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this, name = name };
			_components.Add(component);
			if (component is MonoBehaviour behaviour) {
				PlayerLoop._behaviours.Add(behaviour);
				behaviour.Call("Awake");
			}
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class MonoBehaviour : Component {

		/// <summary>
		/// Returns nothing, and any yield but WaitForEndOfFrame or an unfinished WWW resumes next
		/// tick; Unity returns a Coroutine, waits out an AsyncOperation and nests a yielded
		/// IEnumerator.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			if (!routine.MoveNext()) {
				return;
			}
			object current = routine.Current;
			Action resume = () => StartCoroutine(routine);
			if (current is WaitForEndOfFrame) {
				PlayerLoop._endOfFrame.Add((this, () => true, resume));
			} else {
				PlayerLoop._waiting.Add((this, () => !(current is WWW www) || www.isDone, resume));
			}
		}

		public void Invoke(string methodName, float time) {
			float at = Time.time + time;
			PlayerLoop._waiting.Add((this, () => Time.time >= at, () => Call(methodName)));
		}

		internal void Call(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public static class PlayerLoop {
		internal static readonly List<MonoBehaviour> _behaviours = new();
		internal static readonly List<Wait> _waiting = new();
		internal static readonly List<Wait> _endOfFrame = new();

		public static void Tick(float deltaTime) {
			Wait[] waiting = _waiting.ToArray();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			_behaviours.RemoveAll(b => b == null);
			foreach (MonoBehaviour behaviour in _behaviours.ToArray()) {
				if (behaviour != null) {
					behaviour.Call("Update");
				}
			}
			Resume(_waiting, waiting);
			Resume(_endOfFrame, _endOfFrame.ToArray());
		}

		private static void Resume(List<Wait> list, Wait[] due) {
			foreach (Wait wait in due) {
				if (wait.owner == null || wait.ready()) {
					list.Remove(wait);
					if (wait.owner != null) {
						wait.resume();
					}
				}
			}
		}
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class Screen {
		public static int width, height;

		/// <summary>
		/// Sets the size at once and ignores fullscreen; Unity switches resolution only when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class WaitForEndOfFrame {}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public record struct Rect(float x, float y, float width, float height);

	public record struct Color(float r, float g, float b, float a) {
		public static Color clear => default;
	}

	public static class Mathf {
		public static int Min(int a, int b) => Math.Min(a, b);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object {
		private readonly Color[] _pixels;

		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		/// <summary>
		/// Ignores format and mipChain; pixels are kept as Color either way.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) {}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++) {
				Array.Copy(_pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixel(int x, int y, Color color) => _pixels[y * width + x] = color;

		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() {}

		// No renderer: the screen is black.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < source.height; y++) {
				for (int x = 0; x < source.width; x++) {
					SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
				}
			}
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public static class PlayerPrefs {
		private static readonly Dictionary<string, int> _ints = new();

		public static bool HasKey(string key) => _ints.ContainsKey(key);
		public static int GetInt(string key) => _ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => _ints[key] = value;
	}

	public class WWW {
		private static readonly HttpClient _http = new HttpClient();
		private readonly Task<byte[]> _download;

		public WWW(string url) {
			_download = _http.GetByteArrayAsync(url);
		}

		public bool isDone => _download.IsCompleted;

		public string error => _download.IsFaulted ? _download.Exception.GetBaseException().Message : null;

		public Texture2D texture {
			get {
				ImageResult image = ImageResult.FromMemory(_download.Result, ColorComponents.RedGreenBlueAlpha);
				Texture2D texture = new Texture2D(image.Width, image.Height);
				byte[] d = image.Data;
				for (int i = 0; i < image.Width * image.Height; i++) {
					texture.SetPixel(i % image.Width, image.Height - 1 - i / image.Width, new Color(d[i * 4] / 255f, d[i * 4 + 1] / 255f, d[i * 4 + 2] / 255f, d[i * 4 + 3] / 255f));
				}
				return texture;
			}
		}
	}

	public static class Resources {
		private static readonly Dictionary<string, Object> _assets = new();

		/// <summary>Stand-in only: the host puts assets in by path.</summary>
		public static void Add(string path, Object asset) => _assets[path] = asset;

		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = _assets.GetValueOrDefault(path) };
	}

	public class ResourceRequest {
		public Object asset;
	}
}
