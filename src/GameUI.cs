/*
 * Draws the in-game overlay with Unity's immediate-mode GUI: the score HUD, the pause menu, the
 * continue prompt, the game-over panel and a loading overlay. Each OnGUI pass picks what to draw
 * from GameManager.GameState. LoadTextures and Init must run before anything is drawn: Init builds
 * the text styles and wires the StoreUI callbacks, and OnGUI draws nothing until the base class
 * sets isInit. Button presses reach the game through SendMessage on gameManager. Leaving the
 * game-over screen locks input, shows the loading overlay and hands off to a coroutine that
 * submits scores before a scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameUI : BaseGameUI
{
	internal Texture bt_continue;
	internal Texture bt_quit;
	internal Texture bt_pause;
	
	internal Texture bg_bestscore;
	internal Texture bg_score;
	
	internal Texture bg_gameover;
	internal Texture bg_gameover_text;
	internal Texture bt_editname;
	
	internal Texture bt_loading;
	
	internal Texture bt_menu;
	internal Texture bt_playagain;
	internal Texture bt_challenge;
	
	internal Texture bg_mono;
	
	internal Texture shareScore;
	internal Texture submitFacebook;
	internal Texture submitHeyzap;
	
	internal Texture bt_menu_small;
	
	internal Texture continue_sad;
	internal Texture continue_happy;
	
	internal Texture continue_tear;
	internal Texture continue_bubble;
	internal Texture bt_game_over;
	internal Texture bt_continue_game2;
	internal Texture bt_get_hearts2;
	
	internal Texture bg_livescount;
	internal Texture txr_heart;
	
	internal Texture bt_play_tutorial;
	
	internal Texture total_score_bg;
	
	private GUIStyle textBlackBig;
	private GUIStyle textBlackMedium;
	private GUIStyle textBlackSmall;
	private GUIStyle textBlackSmallRight;
	private GUIStyle textWhiteSmall;
	
	private GUIStyle textNormalBlack;
	private GUIStyle textNormalWhite;
	private GUIStyle textHighScore;
	
	
	/// <summary>
	/// Limits of the tear sprite's downward drift on the continue screen; _tearY starts at 175 and
	/// wraps back to it after passing 205.
	/// </summary>
	private const float _tearYini = 175f;
	private const float _tearYend = 205f;
	private float _tearY = _tearYini;
	
	private GUIStyle continueHeartsPriceStyle;
	private GUIStyle continueBubbleStyle;
	private GUIStyle continueStatsStyle;
	
	public StoreUI storeUI;
	/// <summary>
	/// Set by openHeartsStore and cleared by closeStoreDelegate. While true, the continue panel is
	/// not drawn and Escape closes the store instead.
	/// </summary>
	private bool showHeartsStore = false;
	private bool didReportSignificantEvent =  false;
	
	/// <summary>
	/// Created by the edit-name button. Once non-null, every game-over redraw reads its text back
	/// into Configuration.playerName.
	/// </summary>
	private TouchScreenKeyboard keyboard;
	
	/// <summary>
	/// Latch so the 20000-score action is reported once per Init, not once per frame.
	/// </summary>
	private bool didReportTapjoyAction = false;
	
	
	public GameUI()
	{
	}
	
	/// <summary>
	/// Loads each texture from Resources under uiAssetsPath, after the base class loads its own. A
	/// missing asset leaves its field null, and any draw that reads that texture's width or height
	/// would then throw. bt_menu comes from the asset named bt_go_menu, not bt_menu.
	/// </summary>
	public override void LoadTextures()
	{
		base.LoadTextures();
		bt_continue 	= (Texture)Resources.Load(uiAssetsPath + "/bt_continue");
		bt_quit 		= (Texture)Resources.Load(uiAssetsPath + "/bt_quit");
		bt_pause 		= (Texture)Resources.Load(uiAssetsPath + "/bt_pause");
		
		bg_bestscore 	= (Texture)Resources.Load(uiAssetsPath + "/bg_bestscore");
		bg_score 		= (Texture)Resources.Load(uiAssetsPath + "/bg_score");
		
		bg_gameover 		= (Texture)Resources.Load(uiAssetsPath + "/bg_gameover");
		bg_gameover_text 	= (Texture)Resources.Load(uiAssetsPath + "/bg_gameover_text");
		
		bt_editname 		= (Texture)Resources.Load(uiAssetsPath + "/bt_editname");
		
		bt_loading 		= (Texture)Resources.Load(uiAssetsPath + "/bt_loading");
		
		bt_menu 		= (Texture)Resources.Load(uiAssetsPath + "/bt_go_menu");
		bt_playagain 	= (Texture)Resources.Load(uiAssetsPath + "/bt_playagain");
		bt_challenge 	= (Texture)Resources.Load(uiAssetsPath + "/bt_challenge_a_friend");
		
		continue_sad 	= (Texture)Resources.Load(uiAssetsPath + "/continue_sad");
		continue_happy	= (Texture)Resources.Load(uiAssetsPath + "/continue_happy");
		
		continue_tear 	= (Texture)Resources.Load(uiAssetsPath + "/continue_tear");
		continue_bubble	= (Texture)Resources.Load(uiAssetsPath + "/continue_bubble");
		bt_game_over 	= (Texture)Resources.Load(uiAssetsPath + "/bt_game_over");
		bt_continue_game2 	= (Texture)Resources.Load(uiAssetsPath + "/bt_continue_game2");
		bt_get_hearts2 		= (Texture)Resources.Load(uiAssetsPath + "/bt_get_hearts2");
		
		bg_livescount 		= (Texture)Resources.Load(uiAssetsPath + "/bg_livescount");
		txr_heart 			= (Texture)Resources.Load(uiAssetsPath + "/txr_heart");
		
		submitFacebook 	= (Texture)Resources.Load(uiAssetsPath + "/submitFacebook");
		shareScore 	= (Texture)Resources.Load(uiAssetsPath + "/shareScore");
		submitHeyzap 	= (Texture)Resources.Load(uiAssetsPath + "/submitHeyzap");
		
		bt_menu_small 		= (Texture)Resources.Load(uiAssetsPath + "/bt_menu_small");
		
		bt_play_tutorial 	= (Texture)Resources.Load(uiAssetsPath + "/bt_play_tutorial");
		
		total_score_bg			= (Texture)Resources.Load(uiAssetsPath + "/total_score_bg");
	}
	
	public override void Init()
	{
		// textBlackBig is assigned again four lines below, and that second style is the one kept.
		textBlackBig 		= Configuration.style_whiteCentered();
		textBlackBig.font 	= depot;
		textBlackBig.fontSize 	= 15;
		
		textBlackBig 		= Configuration.style_blackNormal();
		textBlackBig.font 	= depot;
		textBlackBig.fontSize 	= fontSizeBig;
		
		textBlackMedium 	= Configuration.style_blackNormal();
		textBlackMedium.font 	= depot;
		textBlackMedium.fontSize 	= fontSizeMedium;
		
		
		textBlackSmall 		= Configuration.style_blackNormal();
		textBlackSmall.font 	= depot;
		textBlackSmall.fontSize 	= fontSizeSmall;
		
		textBlackSmallRight 	= Configuration.style_blackRight();
		textBlackSmallRight.font 	= depot;
		textBlackSmallRight.fontSize 	= fontSizeSmall;
		
		textWhiteSmall 		= Configuration.style_whiteNormal();
		textWhiteSmall.font 	= depot;
		textWhiteSmall.fontSize = fontSizeSmall;
		
		textNormalWhite 		= Configuration.style_whiteNormal();
		textNormalWhite.font 	= depot;
		textNormalWhite.fontSize 	= 15;
		
		textNormalBlack 		= Configuration.style_blackNormal();
		textNormalBlack.font 	= depot;
		textNormalBlack.fontSize 	= 15;
		
		textHighScore 		= Configuration.style_whiteCentered();
		textHighScore.font 	= depot;
		textHighScore.fontSize 	= 15;
		
		continueHeartsPriceStyle 		= Configuration.style_whiteNormal();
		continueHeartsPriceStyle.font 	= depot;
		continueHeartsPriceStyle.fontSize 	= fontSizeVerySmall;
		
		continueBubbleStyle			= Configuration.style_blackCentered();
		continueBubbleStyle.font 	= depot;
		continueBubbleStyle.fontSize 	= fontSizeMedium;
		
		continueStatsStyle			= Configuration.style_blackCentered();
		continueStatsStyle.font 	= depot;
		continueStatsStyle.fontSize 	= fontSizeMedium;
		
		// StoreUI must sit on this same GameObject; if it does not, GetComponent returns null and
		// the delegate assignments below throw.
		storeUI = (StoreUI) GetComponent(typeof(StoreUI));
		storeUI.storeUICloseStoreDelegate = new StoreUICloseStoreDelegate(closeStoreDelegate);
		storeUI.storeUIWillPurchaseDelegate = new StoreUIWillPurchaseDelegate(storeWillPurchase);
		storeUI.storeUIPurchaseHeartSuccessDelegate = new StoreUIPurchaseHeartSuccessDelegate(storePurchaseHeartSuccess);
		storeUI.storeUIPurchaseHeartFailedDelegate = new StoreUIPurchaseHeartFailedDelegate(storePurchaseHeartFailed);
		storeUI.storeUIEarnFreeHeartsClickDelegate = new StoreUIEarnFreeHeartsClickDelegate(storeEarnFreeHearts);
		
		base.Init();
		
		didReportTapjoyAction = false;
	}
	
	/// <summary>
	/// Escape, or the Android Menu key, acts according to the current state: it pauses play, closes
	/// the hearts store over the continue screen, or leaves the game-over screen. The score check
	/// below runs every frame in every state.
	/// </summary>
	void Update()
	{
		if ( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) )
		{	
			if ( GameManager.GameState == State.Playing )
			{
				Debug.Log("Sending pause");
				gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver);
			}
			if ( GameManager.GameState == State.Continue && showHeartsStore)
			{
				storeUI.closeHeartsStore();
			}
			if ( GameManager.GameState == State.GameOver )
			{
				disableUI();
				showLoading();
				// The GameOver branch matches the Menu button on the game-over panel: input is
				// disabled and the loading overlay shown before scores are checked and submitted,
				// and the main menu loads only from the completion callback. GetKeyDown is true
				// only on the frame the key goes down, so this block runs once per press.
				StartCoroutine(manageScoresAnd(delegate() { ViewManager.getInstance().LoadMainMenu(); }));
				AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_MENU );
			}
		}
		if (ScoreManager.Instance.currentScore >= 20000 && ! didReportTapjoyAction)
		{
			didReportTapjoyAction = true;
			TapJoy.getInstance().actionComplete( TapjoyActions.REACH_20K_SCORE );
		}
	}
	
	/// <summary>
	/// Only losing focus sends the pause message. Regaining focus sends nothing, so the game stays
	/// on the pause menu until the player presses continue.
	/// </summary>
	public override void OnApplicationFocus(bool focus) {
		base.OnApplicationFocus( focus );
		Debug.Log("OnApplicationFocus: "+focus);
		if ( ! focus) {
			gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Everything between BeginUIResizing and EndUIResizing uses native-resolution coordinates.
	/// State.Start draws the pause menu, and its continue button sends OnUnpauseGameButton.
	/// </summary>
	public override void OnGUI()
	{	
		BeginUIResizing();
		if ( this.isInit )
		{
			GUI.skin = guiSkin;
		
			State currentState = GameManager.GameState;
			
			// The HUD is drawn in both Playing and Start, so the scores and the heart count stay
			// visible behind the pause menu.
			if ( currentState == State.Playing || currentState == State.Start )
			{
				GUI.Box(new Rect( 15f,10f,83f,49f), bg_bestscore);
				GUI.Box(new Rect( 372f,10f,98f,44f), bg_score);
				GUI.Label(new Rect( 22f, 30f,70f,20f), StatsManager.BestScoreString, textHighScore);
				GUI.Label(new Rect( 382f, 23f,80f,20f), scoreManager.currentScore.ToString(), textScore);
				
				GUI.Box(new Rect( 5f,280f,80f,33f), bg_livescount);
				GUI.Box(new Rect( 13f,285f,23f,23f), txr_heart);
				GUI.Label(new Rect( 27f, 286f,55f,25f), TapJoy.getInstance().totalHearts.ToString(), textHighScore);
				
			}
			if ( currentState == State.Playing ){
				if ( GUI.Button(new Rect(409, 275, 67, 41), bt_pause) )
				{
					UIClickManaged(delegate() {
						gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver); });
				}
			}
			if ( currentState == State.Start )
			{
				if ( GUI.Button(new Rect(141,84,193,77), bt_continue) )
				{
					UIClickManaged(delegate() {
						gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
					});
				}
				// Quit locks input and shows the loading overlay at once, then defers the work
				// through UIClickForcedLater. If a tutorial replay was in progress, the tutorial
				// flag is reset to 0 before the menu loads.
				if ( GUI.Button(new Rect(141,160,193,76), bt_quit) )
				{
					disableUI();
					showLoading();
					UIClickForcedLater(delegate() {
						if (GameManager.IsReplayingTutorial) { PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, 0); }
						gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
						ViewManager.getInstance().LoadMainMenu();
					});
				}
				// Offered only in Classic mode and outside the tutorial. Pressing it sets the
				// replay flag and PrefsShowTutorial to 1, then reloads the main game scene.
				if (!gameManager.isTutorial && GameManager.GameMode == PigrushMode.Classic) {
					if ( GUI.Button(new Rect(141,260,185,52), bt_play_tutorial) )
					{
						disableUI();
						showLoading();
						UIClickForcedLater(delegate() {
							gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
							GameManager.IsReplayingTutorial = true;
							PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, 1);
							ViewManager.getInstance().LoadMain();
						});
					}
				}
			}
			// The panel is hidden while the hearts store or a prompt message covers it.
			if ( currentState == State.Continue )
			{
				if( ! showHeartsStore && ! _showPromptMessage ) {
					renderContinue();
				}
			}
			if ( currentState == State.GameOver )
			{
				renderGameOver();
			}
			if ( currentState == State.Loading )
			{
				// Centred in native-resolution units, as the rest of the layout inside the resize
				// block.
				GUI.Button(new Rect((Configuration.NativeResolution.x/2)-(bt_loading.width/2),(Configuration.NativeResolution.y/2)-(bt_loading.height/2),bt_loading.width,bt_loading.height), bt_loading);
			}
			
			EndUIResizing();
			
			base.OnGUI();
		}
	}
	
	
	/// <summary>
	/// Draws the continue panel from back to front: background, hearts status, level and score
	/// line, speech bubble, then the face. willContinue chooses between the sad face with its
	/// falling tear and the happy face. Any death type other than the two handled leaves the bubble
	/// text as "...".
	/// </summary>
	private void renderContinue()
	{		
		GUI.Box(new Rect(0f,0f,notification_bg.width, notification_bg.height), notification_bg);
		renderHeartsStatus(
			TapJoy.getInstance().totalHearts, 
			new GetMoreHeartsDelegate(storeEarnFreeHearts) );
		
		GUI.Label(new Rect( 0, 230, 480, 30 ), "Level: " + gameManager.currentLevel + "   Score: " + scoreManager.currentScore, continueStatsStyle);
		
		GUI.Box(new Rect(0,80,continue_bubble.width,continue_bubble.height), continue_bubble);
		string message = "...";
		if( ! gameManager.willContinue ) {
			switch(gameManager.mainCharacter.typeOfDeath) {
				case PigTypeOfDeath.FellFire:
					message 	= Strings.JUMPY_FELL_FIRE;
					break;
				case PigTypeOfDeath.FellDitch:
					message 	= "Jumpy Fell into a Ravine!";
					break;
			}
			GUI.Box(new Rect(0,125,continue_sad.width,continue_sad.height), continue_sad);
			
			GUI.Box(new Rect((Configuration.NativeResolution.x/2f)+30f,_tearY,continue_tear.width,continue_tear.height), continue_tear);
			// The tear moves 0.3 units per call. The 30-unit span from 175 to 205 therefore takes
			// 100 OnGUI calls before it wraps.
			_tearY += 0.3f;
			if ( _tearY > _tearYend ) { _tearY = _tearYini; }
		} else {
			message = "Hooooorray!!";
			GUI.Box(new Rect(0,125,continue_happy.width,continue_happy.height), continue_happy);
		}
		
		GUI.Label(new Rect( 5, 80, 480, 60 ), message, continueBubbleStyle);
	
		// Once willContinue is true these buttons disappear, so a continue cannot be bought twice
		// for the same death.
		if( ! gameManager.willContinue ) 
		{
			// This button's right edge sits at the horizontal centre and the continue button's
			// left edge starts there, so the two buttons sit side by side.
			if ( GUI.Button(new Rect((Configuration.NativeResolution.x/2f)-bt_game_over.width,260f,bt_game_over.width,bt_game_over.height),bt_game_over) )
			{
				UIClickManaged(delegate() {
					gameManager.gameOver();
					AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_RESTART( GameManager.GameMode ) );
				});
			}
			if ( GUI.Button(new Rect(Configuration.NativeResolution.x/2f,260f,bt_continue_game2.width,bt_continue_game2.height),bt_continue_game2) )
			{
				UIClickManaged(delegate() {
					// Outside a device (Configuration.isDevice false), the continue is allowed
					// without checking hearts. Otherwise one heart is required, matching the "x1"
					// price drawn below. If the player lacks a heart, the prompt offers the
					// free-hearts offers instead.
					if ( TapJoy.getInstance().canSpendHearts(1) || ! Configuration.isDevice() ) {
						gameManager.willContinue = true;
						gameManager.SendMessage("OnContinue", SendMessageOptions.DontRequireReceiver);
						StartCoroutine( gameManager.continueWithLifeIn( 1.5f ) );
					} else {
						showPromptMessage(
							"You need more hearts to buy a continue. Do you want get more?",
							true,
							delegate() { storeEarnFreeHearts(); }
						);
					}
					AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_CONTINUE );
				});
			}
			GUI.Box(new Rect(320f,272f,icon_hearts.width,icon_hearts.height),icon_hearts);
			GUI.Label(new Rect(340,274,60,30), "x1", continueHeartsPriceStyle);
		}
	}
	
	/// <summary>
	/// Does nothing unless running on a device.
	/// </summary>
	private void openOfferWall() {
		if ( Configuration.isDevice() ) {
			TapJoy.getInstance().showOffers();
		}
	}
	
	/// <summary>
	/// Setting showHeartsStore stops OnGUI from drawing the continue panel until closeStoreDelegate
	/// clears the flag.
	/// </summary>
	private void openHeartsStore()
	{
		storeUI.openHeartStore();
		showHeartsStore = true;
		AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_HEARTS );
	}
	
	
	/// <summary>
	/// Draws the game-over panel. Later draws sit on top of earlier ones, so the backgrounds come
	/// first.
	/// </summary>
	private void renderGameOver()
	{
		// Every y is written as value - extraY. With -15, this shifts the whole panel down 15
		// units; for example, 40 - (-15) = 55.
		int extraY = -15;
		
		GUI.Box(new Rect(0,0 - extraY,480,320), bg_gameover);
		
		GUI.Box(new Rect(30,200 - extraY,bg_gameover_text.width,bg_gameover_text.height),bg_gameover_text);
		
		GUI.Box(new Rect(0,0 - extraY,480,320), bg_mono);
		
		// render name //
		GUI.Label(new Rect(200, 40 - extraY, 50, 20), "Name:", textNormalBlack);
		GUI.Label(new Rect(200, 55 - extraY, 120, 31), Configuration.playerName, textWhiteSmall);
		if ( GUI.Button(new Rect(190, 90 - extraY, 76, 27), bt_editname) )
		{
			// The keyboard opens through the deferred click helper, with the current name preset
			// as its text.
			UIClickManagedLater(delegate() { keyboard = TouchScreenKeyboard.Open(Configuration.playerName,  TouchScreenKeyboardType.ASCIICapable); } );
		}
		// Runs on every pass, not only after the button. Text longer than MaxNameCharacters is
		// ignored, so the last accepted name stays. The reference is never cleared here, so the
		// final keyboard text keeps being reapplied.
		if (keyboard != null && keyboard.text.Length <= Configuration.MaxNameCharacters) { Configuration.playerName = keyboard.text; }
		
		// share & check in function //
		if ( GUI.Button(new Rect(213, 182 - extraY, 123, 47) ,shareScore) )
		{
			// Posts a fixed message containing the current score through the native share call.
			UIClickManaged( delegate() { shareScoreEng(); });
		}
		
		
		if ( GUI.Button(new Rect(336, 182 - extraY, 47, 47), submitHeyzap) )
		{
			UIClickManaged(delegate() {
				HeyzapLib.checkin(
					"I just scored {SCORE} in Pig Rush. Think you can beat it?".Replace("{SCORE}", ScoreManager.Instance.currentScore.ToString())
				);
			});
		}

		// Input stays locked with the loading overlay shown until fbTemplateSuccess or
		// fbTemplateFailure undoes it.
		if ( GUI.Button(new Rect(380, 182 - extraY, 47, 47), submitFacebook) )
		{
			UIClickManaged(delegate() {
				disableUI();
				showLoading();
				submitHighScoreWithFBConnect();
			});
		}
		
		if ( GUI.Button(new Rect(186, 231 - extraY, 124, 54), bt_menu) ) 
		{
			// Unlike most buttons here, this one is not wrapped in UIClickManaged. Input is locked
			// immediately, so the button cannot start a second submission on a later pass.
			disableUI();
			showLoading();
			StartCoroutine(manageScoresAnd( delegate() { ViewManager.getInstance().LoadMainMenu(); }));
			AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_MENU );
		}
		
		
		
		// render score //
		GUI.DrawTexture(new Rect(210, 130 - extraY, 238, 43), total_score_bg);
		// The score labels are drawn after total_score_bg so that they sit on top of it.
		GUI.Label(new Rect(319, 40 - extraY, 100, 20), "You scored:", textNormalBlack);
		GUI.Label(new Rect(321, 52 - extraY, 145, 31), scoreManager.currentScore.ToString(), textBlackBig);
		GUI.Label(new Rect(319, 86 - extraY, 76, 20), "Best score:", textNormalBlack);
		GUI.Label(new Rect(321, 100 - extraY, 100, 31), StatsManager.BestScoreString, textBlackMedium);
		GUI.Label(new Rect(225, 140 - extraY, 120, 20), "Total points:", textNormalBlack);
		GUI.Label(new Rect(326, 140 - extraY, 100, 20), StatsManager.CumulativeScoreString, textBlackSmallRight);
		
		
		//play again button code //
		if ( GUI.Button(new Rect(309, 231 - extraY, 146, 55), bt_playagain) ) 
		{
			// Follows the same flow as the menu button, but reloads the main game scene instead of
			// the menu.
			disableUI();
			showLoading();
			StartCoroutine(manageScoresAnd( delegate() { ViewManager.getInstance().LoadMain(); }));
			AndroidNativeInterface.FlurryLogEventCall( FlurryEvent.BTN_PLAY_AGAIN( GameManager.GameMode ) );
		}
	}
	
	/// <summary>
	/// Waits two end-of-frame steps before loading the main scene.
	/// </summary>
	public IEnumerator restartNow() { // got to love workarounds
		yield return new WaitForEndOfFrame(); yield return new WaitForEndOfFrame();
		ViewManager.getInstance().LoadMain();
	}
	
	/// <summary>
	/// Waits two end-of-frame steps before submitting, giving the loading overlay set by
	/// showLoading time to be drawn first. del is passed on to Configuration.checkAndSubmitScores
	/// along with the score.
	/// </summary>
	IEnumerator manageScoresAnd( Configuration.CheckAndSubmitScoreDelegate del ) {
		yield return new WaitForEndOfFrame(); yield return new WaitForEndOfFrame();
		Configuration.checkAndSubmitScores( scoreManager.currentScore, del );
	}
	
	private void shareScoreEng()
	{
		string tweet = "I just scored "+ScoreManager.Instance.currentScore.ToString()+" in #PigRush for #iPhone #iPod #iPad and #Android. Think you can beat it? http://www.game-site.example @game_account";
		AndroidNativeInterface.ShareItCall( tweet );
	}
	
	private void shareScoreChinese()
	{
		string tweet = "我在 #iPhone# #iPod# #iPad# #Android# 上玩 #PigRush# 时得了"+ScoreManager.Instance.currentScore.ToString()+"分，你觉得你能超过我吗？http://www.game-site.example @studio_account";
	}
	
	/// <summary>
	/// Requests a post template for the current score. The two callbacks below each undo the input
	/// lock and loading overlay set by the Facebook button.
	/// </summary>
	private void submitHighScoreWithFBConnect() {
		int score = scoreManager.currentScore;
		SocialManager.getInstance().GetFacebookTemplate( score, new FBTemplateServiceSuccessDelegate(fbTemplateSuccess), new FBTemplateServiceFailureDelegate(fbTemplateFailure) );
	}
	
	/// <summary>
	/// Publishes the returned template, then restores input and clears the overlay and any alert.
	/// </summary>
	private void fbTemplateSuccess( string template ) {
		Debugger.Log("template: " + template);
		AndroidNativeInterface.FBStreamPublishCall( template );
		enableUI();
		hideLoading();
		hideAlert();
	}
	
	/// <summary>
	/// Logs the error and shows a connection alert. The template is not published.
	/// </summary>
	private void fbTemplateFailure( string message ) {
		Debugger.Log("error: " + message);
		hideLoading();
		enableUI();
		showAlert("oops! No internet connection. Please try again later.");
	}
	
	
	
	/// <summary>
	/// Public entry points that end a pending operation by hiding the overlay and unlocking input.
	/// returnWithMessage also shows msg in an alert.
	/// </summary>
	public void userCancel( string msg ) {
		hideLoading();
		enableUI();
	}
	
	public void returnWithMessage( string msg ) {
		hideLoading();
		enableUI();
		showAlert( msg );
	}
	
	//////////////////////////////////////
	// HEARTS STORE DELEGATES
	//////////////////////////////////////
	void closeStoreDelegate( ) {
		// Wired as the store's close callback in Init. Clearing the flag lets renderContinue draw
		// again.
		showHeartsStore = false;
		enableUI();
	}
	
	/// <summary>
	/// Locks the store UI while a purchase runs. The failure and success callbacks below both
	/// unlock it.
	/// </summary>
	void storeWillPurchase() { storeUI.disableUI(); storeUI.showLoading(); }
	void storePurchaseHeartFailed(string error) { storeUI.hideLoading(); storeUI.enableUI(); showAlert( error ); }
	void storePurchaseHeartSuccess(string heartpack_id) { 
		storeUI.hideLoading();
		storeUI.enableUI();
		// Sends OnPickCoin to the components on this GameObject, with no error if none handles it,
		// before the native dialog for the purchased pack is shown.
		SendMessage("OnPickCoin", SendMessageOptions.DontRequireReceiver);
		storeUI.showNativeDialogForId( heartpack_id );
	}
	
	/// <summary>
	/// Opens the offers without openOfferWall's device check. It serves as the store's free-hearts
	/// callback, the hearts-status button and the out-of-hearts prompt's confirmation.
	/// </summary>
	void storeEarnFreeHearts() {
		TapJoy.getInstance().showOffers();	
	}
	
	
}
