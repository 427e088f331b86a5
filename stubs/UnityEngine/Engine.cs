// Stand-in for the Unity engine (UnityEngine.dll): the headless frame loop the host steps, the scene's
// object lists, script messages called by name (as Unity does), and the host's registries of scenes,
// resources and asset bundles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Time advances by exactly this much on every Step, so one second is always 30 frames; in
		/// Unity the frame time varies with how long each frame takes.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static string ResourcesFolder = "Resources";
		public static string PlayerPrefsPath = "playerprefs.json";
		public static string StreamingAssetsFolder = "StreamingAssets";
		public static string TemporaryCachePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-cache");
		public static bool QuitRequested;
		public static int ExceptionCount;
		public static System.IO.TextWriter Log = Console.Out;

		internal static double now;
		internal static int frame;
		internal static bool backPressed, backThisFrame;
		internal static string loadedScene = "";
		internal static readonly List<GameObject> objects = new List<GameObject>();      // scene objects, creation order
		internal static readonly List<Component> components = new List<Component>();    // their components
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
		internal static readonly Dictionary<string, Func<Object[]>> bundles = new Dictionary<string, Func<Object[]>>();
		internal static readonly List<WWW> requests = new List<WWW>();
		static string sceneToLoad;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterBundle(string name, Func<Object[]> objects) { bundles[name] = objects; }
		public static void RegisterResource(string path, Object asset)
		{
			resources.RemoveAll(r => r.Key == path);
			resources.Add(new KeyValuePair<string, Object>(path, asset));
			if (asset is GameObject go) MakePrefab(go);
		}

		/// Takes a tree out of the scene: no messages, no Update; Instantiate clones it into the scene.
		/// The root is made active, as prefab roots are (inner objects keep their own flag).
		public static void MakePrefab(GameObject go)
		{
			foreach (var g in go.Tree()) { g.prefab = true; foreach (var c in g.components) if (c is MonoBehaviour m) m.StopAllCoroutines(); }
			go.transform.Detach();
			go.activeSelf = true;
			Purge();
		}

		public static void PressBack() { backPressed = true; }

		public static void LoadSceneNow(string name) { sceneToLoad = name; LoadPendingScene(); }
		internal static void RequestScene(string name) { sceneToLoad = name; }

		public static GameObject[] Roots() => objects.Where(g => !g.destroyed && !g.prefab && g.transform.parent == null).ToArray();
		public static IEnumerable<Object> AllObjects()
		{
			foreach (var g in objects.ToArray())
			{
				if (g.destroyed || g.prefab) continue;
				yield return g;
				foreach (var c in g.components.ToArray()) yield return c;
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			EndOfFrame();   // what the host did between frames (a click) ends its frame first, as input does in Unity
			WaitRequests();
			now += FrameTime; frame++;
			backThisFrame = backPressed; backPressed = false;
			var list = components.ToArray();
			foreach (var c in list)
				if (c is MonoBehaviour m && !m.started && Runs(m)) { m.started = true; Send(m, "Start"); }
			foreach (var c in list)
				if (c is MonoBehaviour m && m.started && Runs(m)) Send(m, "Update");
			foreach (var co in coroutines.ToArray()) co.Tick();
			foreach (var c in list)
				if (c is MonoBehaviour m && m.started && Runs(m)) Send(m, "LateUpdate");
			EndOfFrame();
			backThisFrame = false;
		}

		static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.awoken && m.gameObject.live;

		static void EndOfFrame()
		{
			for (int i = 0; i < destroys.Count; i++)
			{
				var d = destroys[i];
				if (d.at > now + 1e-6) continue;
				destroys.RemoveAt(i--);
				Object.DestroyNow(d.obj);
			}
			LoadPendingScene();
			Purge();
		}

		static void LoadPendingScene()
		{
			if (sceneToLoad == null) return;
			string name = sceneToLoad; sceneToLoad = null;
			if (!scenes.TryGetValue(name, out var build)) { Log.WriteLine("Error: Scene '" + name + "' couldn't be loaded"); return; }
			foreach (var root in Roots()) if (!root.keep) Object.DestroyNow(root);
			destroys.RemoveAll(d => d.obj == null);
			loadedScene = name;
			Guard(build);
			Purge();
		}

		internal static void Purge()
		{
			objects.RemoveAll(g => g.destroyed || g.prefab);
			components.RemoveAll(c => c.destroyed || c.gameObject.prefab || c.gameObject.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void WaitRequests()
		{
			while (requests.Count > 0)
			{
				var all = requests.ToArray();
				requests.Clear();
				foreach (var w in all) w.Finish();
			}
		}

		public static void Reset()
		{
			WaitRequests();
			foreach (var root in Roots()) Object.DestroyNow(root);   // OnDisable/OnDestroy drop static listeners, as at quit
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			foreach (var r in resources) if (r.Value is GameObject g) foreach (var t in g.Tree()) t.destroyed = true;
			objects.Clear(); components.Clear(); coroutines.Clear(); destroys.Clear();
			scenes.Clear(); resources.Clear(); bundles.Clear();
			now = 0; frame = 0; backPressed = backThisFrame = false; sceneToLoad = null; loadedScene = "";
			QuitRequested = false; ExceptionCount = 0;
			PlayerPrefs.loaded = null;
			// Random goes back to the same seed on every Reset, so a run after Reset draws the
			// same numbers; Unity seeds its generator anew each time the player starts.
			Random.rng = new System.Random(12345);
		}

		// ---- script calls ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		/// The methods of that name on the type or its bases (public or not), most derived first.
		internal static MethodInfo[] Methods(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return methodCache[(t, name)] = list.ToArray();
		}

		/// Calls a parameterless message (Awake, Update...) if the script has it.
		internal static void Send(MonoBehaviour m, string name)
		{
			foreach (var mi in Methods(m.GetType(), name))
				if (mi.GetParameters().Length == 0) { Invoke(m, mi, null); return; }
		}

		/// Calls a message with an optional argument; false when the script has no such method.
		internal static bool SendWith(MonoBehaviour m, string name, object arg, bool hasArg)
		{
			var ms = Methods(m.GetType(), name);
			MethodInfo pick = null;
			foreach (var mi in ms)
			{
				var ps = mi.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = mi; break; }
				if (ps.Length == 0 && (pick == null || pick.GetParameters().Length == 1)) pick = mi;
				if (!hasArg && ps.Length == 1 && pick == null) pick = mi;
			}
			if (pick == null) return false;
			var p = pick.GetParameters();
			if (p.Length == 1 && !hasArg)   // no value given: the parameter's default
				arg = p[0].HasDefaultValue ? p[0].DefaultValue : p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null;
			Invoke(m, pick, p.Length == 1 ? new[] { arg } : null);
			return true;
		}

		internal static object Invoke(object target, MethodInfo mi, object[] args)
		{
			try { return mi.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			return null;
		}

		internal static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		/// Prints an exception as Unity's console does; the frame goes on.
		internal static void Report(Exception e)
		{
			ExceptionCount++;
			Log.WriteLine(e.GetType().Name + ": " + e.Message);
			if (e.StackTrace != null)
				foreach (var line in e.StackTrace.Split('\n'))
					if (!line.Contains(" System.Reflection.")) Log.WriteLine(line.TrimEnd('\r'));
		}
	}
}
