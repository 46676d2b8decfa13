// Stand-in for the game engine's services the scripts call: time, screen, application, resources,
// input, camera and renderers, sound sources, textures, the 2D point query, web requests, the
// Android bridge and the debug log. There is no renderer, sound device or touch screen: each keeps
// the state the scripts set and read, and what it is asked to do outside the game goes to EventLog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>What the stand-ins report (shares, opened pages, purchases…); the host prints it.</summary>
	public static class EventLog
	{
		public static readonly List<string> Entries = new List<string>();
		public static void Report(string entry) => Entries.Add(entry);
		public static List<string> Drain()
		{
			var list = Entries.ToList();
			Entries.Clear();
			return list;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount => Engine.Frame;
		public static float timeScale = 1;

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frame;
		}

		internal static void AdvanceRealOnly(float seconds) => realtimeSinceStartup += seconds;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public enum SleepTimeout { NeverSleep = -1 }

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static SleepTimeout sleepTimeout;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Host setting: offline by default, as this machine is.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		/// <summary>Host setting: the save folder.</summary>
		public static string persistentDataPath = System.IO.Path.GetTempPath();
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) => Engine.RequestScene(name);
		public static void OpenURL(string url) => EventLog.Report("open url " + url);
		public static void Quit()
		{
			EventLog.Report("quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The host registers a prefab that a scene's scripts load by this path.</summary>
		public static void Register(string path, GameObject prefab) => prefabs[path] = prefab;

		public static Object Load(string path) => Load<GameObject>(path);

		/// <summary>A prefab the host registered, else (no art is here) a blank one named after the path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
				return (T)(Object)(prefabs.TryGetValue(path, out var prefab) && prefab ? prefab : Engine.AsAsset(() => Engine.Placeholder(path)));
			var o = (T)Activator.CreateInstance(typeof(T));
			o.name = path;
			return o;
		}
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static bool mouse, escape, nextMouse, nextEscape;
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
		public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;

		/// <summary>The host presses the button or the key for the next frame.</summary>
		public static void PressMouse() => nextMouse = true;
		public static void PressEscape() => nextEscape = true;

		internal static void StartFrame()
		{
			mouse = nextMouse; escape = nextEscape;
			nextMouse = nextEscape = false;
		}
		internal static void EndFrame() => mouse = escape = false;
		internal static void Reset() => mouse = escape = nextMouse = nextEscape = false;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);

		/// <summary>The active camera tagged MainCamera; a placeholder one when the scene has none.</summary>
		public static Camera main
		{
			get
			{
				var cam = Engine.SceneObjects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
				if (cam != null) return cam;
				var go = Engine.Placeholder("Main Camera");
				go.tag = "MainCamera";
				return go.GetComponent<Camera>();
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		internal Renderer owner;
	}

	public class Renderer : Component
	{
		Material mat;

		/// <summary>As in the engine, each renderer gets its own copy of the material on first use.</summary>
		public Material material
		{
			get
			{
				if (mat == null || mat.owner != this) mat = new Material { color = mat?.color ?? Color.white, owner = this };
				return mat;
			}
			set => mat = value;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		bool paused;
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: wrong number of pixels");
			pixels = (Color[])colors.Clone();
		}


		/// <summary>Nothing is drawn here, so the screen it reads is blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && y + destY < height; y++)
				for (int x = 0; x < (int)source.width && x + destX < width; x++)
					pixels[(y + destY) * width + x + destX] = Color.black;
		}

		public void Apply() { }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual bool ContainsLocal(Vector2 p) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override bool ContainsLocal(Vector2 p) =>
			Math.Abs(p.x - offset.x) <= size.x / 2 && Math.Abs(p.y - offset.y) <= size.y / 2;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool ContainsLocal(Vector2 p) =>
			(p.x - offset.x) * (p.x - offset.x) + (p.y - offset.y) * (p.y - offset.y) <= radius * radius;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>A point query: the active collider that contains the point, in its object's local space.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (var go in Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList())
				foreach (var col in go.components.OfType<Collider2D>())
					if (col.enabled && col.ContainsLocal(go.transform.InverseTransformPoint(origin)))
						return new RaycastHit2D { collider = col };
			return new RaycastHit2D();
		}
	}

	/// <summary>
	/// A real HTTP GET, in the background; the scripts poll isDone. It goes through the HTTP proxy
	/// the environment names (http_proxy), so a run can point it at a server on this machine.
	/// </summary>
	public class WWW
	{
		readonly HttpClient client = new HttpClient(new HttpClientHandler { Proxy = HttpClient.DefaultProxy }) { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;

		public WWW(string url)
		{
			task = client.GetStringAsync(url);
		}

		/// <summary>While the request is in flight, each poll waits up to one frame's time for it.</summary>
		public bool isDone => task.IsCompleted || ((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Engine.FrameTime));
		public string error => task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timeout" : null;
		public string text => task.IsCompletedSuccessfully ? task.Result : "";
	}

	/// <summary>Answers as an Android device with no other apps installed would; a started activity is reported.</summary>
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal readonly List<object> state = new List<object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string method, params object[] args)
		{
			if (method == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
				EventLog.Report("start activity " + intent.className + " " + string.Join(" ", intent.state));
		}

		public R Call<R>(string method, params object[] args)
		{
			object result = null;
			switch (method)
			{
				case "getPackageManager": result = new AndroidJavaObject("android.content.pm.PackageManager"); break;
				case "getInstalledPackages": result = new AndroidJavaObject("java.util.List"); break;
				case "size": result = 0; break;
				default:
					state.AddRange(args);
					if (typeof(R) == typeof(AndroidJavaObject)) result = this;
					break;
			}
			return (R)result;
		}

		public R GetStatic<R>(string field)
		{
			if (typeof(R) == typeof(string)) return (R)(object)field;
			return (R)(object)new AndroidJavaObject(field);
		}

		public F Get<F>(string field) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
