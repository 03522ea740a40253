// Stand-in for the engine (not the engine itself): the player, time, input, the phone's sensors and
// services, the immediate GUI, logging, storage and the attributes and enums the scripts name. What a
// phone would supply comes from EngineHost's knobs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft }
	public enum DeviceOrientation { Portrait, LandscapeLeft }
	public enum RuntimePlatform { Android }
	public enum SystemLanguage { English, French }
	public enum TextureFormat { RGB24 }
	public enum FullScreenMovieControlMode { Full }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>From the machine's language: LANG=fr_FR.UTF-8 makes the phone French.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("fr", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.French : SystemLanguage.English;
			}
		}

		/// <summary>The folder PERSISTENT_DATA_PATH names, else one under the system's temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "virtualcar-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

		public static void LoadLevelAsync(string name) { EngineHost.LoadLevel(name); }

		public static void Quit() { EngineHost.quit = true; }
	}

	public static class Time
	{
		public static float time { get { return EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.deltaTime; } }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
		public static ScreenOrientation orientation { get { return EngineHost.screenOrientation; } }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return EngineHost.supportsGyroscope; } }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The phone's gyroscope: a disabled one gives no new gravity or attitude, only what it last read.</summary>
	public sealed class Gyroscope
	{
		public bool enabled;
		public float updateInterval;
		private Vector3 lastGravity;
		private Quaternion lastAttitude = Quaternion.identity;
		public Vector3 gravity { get { if (enabled) lastGravity = EngineHost.gravity; return lastGravity; } }
		public Quaternion attitude { get { if (enabled) lastAttitude = EngineHost.attitude; return lastAttitude; } }
		public Vector3 userAcceleration { get { return EngineHost.userAcceleration; } }
	}

	public static class Input
	{
		private static readonly Gyroscope gyroscope = new Gyroscope();

		public static Gyroscope gyro { get { return gyroscope; } }
		public static int touchCount { get { return EngineHost.touches.Count; } }
		public static Touch GetTouch(int index) { return new Touch { position = EngineHost.touches[index] }; }

		/// <summary>The first touch while one is down, else where the last one was.</summary>
		public static Vector3 mousePosition { get { return EngineHost.pointer; } }

		public static DeviceOrientation deviceOrientation { get { return EngineHost.deviceOrientation; } }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		public static bool GetButtonUp(string buttonName) { return EngineHost.buttonsUp.Contains(buttonName); }

		/// <summary>Drops this frame's pending key and button input.</summary>
		public static void ResetInputAxes()
		{
			EngineHost.keysDown.Clear();
			EngineHost.buttonsUp.Clear();
		}
	}

	/// <summary>The immediate-mode GUI: a control answers the host's click of this frame.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return EngineHost.click.HasValue && position.Contains(EngineHost.click.Value);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!EngineHost.click.HasValue || !position.Contains(EngineHost.click.Value))
				return value;
			return leftValue + (EngineHost.click.Value.x - position.x) / position.width * (rightValue - leftValue);
		}

		public static void Label(Rect position, string text) { EngineHost.labels.Add(text); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) { values[key] = value; }

		/// <summary>Writes the keys to PlayerPrefs.txt in persistentDataPath, one key=value a line.</summary>
		public static void Save()
		{
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public static class Handheld
	{
		/// <summary>The phone plays the movie full screen; the stand-in keeps its path in EngineHost.moviePath.</summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Playing movie " + path);
			EngineHost.moviePath = path;
		}
	}

	/// <summary>An object of the phone's Java side: each call is logged and kept in EngineHost.javaCalls.</summary>
	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Record(methodName, args); }

		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T);
		}

		private void Record(string methodName, object[] args)
		{
			string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			Debug.Log("Java: " + call);
			EngineHost.javaCalls.Add(call);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
