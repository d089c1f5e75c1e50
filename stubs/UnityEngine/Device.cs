// Stand-in for Unity's Time, Input, Screen, Application, Debug and the Android Java bridge; the host sets what the device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, unscaledNow, sinceLevel;
		public static float deltaTime { get; internal set; } = 1f / 60f;
		public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
		public static float smoothDeltaTime { get; internal set; } = 1f / 60f;
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static float time => (float)now;
		public static float unscaledTime => (float)unscaledNow;
		public static float realtimeSinceStartup => (float)unscaledNow;
		public static float timeSinceLevelLoad => (float)sinceLevel;
		public static float fixedTime => (float)now;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324
	}

	public static class Input
	{
		static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		static bool mouseHeld, mousePendingDown, mousePendingUp, mouseDown, mouseUp;

		// Host side.
		public static void SetKeyDown(KeyCode key) => pendingDown.Add(key);
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void SetMouse(Vector3 position, bool button0)
		{
			mousePosition = position;
			if (button0 && !mouseHeld) mousePendingDown = true;
			if (!button0 && mouseHeld) mousePendingUp = true;
			mouseHeld = button0;
		}
		public static void SetTouches(Touch[] touches) => touchList = touches ?? new Touch[0];

		internal static void BeginFrame()
		{
			var d = down; down = pendingDown; pendingDown = d; pendingDown.Clear();
			mouseDown = mousePendingDown; mouseUp = mousePendingUp;
			mousePendingDown = mousePendingUp = false;
		}
		internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; }
		internal static void Reset()
		{
			pendingDown.Clear(); down.Clear(); held.Clear(); axes.Clear(); touchList = new Touch[0];
			mouseHeld = mousePendingDown = mousePendingUp = mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
		}

		// Game side.
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool anyKeyDown => down.Count > 0 || mouseDown;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static Touch GetTouch(int index) => touchList[index];
		public static bool multiTouchEnabled { get; set; } = true;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0";
		public static void OpenURL(string url) => Engine.Report("url: " + url);
		public static void Quit() => Engine.Report("quit");
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Engine.Report("log: " + message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Log(message);
		public static void LogWarning(object message, Object context) => Log(message);
		public static void LogError(object message) => Log(message);
		public static void LogError(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogException(Exception ex) => Engine.Report("error: " + ex);
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}

	// The Android bridge does nothing but say what it was asked: "android: <class>.<member>(args)".
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) Engine.Report("android: new " + className + "(" + Args(args) + ")");
		}
		internal static string Args(object[] args) => args == null ? "" : string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a is string s ? "\"" + s + "\"" : "" + a));
		T Result<T>(string member)
		{
			if (typeof(T) == typeof(string)) return (T)(object)member;
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(member, null, true);
			return default;
		}
		AndroidJavaObject(string className, object[] args, bool quiet) { this.className = className; }
		public void Call(string methodName, params object[] args) => Engine.Report("android: " + className + "." + methodName + "(" + Args(args) + ")");
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(className + "." + methodName + "()"); }
		public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
		public T Get<T>(string fieldName) => Result<T>(fieldName);
		public T GetStatic<T>(string fieldName) => Result<T>(fieldName);
		public void Set<T>(string fieldName, T value) => Engine.Report("android: " + className + "." + fieldName + " = " + value);
		public void SetStatic<T>(string fieldName, T value) => Set(fieldName, value);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine
{
	// Kept in memory for the run (Engine.Reset clears it).
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}
}
