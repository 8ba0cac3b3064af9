using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json;

public class Configuration
{
	#region Settings
	
	public static bool isDebugging = false;
	
	/// <summary>
	/// The game server's base URL, ending in "/"; services add their end point to it.
	/// </summary>
	public static string GATEWAY = "http://localhost:8080/";
	public static string AppName = "Jumpy";
	public static string AppVersion = Store.BundleVersion;
	public static string DebugLogString = string.Empty;
	
	public static BundleID BundleID = BundleID.GooglePlay;
	public static Vector2 NativeResolution = new Vector2(480, 320);
	public static int MaxNameCharacters = 12;
	
	public static string PrefsShowTutorial = "showTutorial";
	private static string PrefsPlayerName = "playerName";
	private static string PrefsMusic = "music";
	private static string PrefsSoundFx = "soundFx";
	private static string PrefsLocalScores = "localScores";
	private static string PrefsLocalStats = "localStats";
	
	private static int MaxLocalScores = 30;
	
	/// <summary>
	/// Display name and unit of each stat, in the order of the Stats enum. Times are seconds, shown
	/// by the scores screen as days, hours, minutes and seconds ("hms").
	/// </summary>
	private static string[,] statLabels = {
		{ "Games played", "" },
		{ "Total play time", "hms" },
		{ "Last play time", "hms" },
		{ "Shortest play time", "hms" },
		{ "Longest play time", "hms" },
		{ "Best score", "points" },
		{ "Worst score", "points" },
		{ "Total points", "points" },
		{ "Highest level", "" },
		{ "Fire hats collected", "" },
		{ "Fire hats used", "" },
		{ "Landed in fire", "times" },
		{ "Fell into a ravine", "times" },
		{ "Most air time", "points" },
		{ "Jumps", "" },
		{ "Bees hit", "" },
		{ "Big pigs collected", "" },
		{ "Wings collected", "" },
		{ "Lives collected", "" },
		{ "Lives used", "" }
	};
	
	#endregion
	
	#region Device
	
	public static bool isDevice()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	public static string DeviceId
	{
		get { return iPhoneSettings.uniqueIdentifier; }
	}
	
	#endregion
	
	#region Player settings
	
	public static string playerName
	{
		get { return PlayerPrefs.GetString(PrefsPlayerName, "Player"); }
		set { PlayerPrefs.SetString(PrefsPlayerName, value); }
	}
	
	public static bool musicOn()
	{
		return PlayerPrefs.GetInt(PrefsMusic, 1) == 1;
	}
	
	public static void setMusic(bool on)
	{
		PlayerPrefs.SetInt(PrefsMusic, on ? 1 : 0);
	}
	
	public static void setSoundFx(bool on)
	{
		PlayerPrefs.SetInt(PrefsSoundFx, on ? 1 : 0);
	}
	
	#endregion
	
	#region Stats and scores
	
	/// <summary>
	/// A new table on every read: one row {key, name, value, unit} per stat, under the stat's name,
	/// with the saved value, or 0 where none was saved yet.
	/// </summary>
	public static Hashtable statsDictionary
	{
		get
		{
			Hashtable saved = new Hashtable();
			foreach (Hashtable row in loadList(PrefsLocalStats))
			{
				saved[row["key"].ToString()] = row["value"];
			}
			
			Hashtable stats = new Hashtable();
			foreach (Stats stat in Enum.GetValues(typeof(Stats)))
			{
				string key = stat.ToString();
				Hashtable row = new Hashtable();
				row["key"] = key;
				row["name"] = statLabels[(int) stat, 0];
				row["unit"] = statLabels[(int) stat, 1];
				row["value"] = saved.ContainsKey(key) ? saved[key] : 0;
				stats[key] = row;
			}
			return stats;
		}
	}
	
	/// <summary>
	/// Read: the stat rows in the order of the Stats enum. Written: saved as the local stats.
	/// </summary>
	public static ArrayList localStats
	{
		get
		{
			Hashtable stats = statsDictionary;
			ArrayList rows = new ArrayList();
			foreach (Stats stat in Enum.GetValues(typeof(Stats)))
			{
				rows.Add(stats[stat.ToString()]);
			}
			return rows;
		}
		set
		{
			PlayerPrefs.SetString(PrefsLocalStats, JsonConvert.SerializeObject(value));
		}
	}
	
	/// <summary>
	/// The saved {name, score} rows, best first.
	/// </summary>
	public static ArrayList localScores
	{
		get { return loadList(PrefsLocalScores); }
	}
	
	public delegate void CheckAndSubmitScoreDelegate();
	
	/// <summary>
	/// Keeps the score among the best local scores and sends it to the world board; del runs once
	/// the request has ended, whether it reached the server or not.
	/// </summary>
	public static void checkAndSubmitScores(int score, CheckAndSubmitScoreDelegate del)
	{
		Hashtable row = new Hashtable();
		row["name"] = playerName;
		row["score"] = score;
		
		ArrayList scores = localScores;
		scores.Add(row);
		scores.Sort(new ScoreComparerDesc());
		if (scores.Count > MaxLocalScores)
		{
			scores.RemoveRange(MaxLocalScores, scores.Count - MaxLocalScores);
		}
		PlayerPrefs.SetString(PrefsLocalScores, JsonConvert.SerializeObject(scores));
		
		SubmitScoreService service = new SubmitScoreService(playerName, score);
		service.Request(
			delegate() { del(); },
			delegate(string message) {
				Debugger.Log("score not submitted: " + message);
				del();
			}
		);
	}
	
	private static ArrayList loadList(string prefsKey)
	{
		return PlayerPrefs.HasKey(prefsKey) ? (ArrayList) BaseService.parseJson(PlayerPrefs.GetString(prefsKey)) : new ArrayList();
	}
	
	#endregion
	
	#region Text
	
	/// <summary>
	/// Thousands separated by commas: 1234567 gives "1,234,567".
	/// </summary>
	public static string formatScore(int score)
	{
		return score.ToString("#,0", CultureInfo.InvariantCulture);
	}
	
	public static GUIStyle style_whiteCentered() { return newStyle(Color.white, TextAnchor.MiddleCenter); }
	public static GUIStyle style_whiteNormal() { return newStyle(Color.white, TextAnchor.MiddleLeft); }
	public static GUIStyle style_blackNormal() { return newStyle(Color.black, TextAnchor.MiddleLeft); }
	public static GUIStyle style_blackCentered() { return newStyle(Color.black, TextAnchor.MiddleCenter); }
	public static GUIStyle style_blackRight() { return newStyle(Color.black, TextAnchor.MiddleRight); }
	
	private static GUIStyle newStyle(Color color, TextAnchor alignment)
	{
		GUIStyle style = new GUIStyle();
		style.normal.textColor = color;
		style.alignment = alignment;
		return style;
	}
	
	#endregion
}
