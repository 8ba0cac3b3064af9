/*
 * Exposes native "ppysocial" plugin functions and Java-side calls made through Unity's Android JNI
 * helpers, alongside shared enums and delegates for ads and metrics. Init joins the config fields
 * into one key:value string and passes it to the native Init. Friends arrive as two parallel Java
 * arrays and achievements as a delimited string, and both are copied into small data classes.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public enum AdLocation
{
    TopLeft,
	TopCenter,
	TopRight,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum AdView
{
    ScoresStats,
    ThemeSelector,
    GameOver,
	MainMenu
}

public enum MetricAction
{
    StartApp,
    CloseApp
}

public delegate void MetricsServiceSuccessDelegate();
public delegate void MetricsServiceFailureDelegate();

public class PPY {
	[DllImport ("ppysocial")]
	public static extern void ShowPostNewsfeedDialog(string message, string uri);
	
	[DllImport ("ppysocial")]
	public static extern void ShowSocial(int id);
	
	[DllImport ("ppysocial")]
	public static extern void ShowChat();
	
	[DllImport ("ppysocial")]
	public static extern void ShowRecommendMyApp(string message);
			
	[DllImport ("ppysocial")]
	public static extern void SetScore(int score, string boardID);

	[DllImport ("ppysocial")]
	public static extern void UpdateScore(int score,string boardID);
	
	[DllImport ("ppysocial")]
	public static extern void ShowPayment(string name, string desc, int price ,string payload, string obj, string callback);
	
	/*
		Challenge Delegate
	*/
	[DllImport ("ppysocial")]
	public static extern void AddChallengeDelegate(string obj, string callback);
	
	[DllImport ("ppysocial")]
	public static extern void SendChallenge(int challengeID, int receiverID, string message, string payload, string obj, string callback);
	
	/// <summary>
	/// The sequence skips 10. CHALLENGE_SUCCESS and CHALLENGE_FAILED reuse 2 and 3, so they equal
	/// UI_PHOTO and UI_PMAIL by value.
	/// </summary>
	public static int UI_HOME = 0;
    public static int UI_FRIENDS = 1;
    public static int UI_PHOTO = 2;
    public static int UI_PMAIL = 3;
    public static int UI_AVATAR = 4;
    public static int UI_LEADERBOARD = 5;
	public static int UI_OFFLINE_LEADERBOARD = 6;
    public static int UI_INVITE  = 7;
    public static int UI_ACHIEVEMENT = 8;
	public static int UI_CIRCLE = 9;
	public static int UI_CHALLENGE = 11;
	public static int CHALLENGE_SUCCESS = 2;
	public static int CHALLENGE_FAILED = 3;

	private static string apiKey = "YOUR_PAPAYA_API_KEY";
	private static string chinaAPIKey = "";
	private static string SNSRegion = "GLOBAL";
	private static string timeToShowRegistration = "2";
	private static string billingChannels = "ALL";
	private static string LeaderboardVisible = "1";
	
	[DllImport ("ppysocial")]
    private static extern void Init(string config);
	public static void Init()
	{
		// Every pair, including the last, is followed by a semicolon, so the string ends with ';'.
		// The key is written chinaApiKey.
		string config = "apiKey:" + apiKey + ";chinaApiKey:" + chinaAPIKey + ";SNSRegion:" + SNSRegion + ";timeToShowRegistration:" + timeToShowRegistration + ";billingChannels:" + billingChannels + ";LeaderboardVisible:" + LeaderboardVisible + ";";
		Init(config);
	}
	
	[DllImport ("ppysocial")]
	public static extern void UpdateChallengeStatus(string recordID, int status,string obj, string callback);
	
public static void UnlockAchievement(int aid,string obj,string callback){
        AndroidJavaClass ppySocial = new AndroidJavaClass("com.papaya.social.PPYSocial");
        ppySocial.CallStatic("unlockAchievement",aid,obj,callback);
    }

    public static PPYUser[] GetFriends (){
			AndroidJavaClass ppySocial = new AndroidJavaClass("com.papaya.social.PPYSocial");
        // Element 0 of the returned list is read as an int array of ids, and element 1 as an
        // object array of names indexed in parallel.
        AndroidJavaObject list = ppySocial.CallStatic<AndroidJavaObject>("listFriends");
			AndroidJavaObject idArray = list.Call<AndroidJavaObject>("get", 0);
			IntPtr idArrayPtr = idArray.GetRawObject();
			int size = AndroidJNI.GetArrayLength(idArrayPtr);
			// At most 100 friends are returned. The name array is read up to the same size.
			if (size>100) {
				size = 100;
			}
			int[] ids = new int[size];
			
			AndroidJavaObject nameArray = list.Call<AndroidJavaObject>("get", 1);
			IntPtr nameArrayPtr = nameArray.GetRawObject();
			string[] names = new string [size];
			IntPtr[] nameRefs = new IntPtr[size];
			PPYUser[] friends = new PPYUser[size];
			for (int i=0; i<size; i++) {
				ids[i] = AndroidJNI.GetIntArrayElement(idArrayPtr, i);
				nameRefs[i] = AndroidJNI.GetObjectArrayElement(nameArrayPtr,i);
				names[i] = AndroidJNI.GetStringUTFChars(nameRefs[i]);
				// Each fetched element is a JNI local reference. Deleting it once the string is
				// copied keeps the loop from piling up local references.
				AndroidJNI.DeleteLocalRef(nameRefs[i]);
				PPYUser user = new PPYUser();
				user.id = ids[i];
				user.name = names[i];
				friends[i] = user;
			}
			
			return friends;
    }

    /// <summary>
    /// Parses "count;id,title,description,secret,unlock;...". For example,
    /// "1;7,First,Start,false,true" yields one achievement with id 7, secret false and unlock true.
    /// </summary>
    public static PPYAchievement[] ConvertAchievements(string message){
        string[] dataSource = message.Split(';');
        // The leading count, not the number of segments, sets how many entries are read. A count
        // above the segment count, or a non-numeric id, throws.
        int count = int.Parse(dataSource[0]);
        PPYAchievement[] list = new PPYAchievement[count];
        string[] fields;
        for(int i=0;i<count;i++){
            fields = dataSource[i + 1].Split(',');
            list[i] = new PPYAchievement();
            list[i].id = int.Parse(fields[0]);
            list[i].title = fields[1];
            list[i].description = fields[2];
            // Only the exact lowercase text "true" sets a flag, so "True" or "1" reads as false.
            list[i].secret = fields[3] == "true";
            list[i].unlock = fields[4] == "true";
        }
        return list;
    }

    public static void ListAchievements(string obj,string callback){
        AndroidJavaClass ppySocial = new AndroidJavaClass("com.papaya.social.PPYSocial");
        // Nothing is returned here. obj and callback are passed to the Java side.
        ppySocial.CallStatic("listAchievements",obj,callback);
    }
}

public class PPYUser {
	public int id;
	public string name;
}

public class PPYAchievement {
    public int id;
    public string title;
    public string description;
    public bool secret;
    public bool unlock;
}
