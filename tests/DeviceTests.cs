/*
 * Tests the game's device-side integrations: the offer service and its heart balance, banner and
 * interstitial ads, analytics events, sharing, the social SDK and the native bridge wrappers. Each
 * test starts from DeviceStandIn.Start() in the constructor, drives scenes through the GameTest
 * helpers, and checks either lines written to EngineHost.Output or fields on TapJoy and
 * GameManager. Two tests switch EngineHost.Platform to RuntimePlatform.LinuxEditor partway
 * through, so the same calls can be checked on both sides of that switch. Hearts are credited
 * through Earn, which lets a short run of frames pass so the result reaches the game before
 * anything reads it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeviceTests : GameTest
{
	/// <summary>
	/// C# runs the base GameTest constructor first, so DeviceStandIn.Start() acts on an engine that
	/// has just been reset.
	/// </summary>
	public DeviceTests() { DeviceStandIn.Start(); }

	private static void Earn(int hearts)
	{
		// Credits the hearts, then runs 0.1 seconds so the frames that follow can deliver the
		// award and its announcement before the caller asserts.
		OfferServiceStandIn.earn(hearts);
		Run(0.1f);
	}

	[Fact]
	public void GetHeartsOpensTheOfferWallOnADeviceAndOnlyLogsOffOne()
	{
		Load("MainMenu");
		Click("bt_get_hearts3");
		Assert.True(Printed("[offer service] offer wall shown"));

		// From here on the same button takes the LinuxEditor path, which logs a message instead of
		// opening the wall.
		EngineHost.Platform = RuntimePlatform.LinuxEditor;
		Click("bt_get_hearts3");
		Assert.True(Printed("TapJoy showOffers: the offer service runs on a device only"));
		// A count of exactly 1 proves the second click did not reach the offer service.
		Assert.Equal(1, PrintedCount("[offer service] offer wall shown"));
	}

	[Fact]
	public void AContinueSpendsAHeart()
	{
		Load("MainMenu");
		Earn(3);
		Play();
		Assert.True(Shows("3"));
		Die();
		Click("bt_continue_game2");
		// The heart comes off totalHearts at the click, before the 1.6-second wait that ends the
		// continue.
		Assert.Equal(2, TapJoy.getInstance().totalHearts);
		Run(1.6f);
		Assert.Equal(State.Playing, GameManager.GameState);
		Assert.True(Shows("2"));
		// spentHearts is back to 0 after the run, which shows the pending spend was settled rather
		// than left waiting.
		Assert.Equal(0, TapJoy.getInstance().spentHearts);
		Assert.Equal(1, ((StatsManager) GameManager.Instance.GetComponent(typeof(StatsManager))).livesUsed);
	}

	[Fact]
	public void WithNoHeartATheContinueAsksAndYesOpensTheOffers()
	{
		Play();
		Die();
		Click("bt_continue_game2");
		Assert.True(Shows("You need more hearts to buy a continue. Do you want get more?"));
		// The prompt replaces the continue button while the state stays Continue; answering Yes
		// brings the button back.
		Assert.False(Shows("bt_continue_game2"));
		Assert.Equal(State.Continue, GameManager.GameState);
		Click("Yes");
		Assert.True(Printed("[offer service] offer wall shown"));
		Assert.True(Shows("bt_continue_game2"));
	}

	[Fact]
	public void EarnedHeartsAreAnnouncedAndRequeried()
	{
		Load("MainMenu");
		Earn(1);
		// The wording follows the count: "1 heart" here and "2 hearts" below, and the total adds
		// up to 1 + 2 = 3.
		Assert.True(Shows("Congratulations! you've earned 1 heart"));
		Click("OK");
		Earn(2);
		Assert.True(Shows("Congratulations! you've earned 2 hearts"));
		Assert.Equal(3, TapJoy.getInstance().totalHearts);
	}

	[Fact]
	public void ServiceAnswersSettleThePendingHearts()
	{
		Load("MainMenu");
		TapJoy tapJoy = TapJoy.getInstance();
		tapJoy.awardedHearts = 5;
		tapJoy.syncHearts();
		// syncHearts counts awarded hearts at once; after the run awardedHearts drops to 0 and
		// totalHearts stays at 5, so the award is not counted twice.
		Assert.Equal(5, tapJoy.totalHearts);
		Run(0.1f);
		Assert.Equal(0, tapJoy.awardedHearts);
		Assert.Equal(5, tapJoy.totalHearts);

		tapJoy.spentHearts = 7;
		tapJoy.syncHearts();
		Run(0.1f);
		// A pending spend of 7 against a balance of 5 is refused, stays pending at 7, and blocks
		// canSpendHearts(1).
		Assert.True(Printed("TapJoyCallback : getSpendPointsResponseFailed : Balance too low"));
		Assert.Equal(7, tapJoy.spentHearts);
		Assert.False(tapJoy.canSpendHearts(1));
		tapJoy.spentHearts = 2;
		tapJoy.syncHearts();
		Run(0.1f);
		Assert.Equal(0, tapJoy.spentHearts);
		// With 2 pending the spend succeeds: 5 − 2 = 3.
		Assert.Equal(3, tapJoy.totalHearts);
	}

	[Fact]
	public void FocusRequeriesAndQuitShutsTheServiceDown()
	{
		Load("MainMenu");
		// Loading the menu has already issued queries, so the baseline is taken first and only the
		// one caused by focus is compared.
		int queries = PrintedCount("TapJoyCallback : getUpdatePoints : 0");
		EngineHost.Focus(true);
		Run(0.1f);
		Assert.Equal(queries + 1, PrintedCount("TapJoyCallback : getUpdatePoints : 0"));
		EngineHost.Quit();
		Assert.True(Printed("[offer service] shut down"));
	}

	[Fact]
	public void BannersShowOnTheMenuAndHideOnTheScoresScreen()
	{
		Load("MainMenu");
		// On the default GooglePlay bundle the menu shows a banner but no interstitial, and
		// HighScore hides the banner without caching an interstitial.
		Assert.True(Printed("[native] ShowAd()"));
		Assert.False(Printed("[native] ShowInterstitial(main_menu)"));
		Load("HighScore");
		Assert.True(Printed("[native] HideAd()"));
		Assert.False(Printed("[native] CacheInterstitial(main_menu)"));
	}

	[Fact]
	public void InterstitialsOnRDGoogleWaitForEnoughGamesAndStopWithRemoveAds()
	{
		Configuration.BundleID = BundleID.RDGoogle;
		// The StatsManager exists before the menu loads, so gamesPlayed is already set one below
		// CHARTBOOST_STARTS_AFTER_PLAYED when the scene reads it.
		StatsManager stats = (StatsManager) new GameObject("Stats").AddComponent(typeof(StatsManager));
		stats.updateStat(Stats.gamesPlayed, int.Parse(Store.CHARTBOOST_STARTS_AFTER_PLAYED) - 1, StatOperation.set);
		Load("MainMenu");
		Assert.False(Printed("[native] ShowInterstitial(main_menu)"));
		// One more game reaches the threshold, and the next menu load shows the interstitial.
		stats.updateStat(Stats.gamesPlayed, 1, StatOperation.add);
		Load("MainMenu");
		Assert.Equal(1, PrintedCount("[native] ShowInterstitial(main_menu)"));
		Load("HighScore");
		Assert.True(Printed("[native] CacheInterstitial(main_menu)"));

		Load("MainMenu");
		((StoreUI) GameObject.Find("UI").GetComponent(typeof(StoreUI))).purchaseSucceeded(Store.IAP_remove_ads);
		// The count is taken after the purchase, so the equality below shows the next menu load
		// issues no further ShowAd.
		int shown = PrintedCount("[native] ShowAd()");
		Load("MainMenu");
		Assert.Equal(2, PrintedCount("[native] ShowInterstitial(main_menu)"));
		Assert.Equal(shown, PrintedCount("[native] ShowAd()"));
	}

	[Fact]
	public void ButtonsLogTheirAnalyticsEvents()
	{
		Play("Desert");
		Die();
		Click("bt_game_over");
		Click("bt_playagain");
		Run(0.1f);
		// The event names carry the theme in parentheses and the level number, so the test plays
		// Desert to pin both.
		foreach (string name in new[] { FlurryEvent.BTN_PLAY, "BTN_PRESS_(Desert)", "LOST_IN_LEVEL(1)", "BTN_RESTART_(Desert)", "BTN_PLAY AGAIN_(Desert)" })
			Assert.True(Printed("[native] FlurryLogEvent(" + name + ")"), name);
	}

	[Fact]
	public void ShareAndFacebookReachTheNativeBridgeWithTheScore()
	{
		Play();
		GameOver();
		string score = ScoreManager.Instance.currentScore.ToString();
		Click("shareScore");
		// StartsWith is used because the share line continues past the score text.
		Assert.Contains(EngineHost.Output, l => l.StartsWith("[native] ShareIt(I just scored " + score + " in #PigRush"));
		Click("submitFacebook");
		// The Facebook publish only appears after a run of frames.
		Run(0.1f);
		Assert.Contains(EngineHost.Output, l => l.StartsWith("[native] FBStreamPublish(") && l.Contains("I just scored " + score + " points!"));
	}

	[Fact]
	public void SocialSdkGetsItsConfigAndReadsFriendsUpToAHundred()
	{
		PPY.Init();
		Assert.True(Printed("[ppysocial] Init(apiKey:YOUR_PAPAYA_API_KEY;chinaApiKey:;SNSRegion:GLOBAL;timeToShowRegistration:2;billingChannels:ALL;LeaderboardVisible:1;)"));
		// Before any friends are added the list is empty.
		Assert.Empty(PPY.GetFriends());
		for (int i = 1; i <= 120; i++) PPYSocialStandIn.AddFriend(i, "friend" + i);
		PPYUser[] friends = PPY.GetFriends();
		for (int i = 0; i < 5; i++) friends = PPY.GetFriends();
		// 120 friends were added and GetFriends was called six times, yet the result holds 100,
		// ending at id 100: the first hundred in the order added, with no build-up across calls.
		Assert.Equal(100, friends.Length);
		Assert.Equal(100, friends[99].id);
		Assert.Equal("friend100", friends[99].name);
	}

	[Fact]
	public void AchievementsAreAnsweredToTheCallbackAndParsed()
	{
		string answer = null;
		PPYSocialStandIn.AddAchievement(7, "Porker", "Eat", true);
		PPYSocialStandIn.AddAchievement(8, "Fly", "Wings", false);
		GameObject receiver = new GameObject("Receiver");
		((AchievementsReceiver) receiver.AddComponent(typeof(AchievementsReceiver))).got = delegate(string s) { answer = s; };
		// Both calls answer to "onAchievements" on the GameObject named "Receiver"; only messages
		// containing ';' reach got, and the frame below delivers them.
		PPY.UnlockAchievement(8, "Receiver", "onAchievements");
		PPY.ListAchievements("Receiver", "onAchievements");
		EngineHost.Frame();
		PPYAchievement[] list = PPY.ConvertAchievements(answer);
		Assert.Equal(2, list.Length);
		// Achievement 7 was added with true and reads back as secret and locked; 8 reads back
		// unlocked after UnlockAchievement(8).
		Assert.True(list[0].secret && !list[0].unlock && list[1].unlock);
		Assert.Equal("Wings", list[1].description);
		// The leading count says 2 but only one record follows, so parsing runs past the end; a
		// non-numeric count fails as a FormatException.
		Assert.Throws<IndexOutOfRangeException>(() => PPY.ConvertAchievements("2;1,a,b,true,false"));
		Assert.Throws<FormatException>(() => PPY.ConvertAchievements("x;"));
	}

	public class AchievementsReceiver : MonoBehaviour
	{
		public Action<string> got;
		/// <summary>
		/// Looked up by the method name given to PPY; messages without ';' are dropped.
		/// </summary>
		void onAchievements(string message) { if (message.Contains(";")) got(message); }
	}

	[Fact]
	public void NativeWrappersReachTheBridgeOnlyOnADevice()
	{
		Action calls = delegate {
			AndroidNativeInterface.OpenedSceneCall("Main");
			AndroidNativeInterface.SetGameStateCall("Playing");
			AndroidNativeInterface.CreateAdCall();
			AndroidNativeInterface.FlurryOpenCatalogCall("hook");
			AndroidNativeInterface.PurchaseItemCall(Store.IAP_10_hearts);
			AndroidNativeInterface.ShowDialogCall("t;m");
		};
		calls();
		string[] expected = { "OpenedScene(Main)", "SetGameState(Playing)", "CreateAd()", "FlurryOpenCatalog(hook)", "PurchaseItem(hearts_10)", "ShowDialog(t;m)" };
		// Each wrapper writes exactly one "[native]" line, in call order, before the platform
		// switch.
		Assert.Equal(expected.Select(e => "[native] " + e), EngineHost.Output.Where(l => l.StartsWith("[native]")));

		EngineHost.Platform = RuntimePlatform.LinuxEditor;
		// Output is cleared so the check below sees only the second round of calls.
		EngineHost.Output.Clear();
		calls();
		Assert.DoesNotContain(EngineHost.Output, l => l.StartsWith("[native]"));
	}
}
