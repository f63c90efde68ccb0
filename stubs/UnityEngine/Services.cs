// Stand-in for the Unity engine's services (Time, Input, PlayerPrefs, Debug, Application, Screen, SystemInfo,
// StackTraceUtility, Social): Unity is not rebuilt; time comes from EngineLoop's fixed frames, input from the
// host, prefs live in memory, logs go to standard output, and sign-in has no Play Games service to ask.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = 0f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	/// <summary>
	/// Keys go down for one frame; touches stay until changed, a Began touch turning Stationary and an
	/// Ended or Canceled one lifting after its frame.
	/// </summary>
	public static class Input
	{
		static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static List<Touch> touchList = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		/// <summary>
		/// Stand-in only: the key goes down on the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) { queuedKeys.Add(key); }

		/// <summary>
		/// Stand-in only: the touches from the next frame on.
		/// </summary>
		public static void SetTouches(params Touch[] touches) { touchList = touches.ToList(); }

		internal static void BeginFrame()
		{
			keysDown = queuedKeys;
			queuedKeys = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { if (t.phase == TouchPhase.Began) t.phase = TouchPhase.Stationary; return t; }).ToList();
		}

		internal static void Reset()
		{
			queuedKeys.Clear();
			keysDown.Clear();
			touchList.Clear();
		}
	}

	/// <summary>
	/// In memory; each key holds one int, float or string, and a getter of another type gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }

		/// <summary>
		/// Stand-in only: every key with its value, for a host to print.
		/// </summary>
		public static IEnumerable<KeyValuePair<string, object>> all { get { return values.ToList(); } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(message?.ToString(), StackTraceUtility.ExtractStackTrace(), LogType.Log); }
		public static void LogWarning(object message) { Write(message?.ToString(), StackTraceUtility.ExtractStackTrace(), LogType.Warning); }
		public static void LogError(object message) { Write(message?.ToString(), StackTraceUtility.ExtractStackTrace(), LogType.Error); }

		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, StackTraceUtility.Format(new StackTrace(exception, true)), LogType.Exception);
		}

		static void Write(string message, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			Application.Raise(message, stackTrace, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived
		{
			add { handlers += value; }
			remove { handlers -= value; }
		}

		static LogCallback handlers;

		public static string version { get { return "1.0"; } }

		/// <summary>
		/// Ends the process with a failure code.
		/// </summary>
		public static void ForceCrash(int mode)
		{
			Console.WriteLine("Application.ForceCrash(" + mode + ")");
			Console.Out.Flush();
			Environment.Exit(134);
		}

		/// <summary>
		/// Stand-in only (EngineLoop.Reset): no handler stays subscribed.
		/// </summary>
		internal static void ClearHandlers()
		{
			handlers = null;
		}

		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			handlers?.Invoke(condition, stackTrace, type);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public static class StackTraceUtility
	{
		/// <summary>
		/// The game's frames from the caller outwards, one a line as Unity writes them on the game's Windows
		/// editor ("Type:Method(Args) (at dir\File.cs:line)"), from the first game frame (the runtime's own helpers
		/// inside are skipped as the engine's are), stopping where the engine or the runtime called in.
		/// </summary>
		public static string ExtractStackTrace()
		{
			return Format(new StackTrace(1, true));
		}

		internal static string Format(StackTrace trace)
		{
			StringBuilder text = new StringBuilder();
			bool inGame = false;
			foreach (StackFrame frame in trace.GetFrames())
			{
				var method = frame.GetMethod();
				string space = method?.DeclaringType?.Namespace;
				bool engine = method == null || space != null && space.StartsWith("UnityEngine");
				if (!inGame && (engine || frame.GetFileName() == null))
				{
					continue;
				}
				if (engine || frame.GetFileName() == null)
				{
					break;
				}
				inGame = true;
				text.Append(method.DeclaringType.FullName).Append(':').Append(method.Name).Append('(')
					.Append(string.Join(",", method.GetParameters().Select(p => p.ParameterType.Name))).Append(") (at ")
					.Append(frame.GetFileName().Replace('/', '\\')).Append(':').Append(frame.GetFileLineNumber()).Append(")\n");
			}
			return text.ToString();
		}
	}

	/// <summary>
	/// No Play Games service here: sign-in always answers failure.
	/// </summary>
	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
		}

		public static LocalUser localUser { get; } = new LocalUser();
	}
}
