// Stand-in for the game engine's runtime: the frame loop, the scripts' lifecycle (Awake, Start,
// Update, OnDestroy, OnApplicationPause), coroutines, Invoke, deferred Destroy, Instantiate, scene
// loading through the host's builders, and the blank placeholders for scene content and art that
// are not here. The host (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static int creatingAssets;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static int placeholderDepth;
		static string pendingScene;

		/// <summary>Builds the named scene and returns true, or returns false for an unknown name.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Exceptions thrown by the scripts, as the engine would log them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static int Frame { get; private set; }
		public static int SceneLoads { get; private set; }
		/// <summary>Added to the game's clocks per frame on top of FrameTime (the host's --clock-skew).</summary>
		public static float GameClockSkew;
		/// <summary>The device's own clock, which the host advances with the frames and in the background.</summary>
		public static double DeviceClock { get; private set; }

		public static IEnumerable<GameObject> SceneObjects => all.Where(g => !g.destroyed);

		/// <summary>The object's components as they are (no placeholder is added).</summary>
		public static IReadOnlyList<Component> Components(GameObject go) => go.components;

		/// <summary>Forgets every object, script, tween and setting: a new program start.</summary>
		public static void Reset()
		{
			foreach (var go in all.ToList())
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			all.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			Errors.Clear();
			pendingScene = null;
			QuitRequested = false;
			Frame = 0;
			SceneLoads = 0;
			GameClockSkew = 0;
			DeviceClock = 0;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
			ResetHooks?.Invoke();
		}

		/// <summary>Stand-ins with static state (tweens, services) clear it here.</summary>
		public static event Action ResetHooks;

		/// <summary>Loads a scene at once, as at the start of the program.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = name;
			LoadPendingScene();
		}

		internal static void RequestScene(string name) => pendingScene = name;

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			SceneLoads++;
			foreach (var go in all.Where(g => g.transform.parent == null && !g.kept && !g.destroyed).ToList())
				DestroyNow(go);
			all.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = name;
			building = true;
			bool known;
			try { known = SceneBuilder != null && SceneBuilder(name); }
			finally { building = false; }
			// By now the old scene's objects are already destroyed and the host has built nothing,
			// unlike Unity, which logs an error and keeps the current scene.
			if (!known) Debug.Log("Scene '" + name + "' couldn't be loaded: the host has no such scene.");
			var awake = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var b in awake)
				if (b && b.gameObject.activeInHierarchy) CallAwake(b);
			foreach (var obj in toDestroy.ToList()) DestroyNow(obj);
			toDestroy.Clear();
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			Frame++;
			Input.StartFrame();
			Time.Advance(FrameTime + GameClockSkew);
			DeviceClock += FrameTime;
			foreach (var b in behaviours.ToList())
				if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in behaviours.ToList())
				if (Runs(b) && b.started) Call(b, "Update");
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (inv.owner) Call(inv.owner, inv.method);
			}
			ResumeCoroutines(false);
			ResumeCoroutines(true);
			foreach (var obj in toDestroy.ToList()) DestroyNow(obj);
			toDestroy.Clear();
			all.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			Input.EndFrame();
			if (pendingScene != null) LoadPendingScene();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>The app leaves the foreground for some real seconds: game time stands still.</summary>
		public static void Background(float seconds)
		{
			foreach (var b in behaviours.ToList()) if (b) Call(b, "OnApplicationPause", true);
			Time.AdvanceRealOnly(seconds);
			DeviceClock += seconds;
			foreach (var b in behaviours.ToList()) if (b) Call(b, "OnApplicationPause", false);
		}

		static bool Runs(MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		internal static void ComponentAdded(Component c)
		{
			FillPlaceholders(c);
			// A prefab's scripts do not run; its clones' do.
			if (c is MonoBehaviour b && !c.gameObject.asset)
			{
				behaviours.Add(b);
				if (building) pendingAwake.Add(b);
				else if (b.gameObject.activeInHierarchy) CallAwake(b);
			}
		}

		internal static void Activated(GameObject go)
		{
			if (building || go.asset) return;
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>())
				if (!b.awoken && !pendingAwake.Contains(b)) CallAwake(b);
		}

		/// <summary>
		/// Awake runs once per script; this engine sends no OnEnable, OnDisable, LateUpdate or
		/// FixedUpdate at all, all of which Unity sends.
		/// </summary>
		static void CallAwake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		public static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = owner };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (co.routine.MoveNext())
				{
					var w = co.routine.Current;
					co.waiting = w is WaitForSeconds s ? (object)(Time.time + s.seconds) : w;
					co.startFrame = Frame;
					return;
				}
			}
			catch (Exception e) { Report(e); }
			co.done = true;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; }
				else if (endOfFrame != co.waiting is WaitForEndOfFrame) continue;
				else if (co.waiting is float at ? Time.time >= at
					: co.waiting is Coroutine inner ? inner.done
					: co.waiting is WaitForEndOfFrame || co.startFrame < Frame)
					Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));
		internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

		// Destroy

		internal static void ScheduleDestroy(Object obj)
		{
			if (obj is not null && !obj.destroyed && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				go.transform.parentT?.children.Remove(go.transform);
				go.destroyed = true;
				foreach (var c in go.components.ToList()) DestroyNow(c);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform destroys its whole game object, where Unity refuses with
				// an error and leaves it alone.
				if (c is Transform && !c.gameObject.destroyed) { DestroyNow(c.gameObject); return; }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			}
			else obj.destroyed = true;
		}

		// Placeholders

		public static bool IsPlaceholder(GameObject go) => go.placeholder;

		/// <summary>A blank active object that stands for scene content no one created.</summary>
		public static GameObject Placeholder(string name) => new GameObject(name) { placeholder = true };

		/// <summary>Runs the action with new objects made as assets (prefabs), outside the scene.</summary>
		public static T AsAsset<T>(Func<T> make)
		{
			creatingAssets++;
			try { return make(); }
			finally { creatingAssets--; }
		}

		static bool Serialized(FieldInfo f) =>
			f.DeclaringType.Assembly != typeof(Engine).Assembly && !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
			&& f.GetCustomAttribute<NonSerializedAttribute>() == null;

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>
		/// Serialized fields that are null or destroyed get blank placeholder objects, up to four
		/// levels deep, where Unity leaves an unassigned reference null.
		/// </summary>
		static void FillPlaceholders(Component c)
		{
			if (placeholderDepth > 3) return;
			placeholderDepth++;
			if (c.gameObject.asset) creatingAssets++;
			try
			{
				foreach (var f in Fields(c.GetType()).Where(Serialized))
				{
					if (f.FieldType.IsArray && f.GetValue(c) is Array arr)
					{
						for (int i = 0; i < arr.Length; i++)
							if (arr.GetValue(i) is not Object o || !o) arr.SetValue(Blank(c, f.FieldType.GetElementType(), f.Name + (i + 1)) ?? arr.GetValue(i), i);
					}
					else if (f.GetValue(c) is not Object o || !o)
					{
						var blank = Blank(c, f.FieldType, f.Name);
						if (blank != null) f.SetValue(c, blank);
					}
				}
			}
			finally
			{
				placeholderDepth--;
				if (c.gameObject.asset) creatingAssets--;
			}
		}

		static object Blank(Component owner, Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				var go = Placeholder(name);
				go.transform.SetParent(owner.transform, false);
				if (type == typeof(GameObject)) return go;
				return typeof(Transform).IsAssignableFrom(type) ? go.transform : (object)go.AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var o = (Object)Activator.CreateInstance(type);
				o.name = name;
				return o;
			}
			return null;
		}

		// Instantiate

		internal static Object Clone(Object original)
		{
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return original;
			var map = new Dictionary<Object, Object>();
			var cloneGo = CloneTree(srcGo, null, map);
			cloneGo.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			var added = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
			foreach (var c in added) ComponentAdded(c);
			return original is GameObject ? cloneGo : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active, placeholder = src.placeholder };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			var st = (RectTransform)src.transform;
			var dt = (RectTransform)go.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			dt.anchoredPosition = st.anchoredPosition;
			dt.offsetMin = st.offsetMin;
			dt.offsetMax = st.offsetMax;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Every field is copied, serialized or not, and lists and other non-engine reference
			// values are shared with the original, where Unity copies only serialized fields and
			// gives the clone its own copies.
			foreach (var f in Fields(src.GetType()))
			{
				if (f.Name.Contains("<gameObject>") || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Object)) continue;
				var v = f.GetValue(src);
				if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
				else if (v is Object[] arr)
				{
					var copy = (Object[])arr.Clone();
					for (int i = 0; i < copy.Length; i++)
						if (copy[i] is not null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
					v = copy;
				}
				else if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType());
				f.SetValue(dst, v);
			}
		}
	}
}
