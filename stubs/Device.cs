// Stand-in for the Android device: Unity's Java bridge (AndroidJavaClass, AndroidJavaObject,
// AndroidJNI) calling, by name, C# classes registered under a Java class name (an unknown class
// throws, as on a device without that plug-in); the Java side's offer service and Papaya's
// PPYSocial; and DeviceStandIn, which the host calls to play on the "device".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal object target;
		internal AndroidJavaObject(object target) { this.target = target; }
		public T Call<T>(string methodName, params object[] args) { return JavaBridge.Wrap<T>(JavaBridge.Invoke(target, methodName, args)); }
		public IntPtr GetRawObject() { return JavaBridge.Handle(target); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(JavaBridge.Find(className)) { }
		public void CallStatic(string methodName, params object[] args) { JavaBridge.Invoke(target, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return JavaBridge.Wrap<T>(JavaBridge.Invoke(target, methodName, args)); }
	}

	public static class AndroidJNI
	{
		public static int GetArrayLength(IntPtr array) { return ((Array) JavaBridge.handles[(int) array]).Length; }
		public static int GetIntArrayElement(IntPtr array, int index) { return ((int[]) JavaBridge.handles[(int) array])[index]; }
		public static string GetStringUTFChars(IntPtr str) { return (string) JavaBridge.handles[(int) str]; }
		public static void DeleteLocalRef(IntPtr obj) { JavaBridge.localRefs.Remove((int) obj); }

		/// <summary>A new local reference; as on a device, the main thread holds at most 512 of them.</summary>
		public static IntPtr GetObjectArrayElement(IntPtr array, int index)
		{
			IntPtr handle = JavaBridge.Handle(((Array) JavaBridge.handles[(int) array]).GetValue(index));
			JavaBridge.localRefs.Add((int) handle);
			if (JavaBridge.localRefs.Count > 512) throw new Exception("JNI ERROR (app bug): local reference table overflow (max=512)");
			return handle;
		}
	}

	public static class JavaBridge
	{
		internal static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
		internal static readonly List<object> handles = new List<object> { null };
		internal static readonly HashSet<int> localRefs = new HashSet<int>();

		internal static Type Find(string className)
		{
			Type type;
			if (!classes.TryGetValue(className, out type)) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		internal static object Invoke(object target, string methodName, object[] args)
		{
			Type type = target as Type ?? target.GetType();
			MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) throw new Exception("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
			try { return method.Invoke(target is Type ? null : target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		internal static T Wrap<T>(object result) { return (T) (typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(result) : result); }

		internal static IntPtr Handle(object value) { handles.Add(value); return (IntPtr) (handles.Count - 1); }
	}

	/// <summary>A java.util.List as the Java side hands it back.</summary>
	public class JavaList
	{
		private readonly object[] items;
		public JavaList(params object[] items) { this.items = items; }
		public object get(int index) { return items[index]; }
	}

	/// <summary>The offer service's Java plug-in: holds the hearts balance and answers by sending
	/// the callback methods to the GameObject named at connect.</summary>
	public static class OfferServiceStandIn
	{
		private static string callbackObject;
		private static int balance;

		internal static void Reset() { callbackObject = null; balance = 0; }

		public static void requestTapjoyConnect(string gameObjectName) { callbackObject = gameObjectName; EngineHost.Print("[offer service] connected for " + gameObjectName); }
		public static void getTapPoints() { Answer("getUpdatePoints", balance); }
		public static void awardTapPoints(int amount) { balance += amount; Answer("getAwardPointsResponse", balance); }
		public static void showOffers() { EngineHost.Print("[offer service] offer wall shown"); }
		public static void actionComplete(string actionId) { EngineHost.Print("[offer service] action complete: " + actionId); }
		public static void shutDown() { EngineHost.Print("[offer service] shut down"); }

		public static void spendTapPoints(int amount)
		{
			if (amount > balance) { EngineHost.UnitySendMessage(callbackObject, "getSpendPointsResponseFailed", "Balance too low"); return; }
			balance -= amount;
			Answer("getSpendPointsResponse", balance);
		}

		/// <summary>The player completes an offer (the example's "earn N").</summary>
		public static void earn(int amount)
		{
			balance += amount;
			Answer("earnedTapPoints", amount);
		}

		private static void Answer(string method, int value) { EngineHost.UnitySendMessage(callbackObject, method, value.ToString()); }
	}

	/// <summary>Papaya's PPYSocial: a friends list (empty unless a caller adds to it) and
	/// achievements, answered to the named callback in the "count;id,title,description,secret,unlock;" form.</summary>
	public static class PPYSocialStandIn
	{
		private static readonly List<int> friendIds = new List<int>();
		private static readonly List<string> friendNames = new List<string>();
		private static readonly List<string[]> achievements = new List<string[]>();

		internal static void Reset() { friendIds.Clear(); friendNames.Clear(); achievements.Clear(); }

		public static void AddFriend(int id, string name) { friendIds.Add(id); friendNames.Add(name); }
		public static void AddAchievement(int id, string title, string description, bool secret)
		{
			achievements.Add(new[] { id.ToString(), title, description, secret ? "true" : "false", "false" });
		}

		public static JavaList listFriends() { return new JavaList(friendIds.ToArray(), friendNames.ToArray()); }

		public static void unlockAchievement(int aid, string obj, string callback)
		{
			string[] achievement = achievements.FirstOrDefault(a => a[0] == aid.ToString());
			if (achievement != null) achievement[4] = "true";
			EngineHost.UnitySendMessage(obj, callback, achievement != null ? "true" : "false");
		}

		public static void listAchievements(string obj, string callback)
		{
			EngineHost.UnitySendMessage(obj, callback, achievements.Count + ";" + string.Join(";", achievements.Select(a => string.Join(",", a))));
		}
	}

	public static class DeviceStandIn
	{
		public delegate void NativePrinter(string line);
		private static readonly NativePrinter printer = EngineHost.Print;

		[DllImport("nativebridge", EntryPoint = "SetPrinter")] private static extern void SetBridgePrinter(NativePrinter print);
		[DllImport("ppysocial", EntryPoint = "SetPrinter")] private static extern void SetSocialPrinter(NativePrinter print);

		/// <summary>Android from now on (after EngineHost.Reset): the Java plug-ins are there, fresh,
		/// and the native libraries print through EngineHost.Print.</summary>
		public static void Start()
		{
			EngineHost.Platform = RuntimePlatform.Android;
			OfferServiceStandIn.Reset();
			PPYSocialStandIn.Reset();
			JavaBridge.classes["com.tapjoy.TapjoyConnect"] = typeof(OfferServiceStandIn);
			JavaBridge.classes["com.papaya.social.PPYSocial"] = typeof(PPYSocialStandIn);
			SetBridgePrinter(printer);
			SetSocialPrinter(printer);
		}
	}
}
