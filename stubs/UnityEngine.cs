// Stand-in for the Unity engine (namespace UnityEngine): only the members the game calls, run by
// EngineHost's frames instead of a player. It draws nothing; GUI calls are recorded for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component) target).gameObject;
			go.keepOnLoad = true;
		}

		public static void Destroy(Object target)
		{
			GameObject go = target as GameObject;
			// Removal happens at once here, unlike Unity, which destroys at the end of the current
			// frame.
			if (go != null) { EngineHost.objects.Remove(go); foreach (Component c in go.components) c.destroyed = true; }
			else ((Component) target).gameObject.components.Remove((Component) target);
			target.destroyed = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object) a == null || a.destroyed, bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
			EngineHost.objects.Add(this);
		}

		/// <summary>Runs the component's Awake at once, as Unity does.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			EngineHost.Invoke(c, "Awake");
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		public static GameObject Find(string name) { return EngineHost.objects.Find(o => o.name == name); }

		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, new object[0], options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { SendMessage(method, new object[] { value }, options); }

		private void SendMessage(string method, object[] args, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= EngineHost.Invoke(c, method, args);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
	}

	public class Transform : Component { public Vector3 position; }
	public class Collider : Component { }
	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// Only the name is kept; length, channels, frequency and stream are ignored, so the
			// clip holds no samples, unlike Unity's Create, which allocates them.
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only the flag changes and no sound plays; playOnAwake is never read, unlike Unity, which
		/// plays the clip on awake when that is set.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Pause acts as Stop here, with no play position kept to resume from as Unity does.
		/// </summary>
		public void Pause() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Font : Object { }
	public class GUISkin : Object { }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return "[" + x.ToString("0.#") + "," + y.ToString("0.#") + " " + width.ToString("0.#") + "x" + height.ToString("0.#") + "]"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	/// <summary>Only scaling, the one thing the game asks of GUI.matrix.</summary>
	public struct Matrix4x4
	{
		public float m00, m11;
		public static Matrix4x4 identity { get { return Scale(new Vector3(1, 1, 1)); } }
		public static Matrix4x4 Scale(Vector3 v) { return new Matrix4x4 { m00 = v.x, m11 = v.y }; }
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }
	public enum ScaleMode { ScaleAndCrop }
	public enum KeyCode { Escape, Menu }
	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public enum TouchScreenKeyboardType { ASCIICapable }
	public enum RuntimePlatform { LinuxEditor, IPhonePlayer, Android }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	public class TouchScreenKeyboard
	{
		public string text;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			EngineHost.keyboard = new TouchScreenKeyboard { text = text };
			return EngineHost.keyboard;
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.heldKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.pressedKeys.Contains(key); }
		public static Touch[] touches { get { return EngineHost.touches; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Always the fixed frame step of 0.02 seconds, unlike Unity, which gives the measured time
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 320 that callers may overwrite, unlike Unity, where these are read-only
		/// and give the real screen size.
		/// </summary>
		public static int width = 480, height = 320;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		/// <summary>
		/// Prints the address instead of opening it, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("OpenURL: " + url); }
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	/// <summary>The device's name, model and id: this machine stands in for it.</summary>
	public static class iPhoneSettings
	{
		public static string name { get { return Environment.MachineName; } }
		/// <summary>
		/// A fixed text, unlike Unity, which gives the device's model.
		/// </summary>
		public static string model { get { return "stand-in device"; } }
		/// <summary>
		/// A new GUID each process, so the id changes on every run, unlike a device's, which stays
		/// the same.
		/// </summary>
		public static readonly string uniqueIdentifier = Guid.NewGuid().ToString("N");
	}

	/// <summary>Kept in memory for the life of the process (or until EngineHost.Reset).</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int) v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string) v : defaultValue; }
	}

	/// <summary>Files under Resources/ beside the binaries: PNGs load as textures, sounds as clips.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object asset;
				if (file.EndsWith(".png"))
				{
					byte[] png = File.ReadAllBytes(file);
					asset = new Texture { width = BigEndian(png, 16), height = BigEndian(png, 20) };
				}
				else asset = new AudioClip();
				asset.name = Path.GetFileNameWithoutExtension(file);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		private static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		/// <summary>
		/// An empty body here; Unity frees assets no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class Mathf
	{
		public static float Sqrt(float f) { return (float) Math.Sqrt(f); }
		public static float Lerp(float a, float b, float t) { t = t < 0 ? 0 : t > 1 ? 1 : t; return a + (b - a) * t; }
		public static int FloorToInt(float f) { return (int) Math.Floor(f); }
		public static int CeilToInt(float f) { return (int) Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int) Math.Round(f); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	/// <summary>Real HTTP, done when the request is made, so the coroutine resumes on the next frame.</summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string text = "", error;
		public bool isDone { get { return true; } }

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!answer.IsSuccessStatusCode) error = (int) answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
