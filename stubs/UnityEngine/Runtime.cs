// Stand-in for the Unity engine's runtime services: Time, Input, Application, PlayerPrefs, Resources,
// Debug, Screen, WWW and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = 0; timeScale = 1; frameCount = 0; }
	}

	public enum KeyCode { None, Space, Escape, Backspace }

	public static class Input {
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseDown, mouseHeld, mouseUp;
		static GameObject pressed;
		public static Vector3 mousePosition;
		internal static void Reset() { down.Clear(); held.Clear(); up.Clear(); mouseDown = mouseHeld = mouseUp = false; pressed = null; }
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		/// <summary>
		/// Only button 0 is ever reported here, and any other number gives false; Unity also
		/// reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
		public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
		public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;

		// Host side: a press shows as down for one frame, then held until released.
		public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
		public static void PressMouse(Vector3 at) { mousePosition = at; mouseDown = mouseHeld = true; }
		public static void ReleaseMouse() { mouseHeld = false; mouseUp = true; }
		internal static void Dispatch() {
			if (mouseDown) {
				pressed = Physics2D.ObjectAtScreen(mousePosition);
				if (pressed != null) pressed.SendMessage("OnMouseDown");
			}
			if (mouseUp && pressed != null) {
				if (Physics2D.ObjectAtScreen(mousePosition) == pressed) pressed.SendMessage("OnMouseUpAsButton");
				pressed = null;
			}
		}
		internal static void Advance() { down.Clear(); up.Clear(); mouseDown = mouseUp = false; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int targetFrameRate;
		public static bool isPlaying => true;
		/// <summary>
		/// This is fixed at a local network whatever the machine's state, while Unity reports the
		/// device's actual reachability.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel => Engine.loadedLevel;
		public static string loadedLevelName => Engine.loadedLevelName;
		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneName(index));
		public static void LoadLevelAdditive(string name) => Engine.additiveLoads.Add(name);
		/// <summary>
		/// OpenURL only prints the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
		public static void Quit() { Console.WriteLine("[quit]"); Engine.Quit(); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p != "" ? p
			: System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bunny-santa-playerprefs");
		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Unescape(p[2]);
						values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v) : v;
					}
				return values;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int v) => Values[key] = v;
		public static void SetString(string key, string v) => Values[key] = v;
		/// <summary>Drops what is held in memory, so the next read comes from the file (a new start).</summary>
		public static void Reload() => values = null;
		public static void Save() {
			File.WriteAllLines(Path, Values.Select(p => Escape(p.Key) + "\t" + (p.Value is int ? "i" : "s") + "\t" + Escape(p.Value.ToString())));
		}
	}

	public class TextAsset : Object {
		public byte[] bytes;
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public static class Resources {
		public static Object Load(string name) {
			Object p = Engine.Prefab(name);
			if (p != null) return p;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
		}
		public static Object Load(string name, Type type) { Object o = Load(name); return type.IsInstanceOfType(o) ? o : null; }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine("[log] " + message);
		public static void LogError(object message) => Console.WriteLine("[log] error: " + message);
		/// <summary>
		/// DrawLine does nothing here; in Unity it draws the line in the Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration = 0) { }
	}

	public static class Screen {
		/// <summary>
		/// These are plain fields with fixed starting values that any code may set; in Unity they
		/// report the actual screen and are read-only.
		/// </summary>
		public static int width = 960, height = 640;
		public static float dpi = 160;
	}

	/// <summary>An HTTP GET; WWW_REDIRECT ("prefix=replacement") points a URL prefix at this machine.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient();
		public string text = "", error;
		public bool isDone = true;
		/// <summary>
		/// The request runs to its end inside the constructor and blocks the caller, and isDone
		/// starts true. Unity's WWW downloads in the background and isDone stays false until the
		/// download finishes.
		/// </summary>
		public WWW(string url) {
			string r = Environment.GetEnvironmentVariable("WWW_REDIRECT");
			if (r != null && r.Split('=', 2) is string[] p && p.Length == 2 && url.StartsWith(p[0])) url = p[1] + url.Substring(p[0].Length);
			try {
				HttpResponseMessage res = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
				text = res.Content.ReadAsStringAsync().Result;
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			} catch (Exception e) { error = e.Message; }
		}
	}

	/// <summary>A device whose installed packages are the names in ANDROID_PACKAGES.</summary>
	public class AndroidJavaObject {
		protected object value;
		public AndroidJavaObject(object value) { this.value = value; }
		public T Call<T>(string method, params object[] args) {
			object r = method switch {
				"getPackageManager" => new AndroidJavaObject("packageManager"),
				"getInstalledPackages" => new AndroidJavaObject((Environment.GetEnvironmentVariable("ANDROID_PACKAGES") ?? "")
					.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(n => new AndroidJavaObject(n.Trim())).ToList()),
				"size" => ((List<AndroidJavaObject>)value).Count,
				"get" => ((List<AndroidJavaObject>)value)[(int)args[0]],
				_ => throw new NotSupportedException(method)
			};
			return (T)r;
		}
		public T Get<T>(string field) => (T)value;
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string name) : base(name) { }
		public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject(field);
	}
}
