// Stand-ins for two plug-ins the game calls: iTween (only AudioTo, a volume tween) and Heyzap's
// check-in (printed).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic }

	private AudioSource source;
	private float from, to, time, elapsed;
	private string oncomplete;
	private GameObject oncompletetarget;

	/// <summary>Moves the volume of "audiosource" (else the target's AudioSource) to "volume" over
	/// "time" seconds, easing out, then sends "oncomplete" to "oncompletetarget".</summary>
	public static void AudioTo(GameObject target, Hashtable args)
	{
		iTween tween = (iTween) target.AddComponent(typeof(iTween));
		tween.source = (AudioSource) (args["audiosource"] ?? target.GetComponent(typeof(AudioSource)));
		tween.from = tween.source.volume;
		tween.to = (float) args["volume"];
		tween.time = (float) args["time"];
		tween.oncomplete = (string) args["oncomplete"];
		tween.oncompletetarget = (GameObject) (args["oncompletetarget"] ?? target);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed >= time ? 1f : elapsed / time;
		source.volume = from + (to - from) * (1f - (1f - t) * (1f - t) * (1f - t));
		if (t < 1f) return;
		Destroy(this);
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}
}

public class HeyzapLib
{
	public static void checkin() { EngineHost.Print("[heyzap] checkin"); }
	public static void checkin(string message) { EngineHost.Print("[heyzap] checkin: " + message); }
}
