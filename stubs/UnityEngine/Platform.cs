// Part of the plain stand-in for the Unity engine (see Host.cs): time, input, screen, prefs and
// application calls. The host sets the screen, the fingers and the keys, and prints what the
// application hands to it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public const float deltaTime = 1f / 30f;
		public static float time { get { return (float)Host.time; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// A finger is Began on its first frame, Moved after, Ended on the frame it lifts (still in
	/// touches that frame), then gone. mousePosition follows the first finger. A key is down for
	/// one frame.
	/// </summary>
	public static class Input {
		internal static Touch[] current = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static Vector3 mousePosition {
			get {
				if (current.Length > 0) {
					mouse = current[0].position;
				}
				return mouse;
			}
		}

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(string name) { return name == "escape" && keys.Contains(KeyCode.Escape); }
	}

	public enum ScreenOrientation { Portrait, LandscapeRight, AutoRotation }

	/// <summary>The size the host gives (the device as held), shown turned to a locked orientation.</summary>
	public static class Screen {
		internal static int heldWidth = 1080, heldHeight = 1920;
		public static int width { get { return turned ? heldHeight : heldWidth; } }
		public static int height { get { return turned ? heldWidth : heldHeight; } }
		static bool turned {
			get {
				return orientation == ScreenOrientation.Portrait ? heldWidth > heldHeight
					: orientation == ScreenOrientation.LandscapeRight && heldWidth < heldHeight;
			}
		}
		public static bool fullScreen = true;
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// Kept in a plain text file, prefs.txt in persistentDataPath: read on first use, written on
	/// each Set.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		static string loadedFrom;

		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, object> prefs {
			get {
				if (loadedFrom != Application.persistentDataPath) {
					loadedFrom = Application.persistentDataPath;
					data = new Dictionary<string, object>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] f = line.Split('\t');
							if (f.Length == 3) {
								data[f[0]] = f[1] == "int" ? (object)int.Parse(f[2], CultureInfo.InvariantCulture) : float.Parse(f[2], CultureInfo.InvariantCulture);
							}
						}
					}
				}
				return data;
			}
		}

		internal static void forget() { loadedFrom = null; }

		static void set(string key, object value) {
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in data) {
				lines.Add(p.Key + (p.Value is int ? "\tint\t" + ((int)p.Value).ToString(CultureInfo.InvariantCulture) : "\tfloat\t" + ((float)p.Value).ToString("R", CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(file, lines);
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
	}

	/// <summary>
	/// LoadLevel takes effect at the end of the frame; Quit and OpenURL are handed to the host.
	/// </summary>
	public static class Application {
		public static string persistentDataPath { get; internal set; } = Directory.GetCurrentDirectory();
		public static void LoadLevel(string name) { Host.pendingLoad = name; }
		public static void Quit() {
			if (!Host.QuitAsked) {
				Host.QuitAsked = true;
				Host.Print("quit");
			}
		}
		public static void OpenURL(string url) { Host.Print("open URL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Host.Print("log: " + message); }
	}
}

namespace UnityEngine.SceneManagement {
	// Empty: the scripts only name this namespace.
	public static class SceneManager {
	}
}
