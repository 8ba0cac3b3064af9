/*
 * Draws the main menu, with play, high-score, more-games and sound buttons, promo buttons and a
 * blinking hearts icon, and hides it while the hearts store is open. Start finds the StoreUI on
 * the same GameObject and hooks its callbacks, so store events update this screen's state or show
 * alerts here. Escape or Menu closes the store if it is open and otherwise raises a quit prompt,
 * with a coroutine making a held key count as one press. Scene changes lock the UI and show
 * loading before calling ViewManager.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUI : BaseUI 
{
	internal Texture bt_play;
	internal Texture bt_sound;
	internal Texture bt_sound_off;
	internal Texture bt_hscore;
	internal Texture bt_feedback;
	internal Texture bt_achievements;
	internal Texture txr_singlePlayer;
	internal Texture txr_multiplayer;

	internal Texture heyzap_button;
	internal Texture bt_get_hearts3;
	
	/// <summary>
	/// renderMainMenu swaps this between the two base frames every 0.5 s; continue_heart_next_frame
	/// holds the Time.time of the next swap.
	/// </summary>
	private Texture heart_icon;
	
	private float continue_heart_next_frame;
	
	public StoreUI storeUI;	
	/// <summary>
	/// While true, OnGUI skips the menu; openHeartsStore sets it and closeStoreDelegate clears it.
	/// </summary>
	private bool showHeartsStore;
	
	private bool modalMenu = false;
	private bool quitMenu=false;
	
	private GUIStyle versionStyle;
	
	public override void LoadTextures()
	{
		base.LoadTextures();
		
		bt_play = Resources.Load(uiAssetsPath + "/bt_play") as Texture;
		bt_sound = Resources.Load(uiAssetsPath + "/bt_sound") as Texture;
		bt_sound_off = Resources.Load(uiAssetsPath + "/bt_sound_off") as Texture;
		bt_hscore = Resources.Load(uiAssetsPath + "/bt_hscore") as Texture;
		bt_feedback = Resources.Load(uiAssetsPath + "/bt_feedback") as Texture;
		bt_achievements = Resources.Load(uiAssetsPath + "/bt_achievements") as Texture;
		
		txr_singlePlayer = Resources.Load(uiAssetsPath + "/txr_bt_singleplayer") as Texture;	
		txr_multiplayer = Resources.Load(uiAssetsPath + "/txr_bt_multiplayer") as Texture;
		
		heyzap_button = Resources.Load(uiAssetsPath + "/heyzap_button") as Texture;				

		bt_get_hearts3 = Resources.Load(uiAssetsPath + "/bt_get_hearts3") as Texture;		
		
		// The animation starts on the first frame.
		heart_icon = icon_hearts_frame1;
				
		versionStyle = Configuration.style_whiteCentered();
		versionStyle.font = depot;
		versionStyle.fontSize = fontSizeTiny;
	}
	
	// Use this for initialization
	void Start ()
	{		
		AndroidNativeInterface.ShowAdCall();
		
		// Needs a StoreUI on this GameObject; if none is found the result is null, and the
		// assignments below would throw.
		storeUI = (StoreUI)GetComponent(typeof(StoreUI));
		storeUI.storeUICloseStoreDelegate = closeStoreDelegate;
		storeUI.storeUIWillPurchaseDelegate = storeWillPurchase;
		storeUI.storeUIPurchaseHeartSuccessDelegate = storePurchaseHeartSuccess;
		storeUI.storeUIPurchaseHeartFailedDelegate = storePurchaseHeartFailed;		
		storeUI.storeUIEarnFreeHeartsClickDelegate = storeEarnFreeHearts;

		// Heart sync and the RDGoogle interstitial run only on a device.
		if (Configuration.isDevice())
		{
			TapJoy.getInstance().syncHearts();
			
			if(Configuration.BundleID == BundleID.RDGoogle)
			{
				AndroidNativeInterface.ShowInterstitialCall("main_menu");
			}
		}
	}
	
	/// <summary>
	/// Nested UIClickForcedLater calls: the outer one locks the UI and shows loading, and the inner
	/// one loads the skin selector, so the scene load comes after the lock.
	/// </summary>
	void playSinglePlayer()
	{
			this.UIClickForcedLater(delegate
			{
				this.disableUI();
				this.showLoading();
				
				UIClickForcedLater(delegate
				{
					ViewManager.getInstance().LoadSkinSelector();
				});	
			});
	}
	
	private bool stopCheckingBackKey;

	void FixedUpdate()
	{
		// GetKey repeats while held. stopCheckingBackKey, cleared 0.5 s later once the key is up,
		// makes a hold count as one press.
		if(Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
		{
			if(!stopCheckingBackKey)
			{
				stopCheckingBackKey = true;
				if(showHeartsStore)
				{
					this.storeUI.closeHeartsStore();
				}
				else
					quitMenu = true;
				
				StartCoroutine(backKeyPressAfterAction());
			}
		}
	}

	/// <summary>
	/// Waits 0.5 s, then checks once per frame until both keys are up, then re-enables the back-key
	/// check.
	/// </summary>
	private IEnumerator backKeyPressAfterAction()
	{
		yield return new WaitForSeconds(0.5f);
		while(Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
			yield return null;
		
		this.stopCheckingBackKey = false;
	}	

	public override void OnGUI()  
	{

		GUI.skin = guiSkin;
		GUI.DrawTexture(new Rect(0 , 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);
		
		if(!showHeartsStore)
		{			
			this.renderMainMenu();
		}
		
		base.OnGUI();		
	}
	
	public void renderMainMenu()
	{	
		this.BeginUIResizing();
		
		int offsetVertical = 40;
		// The prompt is requested on each OnGUI pass while quitMenu is set; the buttons below are
		// still drawn after it.
		if(quitMenu)
			this.renderQuitMenu();
		if( GUI.Button(new Rect(62,15 + offsetVertical,200,122),bt_play))
		{
			this.UIClickManaged(delegate
			{
					playSinglePlayer();
				
				AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_PLAY);
			});		
		}
		if( GUI.Button(new Rect(263,15 + offsetVertical,158,122),bt_hscore))
		{
			this.UIClickManaged(delegate
			{
				this.disableUI();
				this.showLoading();
				
				UIClickForcedLater(delegate
				{
					ViewManager.getInstance().LoadHighScore();
				
					AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_SCORE);
				});
			});					
		}
		if( GUI.Button(new Rect(62,135 + offsetVertical,208,97),bt_feedback))
		{
			this.UIClickManaged(delegate
			{
				this.openMoreGames();
			});
		}
		if( GUI.Button(new Rect(269,135 +  offsetVertical,167,97), SoundManager.Instance.isMusicOn ? bt_sound : bt_sound_off))
		{
			this.UIClickManaged(delegate
			{
				SoundManager.Instance.toggleMusic();
				Configuration.setSoundFx( SoundManager.Instance.isMusicOn );				
								
				AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_SOUND);
			});
		}

		// HEYZAP
		if(bool.Parse(Store.HEYZAP_ENABLED))
		{
			if(GUI.Button(new Rect(0, 256, 128, 64), heyzap_button))
			{
				this.UIClickManaged(delegate 
				{
					Debugger.Log("Heyzap checkin!");
					HeyzapLib.checkin();
				});
			}
		}

		// Anchored to the bottom-right corner of the 480x320 area using the texture's own size.
		if( GUI.Button(new Rect(480-bt_get_hearts3.width, 320-bt_get_hearts3.height, bt_get_hearts3.width, bt_get_hearts3.height), bt_get_hearts3))
		{
			this.UIClickManaged(delegate 
			{
				TapJoy.getInstance().showOffers();
			});			
		}
		
		// Hearts Icon
		GUI.Box(new Rect(443, 283, heart_icon.width, heart_icon.height),heart_icon);
		//timer for hearts
		float currentTime = Time.time;
		// A swap at Time.time 3.0 sets the next swap for 3.5, so each frame shows for half a
		// second.
		if ( currentTime > continue_heart_next_frame )
		{
			if (heart_icon == icon_hearts_frame1)
				 heart_icon = icon_hearts_frame2;
			else
				 heart_icon = icon_hearts_frame1;
			continue_heart_next_frame = currentTime + 0.5f;
		}	
		
		// Two invisible 100x100 corner buttons send messages to other components on this
		// GameObject; DontRequireReceiver means no error is raised when nothing handles them.
		if(GUI.Button(new Rect(0,0,100,100), string.Empty))
		{
			this.SendMessage("OnCheatButtonCount", SendMessageOptions.DontRequireReceiver);
			
		}
		
		if(GUI.Button(new Rect(380,0,100,100), string.Empty))
		{
			this.SendMessage("OnCheatButtonCheck", SendMessageOptions.DontRequireReceiver);
		}

		// version
		string version = Store.PLATFORM_CODE;
		// Produces the platform code, then the bundle version, then a dot and the subversion in
		// brackets.
		version += Store.BundleVersion + ".(" + Store.SubVersion + ")";

		GUI.Label(new Rect(200, 310, 80, 10), version, versionStyle);
		
		this.EndUIResizing();
	}
	
	private void renderQuitMenu()
	{
		this.showPromptMessage("Are you sure you want to quit?",
			delegate {
				// Confirm kills the process at once; cancel clears quitMenu, so the prompt stops
				// being requested.
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			},
			delegate {
				this.quitMenu = false;
			}
		);		
	}
	
	/// <summary>
	/// Hides the ad, opens the store and hides the menu behind it.
	/// </summary>
	private void openHeartsStore()
	{
		AndroidNativeInterface.HideAdCall();
		this.storeUI.openHeartStore();		

		this.showHeartsStore = true;
		
		AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_HEARTS);
	}

	private void openMoreGames()
	{
		string uri = string.Empty;
		// Only the GooglePlay bundle fills the {DEVICE_ID} placeholder; other bundles open the URL
		// as stored.
		if(Configuration.BundleID == BundleID.GooglePlay)
		{
			uri = Store.MORE_GAMES_URL.Replace("{DEVICE_ID}", Configuration.DeviceId);
		}
		else
		{
			uri = Store.MORE_GAMES_URL;
		}

		Debug.Log("open url: " + uri);
		Application.OpenURL(uri);
	}
	
	/// <summary>
	/// Store-close callback: shows the menu again and brings back the ad.
	/// </summary>
	private void closeStoreDelegate()
	{
		this.showHeartsStore = false;		
		AndroidNativeInterface.ShowAdCall();
	}
	
	private void storeWillPurchase()
	{
		this.storeUI.disableUI();
		this.storeUI.showLoading();
	}
	
	/// <summary>
	/// On failure the store is unlocked and closed, then the error is shown as an alert on this
	/// screen.
	/// </summary>
	private void storePurchaseHeartFailed(string error)
	{
		this.storeUI.hideLoading();
		this.storeUI.enableUI();
		
		this.storeUI.closeHeartsStore();
		
		this.showAlert(error);
	}
	
	/// <summary>
	/// On success the store is unlocked, OnPickCoin is sent to components on this GameObject, and
	/// the store shows its dialog for the purchased pack.
	/// </summary>
	private void storePurchaseHeartSuccess(string heartpack_id)
	{
		Debug.Log("storePurchaseHeartSuccess: " + heartpack_id);
		
		this.storeUI.hideLoading();
		this.storeUI.enableUI();
	
		this.SendMessage("OnPickCoin", SendMessageOptions.DontRequireReceiver);
		
		storeUI.showNativeDialogForId(heartpack_id);
	}
	
	private void storeEarnFreeHearts()
	{
		TapJoy.getInstance().showOffers();
	}
}
