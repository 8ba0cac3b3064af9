// Host-facing part of the engine stand-in (not Unity API): what a player would do around the game's
// scripts. It loads scenes from registered builders, runs frames (Start, FixedUpdate, Update,
// coroutines, OnGUI, end of frame), feeds clicks, keys, touches and focus, delivers messages sent
// from the Java side, and keeps the list of what the last frame drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Drawn
	{
		public string Kind, Text;
		public Rect Rect;
		public bool Enabled;
		public override string ToString() { return Kind.PadRight(8) + Rect + " \"" + Text + "\"" + (Enabled ? "" : " (disabled)"); }
	}

	public static class EngineHost
	{
		public const float FrameTime = 0.02f;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxEditor;
		/// <summary>When true, Debug.Log and the stand-ins' prints also go to the console.</summary>
		public static bool Echo = true;
		public static readonly List<string> Output = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static List<Drawn> Drawn = new List<Drawn>();
		public static string LoadedLevel;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];
		internal static TouchScreenKeyboard keyboard;
		internal static Stack<Vector2> scrollOffsets = new Stack<Vector2>();

		private class Routine { public MonoBehaviour owner; public IEnumerator it; public object wait; public int readyFrame; public float readyTime; public bool done; }

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static List<Routine> routines = new List<Routine>();
		private static readonly Queue<Touch[]> touchQueue = new Queue<Touch[]>();
		private static readonly Queue<string[]> messages = new Queue<string[]>();
		private static List<Drawn> drawing = new List<Drawn>();
		private static string pendingLevel;
		private static Vector2? click;
		private static int frame;

		public static void Print(string line)
		{
			lock (Output) Output.Add(line);
			if (Echo) { Console.WriteLine(line); Console.Out.Flush(); }
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>As Application.LoadLevel: the scene changes at the start of the next frame.</summary>
		public static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>A new process: no objects, prefs, time, input or output (the scenes stay).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			routines.Clear(); touchQueue.Clear(); messages.Clear(); heldKeys.Clear(); pressedKeys.Clear();
			PlayerPrefs.values.Clear(); JavaBridge.classes.Clear(); JavaBridge.localRefs.Clear(); Output.Clear(); Errors.Clear(); Drawn.Clear();
			keyboard = null; pendingLevel = null; LoadedLevel = null; click = null;
			frame = 0; Time.time = 0; Platform = RuntimePlatform.LinuxEditor;
		}

		public static void Frame()
		{
			frame++;
			Time.time = frame * FrameTime;
			if (pendingLevel != null)
			{
				foreach (GameObject go in objects.ToArray()) if (!go.keepOnLoad) Object.Destroy(go);
				LoadedLevel = pendingLevel;
				pendingLevel = null;
				scenes[LoadedLevel]();
			}
			touches = touchQueue.Count > 0 ? touchQueue.Dequeue() : new Touch[0];
			lock (messages)
				while (messages.Count > 0)
				{
					string[] m = messages.Dequeue();
					GameObject target = GameObject.Find(m[0]);
					if (target == null) Print("UnitySendMessage: no GameObject " + m[0]);
					else target.SendMessage(m[1], m[2], SendMessageOptions.RequireReceiver);
				}
			foreach (MonoBehaviour b in Behaviours(false)) { b.started = true; Invoke(b, "Start"); }
			Broadcast("FixedUpdate");
			Broadcast("Update");
			foreach (Routine r in routines.ToArray())
				if (!(r.wait is WaitForEndOfFrame) && frame >= r.readyFrame && Time.time >= r.readyTime - 0.0001f) Step(r);
			drawing = new List<Drawn>();
			GUI.matrix = Matrix4x4.identity;
			GUI.enabled = true;
			Broadcast("OnGUI");
			Drawn = drawing;
			click = null;
			pressedKeys.Clear();
			foreach (Routine r in routines.ToArray()) if (r.wait is WaitForEndOfFrame) Step(r);
			routines.RemoveAll(r => r.done);
		}

		public static void RunSeconds(float seconds) { for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame(); }

		/// <summary>A tap at a screen point: the first enabled button drawn over it next frame takes it.</summary>
		public static void Click(float x, float y) { click = new Vector2(x, y); }

		/// <summary>Taps the middle of the first button the last frame drew with this texture name or text.</summary>
		public static bool Click(string label)
		{
			Drawn button = Drawn.FirstOrDefault(d => d.Kind == "Button" && d.Text == label);
			if (button != null) Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
			return button != null;
		}

		/// <summary>Puts a key down (it reads as pressed on the next frame only) or lifts it.</summary>
		public static void HoldKey(KeyCode key, bool held) { if (!held) heldKeys.Remove(key); else if (heldKeys.Add(key)) pressedKeys.Add(key); }

		/// <summary>A finger put down, moved by dy (upwards positive, as in Unity) and lifted, over three frames.</summary>
		public static void Drag(float dy)
		{
			touchQueue.Enqueue(new[] { new Touch { phase = TouchPhase.Began, deltaTime = FrameTime } });
			touchQueue.Enqueue(new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, dy), deltaTime = FrameTime } });
			touchQueue.Enqueue(new[] { new Touch { phase = TouchPhase.Ended, deltaTime = FrameTime } });
		}

		/// <summary>Text typed into the open on-screen keyboard; false when none is open.</summary>
		public static bool Type(string text)
		{
			if (keyboard != null) keyboard.text = text;
			return keyboard != null;
		}

		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }
		public static void Quit() { Broadcast("OnApplicationQuit"); }

		/// <summary>The named object enters a trigger collider carrying this tag (e.g. "Fire").</summary>
		public static void Trigger(string objectName, string tag)
		{
			GameObject other = new GameObject(tag) { tag = tag };
			Collider collider = (Collider) other.AddComponent(typeof(Collider));
			GameObject.Find(objectName).SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
			Object.Destroy(other);
		}

		/// <summary>As the Java side's UnityPlayer.UnitySendMessage: delivered at the next frame.</summary>
		public static void UnitySendMessage(string gameObject, string method, string message)
		{
			lock (messages) messages.Enqueue(new[] { gameObject, method, message });
		}

		public static string ScreenText()
		{
			StringBuilder text = new StringBuilder("=== " + LoadedLevel + " ===\n");
			foreach (Drawn d in Drawn) text.Append(d).Append('\n');
			return text.ToString();
		}

		internal static bool Draw(string kind, Rect r, string text)
		{
			foreach (Vector2 offset in scrollOffsets) { r.x += offset.x; r.y += offset.y; }
			r = new Rect(r.x * GUI.matrix.m00, r.y * GUI.matrix.m11, r.width * GUI.matrix.m00, r.height * GUI.matrix.m11);
			drawing.Add(new Drawn { Kind = kind, Rect = r, Text = text, Enabled = GUI.enabled });
			if (kind != "Button" || !GUI.enabled || click == null || !r.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		/// <summary>Calls a message method by name (any visibility, on the class or its bases).</summary>
		internal static bool Invoke(Component c, string method, params object[] args)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == method && m.GetParameters().Length == args.Length)
					{
						try { m.Invoke(c, args); }
						catch (TargetInvocationException e) { Report(e.InnerException); }
						return true;
					}
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		private static void Step(Routine r)
		{
			if (r.done || r.owner.destroyed) { r.done = true; return; }
			try { r.done = !r.it.MoveNext(); }
			catch (Exception e) { Report(e); r.done = true; }
			if (r.done) return;
			r.wait = r.it.Current;
			r.readyFrame = frame + 1;
			WaitForSeconds seconds = r.wait as WaitForSeconds;
			r.readyTime = seconds == null ? 0 : Time.time + seconds.seconds;
		}

		private static void Report(Exception e)
		{
			Errors.Add(e);
			Print("Exception: " + e);
		}

		private static List<MonoBehaviour> Behaviours(bool started)
		{
			return objects.ToArray().SelectMany(o => o.components).OfType<MonoBehaviour>()
				.Where(b => b.enabled && !b.destroyed && b.started == started).ToList();
		}

		private static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours(true)) if (!b.destroyed) Invoke(b, method, args);
		}
	}
}
