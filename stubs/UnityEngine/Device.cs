// Stand-in for Unity's Time, Input, Screen, Application, Debug and the Android Java bridge; the host sets what the device would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, sinceLevel;
		public static float deltaTime { get; internal set; } = 1f / 60f;
		public static float smoothDeltaTime { get; internal set; } = 1f / 60f;
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad => (float)sinceLevel;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Moved = 1 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		// Host side.
		public static void SetKeyDown(KeyCode key) => pendingDown.Add(key);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void SetTouches(Touch[] touches) => touchList = touches ?? new Touch[0];

		internal static void BeginFrame() { var d = down; down = pendingDown; pendingDown = d; pendingDown.Clear(); }
		internal static void EndFrame() => down.Clear();
		internal static void Reset() { pendingDown.Clear(); down.Clear(); axes.Clear(); touchList = new Touch[0]; }

		// Game side.
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// An axis the host never set reads 0 in this stub, whereas Unity throws an
		/// ArgumentException for an axis name that is not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static bool isPlaying => true;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		/// <summary>
		/// Neither call acts in this stub: no URL opens and the process keeps running; each only
		/// reports a line through Engine.Reported.
		/// </summary>
		public static void OpenURL(string url) => Engine.Report("url: " + url);
		public static void Quit() => Engine.Report("quit");
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Report("log: " + message);
	}

	// The Android bridge does nothing but say what it was asked: "android: <class>.<member>(args)".
	public class AndroidJavaObject
	{
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) Engine.Report("android: new " + className + "(" + Args(args) + ")");
		}
		internal static string Args(object[] args) => args == null ? "" : string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a is string s ? "\"" + s + "\"" : "" + a));
		/// <summary>
		/// Java is never called: a string result is the text "&lt;class&gt;.&lt;method&gt;()" (or
		/// the field name for GetStatic), an AndroidJavaObject result is a quiet object named after
		/// that text, and any other type gets its default.
		/// </summary>
		T Result<T>(string member)
		{
			if (typeof(T) == typeof(string)) return (T)(object)member;
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(member, null, true);
			return default;
		}
		AndroidJavaObject(string className, object[] args, bool quiet) { this.className = className; }
		public void Call(string methodName, params object[] args) => Engine.Report("android: " + className + "." + methodName + "(" + Args(args) + ")");
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(className + "." + methodName + "()"); }
		public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
		public T GetStatic<T>(string fieldName) => Result<T>(fieldName);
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
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}
}
