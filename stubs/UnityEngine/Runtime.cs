// Stand-in for the Unity engine: time, input (fed by the player), screen, application, system
// information, the console, PlayerPrefs saved to a file in the data folder, and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_delta, s_unscaledTime, s_unscaledDelta;
		static int s_frameCount;
		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float timeSinceLevelLoad { get { return s_time; } }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return s_frameCount; } }

		internal static void Advance(float dt)
		{
			s_frameCount++;
			s_unscaledDelta = dt;
			s_unscaledTime += dt;
			s_delta = dt * timeScale;
			s_time += s_delta;
		}
		internal static void Reset() { s_time = s_delta = s_unscaledTime = s_unscaledDelta = 0f; s_frameCount = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// Mouse, keys and text, as the player (or a test) feeds them: one queued event a frame.
	public static class Input
	{
		static readonly Queue<Action> s_queue = new Queue<Action>();
		static readonly bool[] s_button = new bool[3], s_down = new bool[3], s_up = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		static Vector3 s_mouse;
		static string s_inputString = "";
		static readonly List<Touch> s_touches = new List<Touch>();

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetMouseButton(int button) { return s_button[button]; }
		public static bool GetMouseButtonDown(int button) { return s_down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_up[button]; }
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static Touch GetTouch(int index) { if (index < 0 || index >= s_touches.Count) throw new ArgumentException("Index out of bounds."); return s_touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
		public static string inputString { get { return s_inputString; } }
		public static bool anyKey { get { return s_keys.Count > 0 || s_button[0] || s_button[1] || s_button[2]; } }
		public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_down[0] || s_down[1] || s_down[2]; } }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		public static bool GetKey(string name) { return s_keys.Contains(ParseKey(name)); }
		public static bool GetKeyDown(string name) { return s_keysDown.Contains(ParseKey(name)); }
		public static bool GetKeyUp(string name) { return s_keysUp.Contains(ParseKey(name)); }

		/// A KeyCode name (Escape, Alpha1) or one of Unity's key names ("1", "a", "return", "up").
		public static KeyCode ParseKey(string name)
		{
			KeyCode k;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
			switch (name.ToLowerInvariant())
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
				case "[enter]": return KeyCode.KeypadEnter;
			}
			if (Enum.TryParse(name, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static void PostMouseMove(float x, float y) { s_queue.Enqueue(() => s_mouse = new Vector3(x, y, 0f)); }
		public static void PostMouseDown(float x, float y, int button = 0)
		{
			s_queue.Enqueue(() => { s_mouse = new Vector3(x, y, 0f); s_button[button] = true; s_down[button] = true; });
		}
		public static void PostMouseUp(float x, float y, int button = 0)
		{
			s_queue.Enqueue(() => { s_mouse = new Vector3(x, y, 0f); s_button[button] = false; s_up[button] = true; });
		}
		public static void PostKey(KeyCode key)
		{
			s_queue.Enqueue(() =>
			{
				s_keys.Add(key); s_keysDown.Add(key);
				if (key == KeyCode.Return || key == KeyCode.KeypadEnter) s_inputString = "\n";
				else if (key == KeyCode.Backspace) s_inputString = "\b";
			});
			s_queue.Enqueue(() => { s_keys.Remove(key); s_keysUp.Add(key); });
		}
		public static void PostText(string text) { s_queue.Enqueue(() => s_inputString = text); }

		/// Fingers on the screen, all in one frame: each (fingerId, phase Began|Moved|Ended, x, y).
		public static void PostTouches(params Touch[] changes)
		{
			s_queue.Enqueue(() =>
			{
				foreach (Touch c in changes)
				{
					int i = s_touches.FindIndex(t => t.fingerId == c.fingerId);
					Touch t = i < 0 ? new Touch { fingerId = c.fingerId, position = c.position, tapCount = 1 } : s_touches[i];
					t.deltaPosition = c.position - t.position;
					t.position = c.position;
					t.deltaTime = Time.deltaTime;
					t.phase = c.phase;
					if (i < 0) s_touches.Add(t); else s_touches[i] = t;
				}
			});
		}
		public static bool pending { get { return s_queue.Count > 0; } }

		internal static void NextFrame()
		{
			s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < s_touches.Count; i++) { Touch t = s_touches[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_touches[i] = t; }
			for (int i = 0; i < 3; i++) s_down[i] = s_up[i] = false;
			s_keysDown.Clear(); s_keysUp.Clear();
			s_inputString = "";
			if (s_queue.Count > 0) s_queue.Dequeue()();
		}
		internal static void Reset()
		{
			s_queue.Clear();
			for (int i = 0; i < 3; i++) s_button[i] = s_down[i] = s_up[i] = false;
			s_keys.Clear(); s_keysDown.Clear(); s_keysUp.Clear(); s_touches.Clear();
			s_inputString = "";
			s_mouse = Vector3.zero;
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; }
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 19, WSAPlayerX64 = 20, WSAPlayerARM = 21
	}

	public static class Application
	{
		static string s_dataPath;

		/// The data folder; the player sets it from --data.
		public static string persistentDataPath
		{
			get
			{
				if (s_dataPath == null) s_dataPath = Path.Combine(Path.GetTempPath(), "eden-data");
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = Path.GetFullPath(value); PlayerPrefs.Reload(); }
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL " + url); }
		public static void Quit() { StandIn.PlayerLoop.quitRequested = true; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Unity stand-in"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				int h = 17;
				foreach (char c in Environment.MachineName) h = h * 31 + c;
				return h.ToString("x8");
			}
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { System.Console.WriteLine(format, args); }
		public static void LogWarning(object message) { System.Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { System.Console.Error.WriteLine("Exception: " + exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static bool isDebugBuild { get { return true; } }
	}

	/// Preferences kept as strings in PlayerPrefs.json of the data folder, written at each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				string path = FilePath;
				s_values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				return s_values;
			}
		}
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		internal static void Reload() { s_values = null; }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v; float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_options); }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}
