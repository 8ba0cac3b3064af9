/*
 * Shows a high-score screen with two sections: local, which holds your own sorted scores or your
 * stats, and world, which holds daily, weekly or all-time lists fetched from HighScoreService.
 * OnGUI draws the bottom tab strip, which draws the chosen top tab, which draws a single scroll
 * list. The list renderers share scrollPos and hsScrollPos with the touch handlers and Update,
 * which ease the view toward toY. A world list is fetched the first time its tab is drawn while
 * the list is still null: a coroutine locks the UI and shows loading, and the service callbacks
 * either store the result or show an alert, then unlock. Escape or the menu button locks the UI
 * and loads the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighScoreUI : BaseUI 
{
	internal Texture bg_hscore;
	internal Texture bt_menu ;
	internal Texture bt_leaderboard;
	internal Texture txr_singlePlayer;
	internal Texture txr_multiplayer;
	internal Texture txr_cumulative;
	
	internal Texture LocalTab1;
	internal Texture LocalTab2;
	internal Texture BottomTab1;
	internal Texture BottomTab2;
	internal Texture WorldTab1;
	internal Texture WorldTab2;
	internal Texture WorldTab3;
	
	/// <summary>
	/// Offset handed to GUI.BeginScrollView on each pass; updateScrollView writes the eased value
	/// here and resetScrollPosition sets it to zero.
	/// </summary>
	private Vector2 scrollPos = new Vector2(0,0);
	/// <summary>
	/// Offset returned by BeginScrollView, so it includes any drag made inside the view; the touch
	/// handlers and updateScrollView start from it.
	/// </summary>
	private Vector2 hsScrollPos;
	/// <summary>
	/// While true, Update calls updateScrollView on each frame to ease toward toY.
	/// </summary>
	private bool scrolling = false;
	private Vector2 lastLevelScrollPos;
	/// <summary>
	/// Starts false, so the first Update aims the scroll at lastLevelScrollPos.y and turns easing
	/// on; after that it stays true.
	/// </summary>
	private bool isScrollPosLastLevel = false;
	/// <summary>
	/// fromY is the start of each eased step, and toY is the target set by touch movement or by the
	/// first Update.
	/// </summary>
	private float fromY;
	private float toY;
	
	private GUIStyle normalWhite;
	private GUIStyle normalBlack;
	private GUIStyle rightBlack;
	private GUIStyle bigCenterBlack;
	
	// Scores
	private ArrayList localScores;
	/// <summary>
	/// Each row is a Hashtable with name, unit and value keys, read by renderStats.
	/// </summary>
	private ArrayList localStats;

	/// <summary>
	/// Each list stays null until its service call succeeds, and a null list makes
	/// renderScoresWorld request it.
	/// </summary>
	private ArrayList worldDaily;
	private ArrayList worldWeekly;
	private ArrayList worldAlltime;
	
	/// <summary>
	/// Set once a list's fetch has been started; nothing in this class resets them, so each list is
	/// requested at most once per screen instance.
	/// </summary>
	private bool dailyRequested, weeklyRequested, alltimeRequested;
	public enum BottomTabSelection
	{
		local, world
	}
	public enum LocalTabSelection
	{
		scores, stats
	}
	public enum WorldTabSelection
	{
		daily, weekly, alltime
	}
	/// <summary>
	/// Defaults open the local scores list, and the world section opens on daily.
	/// </summary>
	private BottomTabSelection bottomTabSelection = BottomTabSelection.local;
	private LocalTabSelection localTabSelection = LocalTabSelection.scores;
	private WorldTabSelection worldTabSelection = WorldTabSelection.daily;

	/// <summary>
	/// Matches the getWorld* coroutines, so renderScoresWorld can start whichever one belongs to
	/// the current tab.
	/// </summary>
	private delegate IEnumerator RequestScoreDelegate();

	/// <summary>
	/// Loads base textures first, then this screen's textures from Resources under uiAssetsPath; a
	/// missing asset comes back null and the as cast keeps it null.
	/// </summary>
	public override void LoadTextures()
	{
		base.LoadTextures();
		
		bg_hscore = Resources.Load(uiAssetsPath + "/bg_hscore") as Texture;	
		bt_menu = Resources.Load(uiAssetsPath + "/bt_menu") as Texture;
		bt_leaderboard = Resources.Load(uiAssetsPath + "/score-leaderboard-bt") as Texture;
		
		txr_singlePlayer = Resources.Load(uiAssetsPath + "/txr_bt_singleplayer") as Texture;	
		txr_multiplayer = Resources.Load(uiAssetsPath + "/txr_bt_multiplayer") as Texture;	
		txr_cumulative = Resources.Load(uiAssetsPath + "/txr_bt_cumulative_score") as Texture;	
		
		LocalTab1 = Resources.Load(uiAssetsPath + "/scoreLocalTab1") as Texture;
		LocalTab2 = Resources.Load(uiAssetsPath + "/scoreLocalTab2") as Texture;
		BottomTab1 = Resources.Load(uiAssetsPath + "/scoresBottomTab1") as Texture;
		BottomTab2 = Resources.Load(uiAssetsPath + "/scoresBottomTab2") as Texture;
		WorldTab1 = Resources.Load(uiAssetsPath + "/scoresWorldTab1") as Texture;
		WorldTab2 = Resources.Load(uiAssetsPath + "/scoresWorldTab2") as Texture;
		WorldTab3 = Resources.Load(uiAssetsPath + "/scoresWorldTab3") as Texture;
	}
	
	/// <summary>
	/// Builds the four label styles from Configuration factories and gives each the depot font at
	/// size 19; names are drawn in black, scores and values in white.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		normalWhite = Configuration.style_whiteNormal();
		normalWhite.font = depot;
		normalWhite.fontSize = 19;
		
		normalBlack = Configuration.style_blackNormal();
		normalBlack.font = depot;
		normalBlack.fontSize = 19;

		bigCenterBlack = Configuration.style_blackCentered();
		bigCenterBlack.font = depot;
		bigCenterBlack.fontSize = 19;

		rightBlack = Configuration.style_blackRight();
		rightBlack.font = depot;
		rightBlack.fontSize = 19;
	}
	
	// Use this for initialization
	void Start ()
	{
		AndroidNativeInterface.HideAdCall();
		AssetManager.LoadedFlags = new Hashtable();
		localScores = Configuration.localScores;
		// Sorts the shared Configuration list in place with ScoreComparerDesc; rows are drawn in
		// this order with ranks counting from 1.
		localScores.Sort(new ScoreComparerDesc());

		localStats = Configuration.localStats;
		
		// Only the RDGoogle bundle caches an interstitial under the main_menu key.
		if(Configuration.BundleID == BundleID.RDGoogle)
		{
			AndroidNativeInterface.CacheInterstitialCall("main_menu");
		}
	}
	
	/// <summary>
	/// Sends each touch to a handler by its phase; stationary touches are ignored.
	/// </summary>
	void FixedUpdate()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
				touchBegin(touch);
			else if (touch.phase == TouchPhase.Moved)
				touchMove(touch);
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				touchEnd(touch);
		}
	}
	
	void Update()
	{
		if(scrolling)
			updateScrollView();
		
		// Runs a single time: on the first frame it aims the scroll at lastLevelScrollPos.y and
		// starts easing.
		if(!isScrollPosLastLevel)
		{
			isScrollPosLastLevel = true;
			toY = lastLevelScrollPos.y;
			
			scrolling = true;			
		}		
		
		// GetKeyDown is true only on the frame the key goes down, so a held key loads the menu
		// once.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			this.disableUI();
			this.showLoading();
			Debugger.Log("Loading main menu");
			ViewManager.getInstance().LoadMainMenu();
		}
	}
	
	void touchBegin(Touch evt)
	{
	}
	
	void touchMove(Touch evt)
	{
		// Target is the current offset plus the finger delta scaled by sqrt(5 + deltaTime); a 10
		// px move over 0.02 s gives 10 × 2.24 ≈ 22.4 px.
		toY = hsScrollPos.y + evt.deltaPosition.y * Mathf.Sqrt (5 + evt.deltaTime);
		scrolling = true;
	}
	
	void touchEnd(Touch evt)
	{
		// Recomputes the target from the last delta but leaves scrolling unchanged, so easing goes
		// on if it was running.
		toY = hsScrollPos.y + evt.deltaPosition.y * Mathf.Sqrt (5 + evt.deltaTime);
	}		
	
	/// <summary>
	/// Same target formula as the touch handlers, returned instead of stored.
	/// </summary>
	float calcScrollYEndPosition(Touch evt)
	{
		return hsScrollPos.y + evt.deltaPosition.y * Mathf.Sqrt (5 + evt.deltaTime);
	}
	
	/// <summary>
	/// Each frame covers Time.deltaTime × 5 of the remaining distance, about 8% at 60 fps, so going
	/// from 0 to 100 the first step lands near 8.3. Easing stops when the offset BeginScrollView
	/// reports equals the requested one exactly.
	/// </summary>
	private void updateScrollView()
	{
		fromY = hsScrollPos.y;
		scrollPos = new Vector2(0,Mathf.Lerp(fromY, toY, Time.deltaTime * 5));
		
		if(hsScrollPos.Equals(scrollPos))
			scrolling = false;
	}

	/// <summary>
	/// Locks the UI, shows loading and waits 0.1 s before the request. On success the stored list
	/// is drawn by the next OnGUI pass; on failure the UI is unlocked and the message is shown.
	/// </summary>
	private IEnumerator getWorldDaily()
	{
		this.disableUI();
		this.showLoading();
		yield return new WaitForSeconds(0.1f);
		
		HighScoreService service = new HighScoreService(HighScoreService.GlobalScoreType.daily);		
		service.Request(
			delegate(ArrayList result)
			{
				worldDaily = result;
				
				this.enableUI();
				this.hideLoading();
			},
			delegate(string message)
			{
				this.enableUI();
				this.hideLoading();
				
				this.showAlert(message);
			}
		);
	}
	
	/// <summary>
	/// Same flow as getWorldDaily, for the weekly list.
	/// </summary>
	private IEnumerator getWorldWeekly()
	{
		this.disableUI();
		this.showLoading();
		yield return new WaitForSeconds(0.1f);

		HighScoreService service = new HighScoreService(HighScoreService.GlobalScoreType.weekly);		
		service.Request(
			delegate(ArrayList result)
			{
				worldWeekly = result;
				
				this.enableUI();
				this.hideLoading();
			},
			delegate(string message)
			{
				this.enableUI();
				this.hideLoading();
				
				this.showAlert(message);
			}
		);
	}
	
	/// <summary>
	/// Same flow as getWorldDaily, for the all-time list.
	/// </summary>
	private IEnumerator getWorldAlltime()
	{
		this.disableUI();
		this.showLoading();
		yield return new WaitForSeconds(0.1f);

		HighScoreService service = new HighScoreService(HighScoreService.GlobalScoreType.alltime);		
		service.Request(
			delegate(ArrayList result)
			{
				worldAlltime = result;
				
				this.enableUI();
				this.hideLoading();
			},
			delegate(string message)
			{
				this.enableUI();
				this.hideLoading();
				
				this.showAlert(message);
			}
		);
	}

	/// <summary>
	/// Draws the full-screen background outside the resize block, then everything else between
	/// BeginUIResizing and EndUIResizing; base.OnGUI runs last, so what it draws lies on top.
	/// </summary>
	public override void OnGUI ()  
	{		
		GUI.skin = guiSkin;
		GUI.DrawTexture(new Rect(0 , 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);
		
		this.BeginUIResizing();
		// Background 
		GUI.Box(new Rect(0, 0, 480, 320), bg_hscore);
		
		// Tabs
		this.renderBottomTab();
			
		// Same exit path as the Escape key, routed through UIClickManaged.
		if( GUI.Button(new Rect(5, 5, 81, 42),bt_menu))
		{
			this.UIClickManaged(delegate
			{
				this.disableUI();
				this.showLoading();
				
				Debugger.Log("Loading main menu");
				ViewManager.getInstance().LoadMainMenu();
			});		
		}
		
		this.EndUIResizing();
		
		base.OnGUI();
	}
	
	/// <summary>
	/// Draws the chosen section's content first, then its strip image at y 229, then two invisible
	/// buttons over the strip that switch section. Each switch zeroes the scroll, so the new list
	/// starts at the top.
	/// </summary>
	private void renderBottomTab()
	{
		Texture bottomTabTexture;
		switch(bottomTabSelection)
		{
		case BottomTabSelection.local:
			bottomTabTexture = BottomTab1;
			this.renderLocalTopTab();
			break;
		case BottomTabSelection.world:
			bottomTabTexture = BottomTab2;
			this.renderWorldTopTab();
			break;
		default:
			throw new System.Exception("no case for bottom tab selection");
		}
		
		GUI.Box(new Rect(0, 229, bottomTabTexture.width, bottomTabTexture.height), bottomTabTexture);
			
		
		if( GUI.Button(new Rect (375,240,96,32), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				bottomTabSelection = BottomTabSelection.local;
			});
		}
		
		if( GUI.Button(new Rect(375,280,96,32), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				bottomTabSelection = BottomTabSelection.world;
			});
		}
	}
	
	/// <summary>
	/// Same pattern for the local section: the list first, then the strip at y 47, then invisible
	/// buttons at x 71 and 160 that pick scores or stats.
	/// </summary>
	private void renderLocalTopTab()
	{
		Texture topTabTexture;
		switch(localTabSelection)
		{
		case LocalTabSelection.scores:
			topTabTexture = LocalTab1;
			this.renderScoresLocal();
			break;
		case LocalTabSelection.stats:
			topTabTexture = LocalTab2;
			this.renderStats();
			break;
		default:
			throw new System.Exception("no case for local tab selection");
		}
		
		GUI.Box(new Rect(0, 47, topTabTexture.width, topTabTexture.height), topTabTexture);

		if( GUI.Button(new Rect (71,51,88,28), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				localTabSelection = LocalTabSelection.scores;
			});
		}
		
		if( GUI.Button(new Rect(160,51,88,28), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				localTabSelection = LocalTabSelection.stats;
			});
		}
	}
	
	/// <summary>
	/// Each list is passed with its own requested flag by ref so renderScoresWorld can set it;
	/// buttons at x 71, 160 and 249 choose daily, weekly or all-time.
	/// </summary>
	private void renderWorldTopTab()
	{
		Texture topTabTexture;
		switch(worldTabSelection)
		{
		case WorldTabSelection.daily:
			topTabTexture = WorldTab1;
			this.renderScoresWorld(worldDaily, ref dailyRequested, getWorldDaily);
			break;
		case WorldTabSelection.weekly:
			topTabTexture = WorldTab2;
			this.renderScoresWorld(worldWeekly, ref weeklyRequested, getWorldWeekly);
			break;
		case WorldTabSelection.alltime:
			topTabTexture = WorldTab3;
			this.renderScoresWorld(worldAlltime, ref alltimeRequested, getWorldAlltime);
			break;
		default:
			throw new System.Exception("no case for world tab selection");
		}
		
		GUI.Box(new Rect(0, 47, topTabTexture.width, topTabTexture.height), topTabTexture);

		if( GUI.Button(new Rect (71,51,88,28), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				worldTabSelection = WorldTabSelection.daily;
			});
		}
		
		if( GUI.Button(new Rect(160,51,88,28), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				worldTabSelection = WorldTabSelection.weekly;
			});
		}

		if( GUI.Button(new Rect(249,51,88,28), string.Empty))
		{
			this.UIClickManaged(delegate {
				this.resetScrollPosition();
				
				worldTabSelection = WorldTabSelection.alltime;
			});
		}
	}
	
	private void renderScoresLocal()
	{
		if(localScores != null)
		{
			float xPos = 5;
			float yPos = 25;
			
			float yy = 0;
			
			int count = localScores.Count;
			// Content height is count × 25, so the scrollbar spans every row even though only some
			// rows are drawn.
			this.hsScrollPos = GUI.BeginScrollView (new Rect (80, 88, 340, 190), scrollPos, new Rect (0, 0, 320, count * yPos));
			
			// Only rows near the offset are drawn. At offset 260, floor(260/25) = 10, minus one
			// for a partly visible row gives 9, so rows 9 to 18 are drawn, with the end capped at
			// count.
			int startIndex = Mathf.FloorToInt(hsScrollPos.y / yPos);
			startIndex = startIndex < 0 ? 0 : startIndex;
			startIndex = startIndex > 0 ? startIndex-1 : 0;
			
			int endIndex = startIndex + 10;
			endIndex = count > endIndex ? endIndex : count;
			for(int i=startIndex; i < endIndex; i++)
			{
				Hashtable row = (Hashtable)localScores[i];
				yy = yPos*i;
				
				GUI.Label(new Rect(xPos,yy , 190, 25), (i+1).ToString() + ". " + row["name"].ToString(), this.normalBlack);
				// The score is stored as text and parsed with int.Parse, which throws
				// FormatException on text that is not an integer.
				GUI.Label(new Rect(xPos+200,yy , 110, 25), Configuration.formatScore(int.Parse(row["score"].ToString())), this.normalWhite);
			}
			GUI.EndScrollView ();  
		}
	}
	
	/// <summary>
	/// Draws a fetched list the same way as renderScoresLocal, adding a right-aligned rank and a
	/// country flag. If the list is null and not yet requested, it sets the flag through ref so
	/// later passes start no second coroutine.
	/// </summary>
	private void renderScoresWorld(ArrayList scores, ref bool isRequested, RequestScoreDelegate requestScore)
	{
		if(scores != null)
		{			
			float xPos = 0;
			float yPos = 25;
			float yy = 0;
			
			int count = scores.Count;
			
			hsScrollPos = GUI.BeginScrollView (new Rect (80, 88, 340, 190), scrollPos, new Rect (0, 0, 320, count * yPos));
			
			int startIndex = Mathf.FloorToInt(hsScrollPos.y / yPos);
			startIndex = startIndex < 0 ? 0 : startIndex;
			startIndex = startIndex > 0 ? startIndex-1 : 0;
			
			int endIndex = startIndex + 10;
			endIndex = count > endIndex ? endIndex : count;
			for(int i=startIndex; i < endIndex; i++)
			{
				Hashtable row = (Hashtable)scores[i];
				yy = yPos*i;
				
				string leftLabel = (i+1).ToString();
				GUI.Label(new Rect(xPos,yy , 27, 25), leftLabel + ".", this.rightBlack);

				Texture flag = AssetManager.GetFlag(row["country"].ToString());
				// Moves the flag down by half its height within the 25 px row.
				GUI.Box(new Rect(xPos+30, yy+AssetManager.flagSize.y/2, AssetManager.flagSize.x, AssetManager.flagSize.y), flag);
				
				GUI.Label(new Rect(xPos+50,yy , 200, 25), row["name"].ToString(), this.normalBlack);
				GUI.Label(new Rect(xPos+237,yy , 90, 25), Configuration.formatScore(int.Parse(row["score"].ToString())), this.normalWhite);
			}
			GUI.EndScrollView ();  
		}
		else if(!isRequested)
		{
			isRequested = true;
			
			StartCoroutine(requestScore());
		}
	}
	
	private void renderStats()
	{
		if(localStats != null)
		{
			float xPos = 5;
			float yPos = 25;
			float yy = 0;
						
			int count = localStats.Count;
			this.hsScrollPos = GUI.BeginScrollView (new Rect (80, 88, 340, 190), scrollPos, new Rect (0, 0, 320, count * yPos));
			
			int startIndex = Mathf.FloorToInt(hsScrollPos.y / yPos);
			startIndex = startIndex < 0 ? 0 : startIndex;
			startIndex = startIndex > 0 ? startIndex-1 : 0;
			
			int endIndex = startIndex + 10;
			endIndex = count > endIndex ? endIndex : count;
			for(int i=startIndex; i < endIndex; i++)
			{
				Hashtable row = (Hashtable)localStats[i];
				yy = yPos*i;
				
				GUI.Label(new Rect(xPos,yy , 180, 25), row["name"].ToString(), this.normalBlack);
				
				string valueString = string.Empty;
				string unit = row["unit"].ToString();
				
				if(unit == "hms") {
					// An hms value is a count of seconds: 93784 s is 1 day, 2 h, 3 min, 4 s and
					// prints as 1d 02h 03m 04s. Any other unit prints the raw value followed by
					// the unit text.
					long valueHMS = long.Parse(row["value"].ToString());
					
					System.TimeSpan timespan = System.TimeSpan.FromSeconds(valueHMS);
					valueString = string.Format("{0:D1}d {1:D2}h {2:D2}m {3:D2}s", timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);					
				}
				else {
					valueString = row["value"].ToString() + " " + unit;
				}
				
				
				
				GUI.Label(new Rect(xPos+170,yy , 140, 25), valueString, this.normalWhite);
			}
			GUI.EndScrollView ();  
		}
	}
	
	/// <summary>
	/// Stops easing and zeroes both offsets, so the next list drawn starts at the top.
	/// </summary>
	private void resetScrollPosition()
	{
		this.scrolling = false;
		this.hsScrollPos = new Vector2(0, 0);
		this.scrollPos = new Vector2(0, 0);
	}
	/// <summary>
	/// Undoes the loading lock; the message argument is not used.
	/// </summary>
	public void userCancel(string msg)
	{
		this.hideLoading( );
		this.enableUI();
	}
}
