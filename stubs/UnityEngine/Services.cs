// Stand-in for the Unity engine's static services (Time, Application, Screen, Input, Debug,
// PlayerPrefs, Resources, GUI) and its assets and downloads (TextAsset, Texture, AssetBundle, WWW).
// Values the device would give are fields the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, smoothDeltaTime, time, timeSinceLevelLoad;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>As on a device, the folder exists once asked for.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }
		public static int targetFrameRate = -1;

		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor; } }

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

		public static void OpenURL(string url) {
			Debug.Log("OpenURL " + url);
			EngineHost.OpenedURL = url;
		}

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static int sleepTimeout;
		public static bool fullScreen;
	}

	public enum KeyCode { None, UpArrow, DownArrow }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>Mouse buttons held this frame and the frame before; the host sets the first.</summary>
		public static bool[] mouseButtons = new bool[3], mouseButtonsBefore = new bool[3];
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseButtons[button] && !mouseButtonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouseButtons[button] && mouseButtonsBefore[button]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) {
			EngineHost.Errors.Add(message.ToString());
			Console.Error.WriteLine(message);
		}
		/// <summary>
		/// Empty here: nothing is drawn, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values() {
			if (values == null || loadedFrom != FilePath) {
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom)) {
						string[] pair = line.Split('\t');
						values[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair[1]);
					}
			}
			return values;
		}

		static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(loadedFrom, lines);
		}

		static void Set(string key, string value) {
			Values()[key] = value;
			Save();
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return int.TryParse(GetString(key, null), out int v) ? v : defaultValue; }

		public static void DeleteAll() {
			Values().Clear();
			Save();
		}
	}

	public static class Resources
	{
		/// <summary>The host's asset table first, then a text file of that path (any extension) under the Resources folder.</summary>
		public static Object Load(string path) {
			if (EngineHost.Assets.TryGetValue(path, out Object asset))
				return asset;
			string folder = Path.Combine(EngineHost.ResourcesFolder, Path.GetDirectoryName(path));
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return null;
		}

		public static Object Load(string path, Type type) {
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Empty here, while Unity unloads assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class GUI
	{
		/// <summary>
		/// Empty here, while Unity draws the texture during OnGUI.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	/// <summary>A bundle's assets come from the host's asset table, by name.</summary>
	public class AssetBundle : Object
	{
		public bool Contains(string name) { return Load(name) != null; }

		public Object Load(string name) { return Load(name, typeof(Object)); }

		public Object Load(string name, Type type) { return Resources.Load(name, type); }

		public Object[] LoadAll(Type type) {
			List<Object> found = new List<Object>();
			foreach (Object asset in EngineHost.Assets.Values)
				if (type.IsInstanceOfType(asset))
					found.Add(asset);
			return found.ToArray();
		}

		/// <summary>
		/// The request is already done when returned, while in Unity it finishes on a later frame.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), isDone = true }; }

		/// <summary>
		/// The flag is ignored and only this bundle is marked destroyed, while Unity with true also
		/// destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset;
	}

	/// <summary>file:// reads the file; http and https make a real request in the background.</summary>
	public class WWW
	{
		readonly Task<byte[]> download;
		byte[] result;
		string failure;

		public WWW(string url) {
			download = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath)) : Fetch(url);
		}

		static async Task<byte[]> Fetch(string url) {
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				return await client.GetByteArrayAsync(url);
		}

		/// <summary>
		/// The version is ignored and nothing is cached: each call downloads again, unlike Unity,
		/// which reuses a cached bundle of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone {
			get {
				if (!download.IsCompleted)
					return false;
				if (result == null && failure == null) {
					if (download.IsFaulted)
						failure = download.Exception.GetBaseException().Message;
					else
						result = download.Result;
				}
				return true;
			}
		}

		void Finish() {
			try {
				download.Wait();
			} catch (AggregateException) {
			}
			bool done = isDone;
		}

		public string error { get { Finish(); return failure; } }
		public byte[] bytes { get { Finish(); return result ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return failure == null && bytes.Length > 0 ? new AssetBundle() : null; } }
	}
}
