// Stand-in for the engine's static services: Time, Input, Screen, Application, PlayerPrefs, Debug,
// and the Android device (AndroidJavaObject / AndroidJavaClass), which only builds the share intent
// and prints it when an activity is started.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { None, Escape, Home, Menu }

	public class Input
	{
		internal static bool[] down = new bool[3];
		internal static bool held;
		internal static KeyCode key;
		internal static float axisX, axisY;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) => button < down.Length && down[button];
		/// <summary>
		/// Only button 0 can be held in this stub, unlike Unity, which also reports buttons 1 and 2
		/// held.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetKeyDown(KeyCode k) => key == k && k != KeyCode.None;
		/// <summary>
		/// An axis other than these two gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Mouse X" ? axisX : axis == "Mouse Y" ? axisY : 0;
	}

	public class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public class Application
	{
		public static int targetFrameRate { get; set; }
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static string persistentDataPath { get; internal set; } = "data";
		public static bool isEditor => platform.ToString().EndsWith("Editor");

		/// <summary>Ends the host's run; PlayerPrefs are written on the way out, as the engine does.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.Say("quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) => Engine.Say("open " + url);
	}

	/// <summary>Kept in a file under persistentDataPath: read at start, written by Save() and at quit.</summary>
	public class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		static string File => Path.Combine(Application.persistentDataPath, "prefs.txt");

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value.ToString();
		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) => values[key] = value;

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var p in values) lines.Add(p.Key + "\t" + p.Value);
			System.IO.File.WriteAllLines(File, lines);
		}
	}

	public class Debug
	{
		public static void Log(object message) => Engine.Say("log " + message);
	}

	/// <summary>Stand-in for an Android Java object: only what the share intent needs.</summary>
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args.Length > 0) fields["value"] = args[0];
		}

		public T Call<T>(string method, params object[] args)
		{
			switch (method)
			{
				case "setAction": fields["action"] = args[0]; break;
				case "setType": fields["type"] = args[0]; break;
				case "putExtra": fields[(string)args[0]] = args[1]; break;
				default: throw new NotSupportedException(className + "." + method);
			}
			return (T)(object)this;
		}

		public void Call(string method, params object[] args)
		{
			if (method != "startActivity") throw new NotSupportedException(className + "." + method);
			var intent = (AndroidJavaObject)args[0];
			intent.fields.TryGetValue("android.intent.extra.STREAM", out object stream);
			Engine.Say("intent " + intent.Get("action") + " type=" + intent.Get("type") + " stream=" + (stream as AndroidJavaObject)?.Get("value"));
		}

		object Get(string key) => fields.TryGetValue(key, out object v) ? v : null;

		public T GetStatic<T>(string field)
		{
			object v = (className + "." + field) switch
			{
				"android.content.Intent.ACTION_SEND" => "android.intent.action.SEND",
				"android.content.Intent.EXTRA_STREAM" => "android.intent.extra.STREAM",
				"com.unity3d.player.UnityPlayer.currentActivity" => new AndroidJavaObject("android.app.Activity"),
				_ => throw new NotSupportedException(className + "." + field)
			};
			return (T)v;
		}

		public T CallStatic<T>(string method, params object[] args)
		{
			if (className + "." + method != "android.net.Uri.parse") throw new NotSupportedException(className + "." + method);
			return (T)(object)new AndroidJavaObject("android.net.Uri", args[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
