/*
 * Supplies the event name strings passed to analytics logging: fixed names for buttons and store
 * items, and methods that build names with a level or mode embedded.
 */
using UnityEngine;

public class FlurryEvent
{
	// FLURRY EVENTS
	public static string BTN_PLAY = "BTN_PLAY";
	public static string BTN_SCORE = "BTN_SCORE";
	public static string BTN_SOUND = "BTN_SOUND";
	public static string BTN_CONTINUE = "BTN_CONTINUE";
	public static string BTN_MENU = "BTN_MENU";
	
	/// <summary>
	/// A level of 3 yields "LOST_IN_LEVEL(3)", so each level is logged as a distinct event name.
	/// </summary>
	public static string LOST_IN_LEVEL(int level)
	{
		return "LOST_IN_LEVEL(" + level + ")";
	}
	
	/// <summary>
	/// The mode is appended by its enum name, so Arctic gives "BTN_PRESS_(Arctic)".
	/// </summary>
	public static string BTN_PRESS(PigrushMode mode)
	{
		return "BTN_PRESS_(" + mode + ")";
	}
	
	public static string BTN_PLAY_AGAIN(PigrushMode mode)
	{
		return "BTN_PLAY AGAIN_(" + mode + ")";
	}
	
	public static string BTN_RESTART(PigrushMode mode)
	{
		return "BTN_RESTART_(" + mode + ")";
	}
				
	// STORE MENU EVENTS
	public static string BTN_HEARTS = "BTN_HEARTS";
	
	public static string BTN_10HEARTS = "BTN_10HEARTS";
	public static string BTN_50HEARTS = "BTN_50HEARTS";
	public static string BTN_100HEARTS = "BTN_100HEARTS";
	public static string BTN_500HEARTS = "BTN_500HEARTS";
	public static string BTN_5000HEARTS = "BTN_5000HEARTS";
	
	public static string BTN_REMOVEADS = "BTN_REMOVEADS";
	public static string BTN_FREEHEARTS = "BTN_FREEHEARTS";
}
