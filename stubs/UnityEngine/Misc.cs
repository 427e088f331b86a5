// Stand-in for the Unity engine (UnityEngine.dll): Time, Application, Screen, SystemInfo, Input, Debug,
// TextAsset and Resources, PlayerPrefs, SceneManager, Gizmos (draws nothing), the inspector attributes
// and the device plug-in bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.now;
		public static float deltaTime => Engine.FrameTime;
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10 }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever machine runs it, unlike Unity, which reports the
		/// platform the player runs on; isEditor is likewise always false here.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string loadedLevelName => Engine.loadedScene;
		public static string streamingAssetsPath => "file://" + Engine.StreamingAssetsFolder;
		public static string temporaryCachePath { get { Directory.CreateDirectory(Engine.TemporaryCachePath); return Engine.TemporaryCachePath; } }
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate = 30;
		public static void Quit()
		{
			Engine.QuitRequested = true;
			foreach (var o in Engine.AllObjects()) if (o is MonoBehaviour m) Engine.Send(m, "OnApplicationQuit");
		}
		/// <summary>
		/// Only logs the address in this stub; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log.WriteLine("OpenURL " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 in this stub, unlike Unity, which reports the current screen or
		/// window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed identifier on every run in this stub; Unity answers one tied to the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier => "device-0001";
		public static string operatingSystem => "Android OS 6.0";
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>
	/// Any key but Escape is never reported up in this stub, unlike Unity.
	/// </summary>
	public static class Input
	{
		/// The back key (Escape) is "up" during the frame after Engine.PressBack().
		public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && Engine.backThisFrame;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log.WriteLine(message);
		public static void LogWarning(object message) => Engine.Log.WriteLine("Warning: " + message);
		public static void LogException(Exception exception) => Engine.Report(exception);
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		/// What the host registered under that path, or a text asset read from path.csv in Engine.ResourcesFolder.
		public static T Load<T>(string path) where T : Object
		{
			foreach (var r in Engine.resources)
				if (r.Key == path && r.Value is T asset && asset) return asset;
			string file = Path.Combine(Engine.ResourcesFolder, path + ".csv");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
		}
		public static T[] LoadAll<T>(string path) where T : Object =>
			Engine.resources.Where(r => (r.Key == path || r.Key.StartsWith(path + "/")) && r.Value).Select(r => r.Value).OfType<T>().ToArray();
		/// <summary>
		/// Unloads nothing in this stub; Unity frees the assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	/// Kept in a JSON file at Engine.PlayerPrefsPath, written on every change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> loaded;
		static Dictionary<string, JsonElement> prefs
		{
			get
			{
				if (loaded == null)
					loaded = File.Exists(Engine.PlayerPrefsPath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Engine.PlayerPrefsPath))
						: new Dictionary<string, JsonElement>();
				return loaded;
			}
		}
		static void Set(string key, object value) { prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) =>
			prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) =>
			prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PlayerPrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Engine.PlayerPrefsPath, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// The Android plug-in bridge: a device service that answers with no value here.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
		public void Dispose() { }
	}

	// ---- inspector attributes (no effect outside the editor) ----
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	/// AddComponent adds the required components first, as Unity does.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// At the end of the frame: destroys the roots not kept by DontDestroyOnLoad, builds the scene.
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
	}
}

namespace UnityEngine.UI { internal static class Namespace { } }
namespace UnityEngine.Events { internal static class Namespace { } }
