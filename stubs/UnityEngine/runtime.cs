// Engine stand-in (UnityEngine): time, input, application, screen, system info, PlayerPrefs, logging,
// gizmos and the attributes src/ uses. Devices do nothing: the host sets what they would report.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
		internal static void advance(float delta)
		{
			deltaTime = delta * timeScale;
			time += deltaTime;
			realtimeSinceStartup += delta;
		}
		internal static void reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape, Pause, Alpha1, Alpha2, Alpha3, Alpha4, E, P, R, S, T,
	}

	/// <summary>Input as the host sets it; a key is down for the one frame after the host presses it.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool[] mouse_buttons = new bool[3];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> _down = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetMouseButton(int button) { return mouse_buttons[button]; }
		/// <summary>
		/// An axis the host never set reads 0 here, whereas Unity throws an ArgumentException for
		/// an axis that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }

		/// <summary>Host: the key reads down during the next frame.</summary>
		public static void press_key(KeyCode key) { _down.Add(key); }
		internal static void end_frame() { _down.Clear(); }
		internal static void reset()
		{
			touches = new Touch[0];
			mousePosition = acceleration = Vector3.zero;
			mouse_buttons = new bool[3];
			axes.Clear();
			_down.Clear();
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown,
	}

	public class AsyncOperation
	{
		public bool isDone = true;
		public float progress = 1;
	}

	/// <summary>Scenes are engine data and are not written: a load records the level, and a full load
	/// destroys every object not kept by DontDestroyOnLoad at the end of the frame.</summary>
	public static class Application
	{
		/// <summary>
		/// Always false in this stub; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static List<string> levels = new List<string>();
		public static List<string> loaded = new List<string>();
		public static List<string> additive_loaded = new List<string>();
		public static List<string> opened_urls = new List<string>();
		public static bool quit;
		static string _level_name = "";

		public static int loadedLevel { get { return levels.IndexOf(_level_name); } }
		public static string loadedLevelName { get { return _level_name; } }

		/// <summary>
		/// A name not yet known is appended, so every name loads here; Unity refuses a level
		/// missing from the build settings and logs an error.
		/// </summary>
		static int index(string name)
		{
			if (!levels.Contains(name))
				levels.Add(name);
			return levels.IndexOf(name);
		}
		public static void LoadLevel(string name)
		{
			index(name);
			_level_name = name;
			loaded.Add(name);
			engine.level_to_load = name;
		}
		public static void LoadLevel(int level) { LoadLevel(levels[level]); }
		/// <summary>
		/// The operation comes back already done with progress 1, whereas Unity's completes over
		/// later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			index(name);
			additive_loaded.Add(name);
			return new AsyncOperation();
		}
		public static void OpenURL(string url) { opened_urls.Add(url); }
		public static void Quit() { quit = true; }
		internal static void reset()
		{
			_level_name = "";
			levels.Clear();
			loaded.Clear();
			additive_loaded.Clear();
			opened_urls.Clear();
			quit = false;
			systemLanguage = SystemLanguage.English;
		}
	}

	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 unless the host changes it; Unity reports the device's own
		/// resolution.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize = 2048;
		public static int processorCount = 2;
		public static string deviceModel = "stand-in device";
	}

	/// <summary>In memory; kept in a file when the host names one (`file`).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _file;

		/// <summary>Host: keep the values in this file; loads what it holds.</summary>
		public static string file
		{
			get { return _file; }
			set
			{
				_file = value;
				_values.Clear();
				if (value == null || !File.Exists(value))
					return;
				foreach (string line in File.ReadAllLines(value))
				{
					string[] part = line.Split('\t');
					if (part.Length != 3)
						continue;
					string key = Uri.UnescapeDataString(part[1]);
					string v = Uri.UnescapeDataString(part[2]);
					if (part[0] == "i") _values[key] = int.Parse(v);
					else _values[key] = v;
				}
			}
		}

		static T get<T>(string key, T fallback)
		{
			object v;
			return _values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}
		public static int GetInt(string key) { return get(key, 0); }
		public static int GetInt(string key, int fallback) { return get(key, fallback); }
		public static string GetString(string key) { return get(key, ""); }
		public static string GetString(string key, string fallback) { return get(key, fallback); }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteAll() { _values.Clear(); }
		public static void Save()
		{
			if (_file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in _values)
			{
				string kind = p.Value is int ? "i" : "s";
				lines.Add(kind + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.ToString()));
			}
			File.WriteAllLines(_file, lines);
		}
		internal static void reset() { _file = null; _values.Clear(); }
	}

	public static class Debug
	{
		static void write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			host.log.Add(line);
		}
		public static void Log(object message) { write("", message); }
		/// <summary>
		/// The context object is dropped here; Unity uses it to point the console entry at that
		/// object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { write("", message); }
		public static void LogWarning(object message) { write("warning: ", message); }
		public static void LogWarning(object message, Object context) { write("warning: ", message); }
		public static void LogError(object message) { write("error: ", message); }
		public static void LogError(object message, Object context) { write("error: ", message); }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}

	/// <summary>Named with its suffix, so both spellings in src/ resolve to it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		public Type[] types;
		public RequireComponentAttribute(Type type) { types = new Type[] { type }; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
