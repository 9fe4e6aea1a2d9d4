using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using galrerel;
using miberen;
using UnityEngine;
using Xunit;

// Groups G and I: ads and prompts (J31-J37), settings, input and system (J39-J42), each from the boot as the player
// goes. J43 (live tiles) has no test: nothing of it runs in this source.
public class JobsGITests : GameTest
{
	static void Click(Panel panel, string path) { panel.transform.Find(path).GetComponent<UIButton>().OnClick(); }

	// A pad button: its any-pad and pad-1 codes.
	static void Pad(int button) { Press(KeyCode.JoystickButton0 + button, KeyCode.Joystick1Button0 + button); }

	// A listener on the interstitial modules, as PluginManager is one: which of them answered "no fill". Listen waits
	// for the modules' start (once the ad weights are downloaded): a request before it is dropped.
	class AdListener : InterstitialManager.Delegate
	{
		public readonly List<string> noFill = new List<string>();

		public static AdListener Listen()
		{
			AdListener ads = new AdListener();
			InterstitialManager.Instance.AddDelegate(ads);
			RunUntil(() => InterstitialManager.Instance.IsInitialized, 300);
			return ads;
		}

		public void OnFailedToReceiveInterstitial(string module, InterstitialManager.Error error) { if (error == InterstitialManager.Error.ERROR_NO_FILL) noFill.Add(module); }
		public void OnInterstitialReceived(string module) { }
		public void OnRewardedInterstitialReceived(string module, int reward) { }
		public void OnRewardedInterstitialFinished(string module, int reward) { }
		public void OnPresentInterstitial(string module) { }
		public void OnInterstitialDismissed(string module) { }
		public void OnLeaveApplication(string module) { }
	}

	[Fact]
	public void J31_WithAdsOnTheMenusAskForInterstitialsAndNoFillLeavesTheGameRunning()
	{
		// A new player's ads are away: the backstage asks for no interstitial.
		BootToMap();
		AdListener ads = AdListener.Listen();
		ToBackstage();
		Assert.DoesNotContain("DefaultInterstitial", ads.noFill);

		// An older save with ads on that has reached level 5018: the banner was asked for (no fill: no room kept for it),
		// the backstage asks for an interstitial, every level start for a rewarded video; the third start finds no
		// interstitial and plays on.
		BootToMap(s => { s.playerSaveData.adsAway = false; s.levelSaveData.Add(new LevelSaveData { levelCode = 5018 }); });
		Assert.Equal(0f, Game.GetAdHeight());
		ads = AdListener.Listen();
		RunUntil(() => Opened(Panels.RemoveAdsPopups), 60);   // the remove-ads offer, due at once, put off
		Panels.RemoveAdsPopups.Button_Close();
		ToBackstage();
		Assert.Equal(new[] { "DefaultInterstitial" }, ads.noFill);
		for (int i = 0; i < 3; i++) LoadLevel("Europe", 43);
		Assert.Equal(3, ads.noFill.Count(x => x == "SuperSonicInterstitial"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.InterstitialActive);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
	}

	// A lost run's result screen in a debug build (no video network here: a debug build offers the video anyway).
	void ToVideoOffer()
	{
		BootToMap();
		Engine.IsDebugBuild = true;
		StartLevel("Europe", 43);
		CrashAndGiveUp();
		RunUntil(() => Opened(Panels.VideoAd));
	}

	[Fact]
	public void J32_TheResultScreenOffersAVideoWhoseRewardIsCreditedAndSaved()
	{
		ToVideoOffer();
		Assert.Equal(Language.Get("T_VIDEO_AD"), Label(Panels.VideoAd, "Request/Description"));
		int coins = Game.GetPlayerCoins();
		Panels.VideoAd.OnButtonPressed();
		Assert.Equal(PlaylistController.PlaylistStates.Paused, MasterAudio.OnlyPlaylistController.PlaylistState);
		// The network reports the video watched and closed.
		NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int)InterstitialConnector.CallbackMethods.CALLBACK_REWARDED_INTERSTITIAL_FINISHED, "SuperSonicInterstitial", "50");
		NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int)InterstitialConnector.CallbackMethods.CALLBACK_DISMISS_INTERSTITIAL, "SuperSonicInterstitial");
		Engine.Step();
		Assert.Equal(coins + 50, Game.GetPlayerCoins());
		Assert.Equal(coins + 50, Saved.coins);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
		Assert.False(Panels.VideoAd.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J32_TheVideoOfferClosesByItselfAfterFiveSeconds()
	{
		ToVideoOffer();
		Engine.RunFrames(140);
		Assert.Same(Panels.VideoAd, Panels.getTopPanel());
		Engine.RunFrames(20);
		Assert.DoesNotContain(Panels.VideoAd, Panels.PanelStack);
		Assert.False(Panels.VideoAd.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// Paris won (Berlin, 5004, unlocked): the backstage asks for a rating.
	void ToRatingPrompt()
	{
		BootToMap();
		foreach (int won in new[] { 5044, 5002, 5003 }) Game.DoUnlockNextLevel(won);
		ToBackstage(() => Panels.RateMe);
	}

	// The backstage entered again doesn't ask.
	static void BackstageAsksNothing()
	{
		ToBackstage();
		Engine.RunFrames(30);
		Assert.Same(Panels.Backstage, Panels.getTopPanel());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J33_UnlockingBerlinMakesTheBackstageAskForARatingAndRatingOpensTheStoreForGood()
	{
		ToRatingPrompt();
		Panels.RateMe.Button_Rate();
		Assert.Equal(new[] { "market://details?id=YOUR_APP_ID" }, Engine.OpenedUrls);
		BackstageAsksNothing();
		Assert.Equal(-1, Saved.rateMeTimeout);
	}

	// Closing (or Back) asks again an hour later; the due time is kept in the save and the next launch honours it.
	[Fact]
	public void J33_ClosingTheRatingPromptAsksAgainAnHourLaterEvenAfterARestart()
	{
		ToRatingPrompt();
		Press(KeyCode.Escape);
		Assert.Equal(1, Player.rateMeIndex);
		Assert.InRange(new DateTime(Player.rateMeTimeout), DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
		BackstageAsksNothing();

		BootToMap(s => s.playerSaveData.rateMeTimeout = DateTime.Now.AddMinutes(-1).Ticks);   // the hour is up
		ToBackstage(() => Panels.RateMe);
	}

	[Fact]
	public void J34_LikingTheFacebookPageOpensItAndTheNextPauseFliesThreeHeartsIn()
	{
		// Rated already; the Facebook prompt put off earlier and due again.
		BootToMap(s => { s.playerSaveData.rateMeTimeout = -1; s.playerSaveData.fbIndex = 1; s.playerSaveData.fbTimeout = DateTime.Now.AddMinutes(-1).Ticks; });
		ToBackstage(() => Panels.Facebook);
		Click(Panels.Facebook, "Panel_FacebookWindow/Button_Facebook");
		Assert.Equal(new[] { "https://www.facebook.com/pages/examplestudio/100000000000000" }, Engine.OpenedUrls);
		Assert.Equal(-2, Player.fbTimeout);
		RunUntil(() => !Panels.Facebook.gameObject.activeSelf, 60);

		int hearts = Game.GetHearts();
		Engine.SendApplicationPause(true);
		RunUntil(() => Opened(Panels.Facebook), 60);
		Assert.True(Panels.Facebook.transform.Find("Panel_FacebookWindow/Button_Thanks").gameObject.activeSelf);
		Click(Panels.Facebook, "Panel_FacebookWindow/Button_Close");   // the hearts fly first, then it closes
		Engine.RunFrames(20);
		Assert.True(Opened(Panels.Facebook));
		RunUntil(() => !Panels.Facebook.gameObject.activeSelf, 120);
		Assert.Equal(hearts + 3, Game.GetHearts());
		Assert.Equal((hearts + 3).ToString(), Label(Panels.MenuHUD, "HUD_Coin Counter/Label_Heart"));
		Assert.Equal(-1, Player.fbTimeout);
	}

	// The main-menu book's social buttons (Panel_MainMenu) are on no panel the game opens, so only the info text is reached.
	[Fact]
	public void J35_OptionsInfoScrollsItsTextAndLinksThePrivacyPolicy()
	{
		BootToMap();
		Panels.MenuHUD.Button_Options();
		Engine.RunFrames(10);
		Click(Panels.OptionsInMenu, "NavButtons/NavButtons_BG/Buttons/Button_Info");
		Assert.True(Opened(Panels.InfoPanel));
		Engine.RunFrames(2);
		Transform text = Panels.InfoPanel.transform.Find("Scroll View");
		float top = text.localPosition.y;
		Stick("Mouse ScrollWheel", -0.1f);
		Assert.True(text.localPosition.y > top);
		Click(Panels.InfoPanel, "Button_PrivacyPolicy");
		Assert.Equal(new[] { "http://play.example/privacy/" }, Engine.OpenedUrls);
		Press(KeyCode.Escape);
		Assert.DoesNotContain(Panels.InfoPanel, Panels.PanelStack);
		Assert.Same(Panels.OptionsInMenu, Panels.getTopPanel());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J36_TheMoreGamesPageComesFirstAndItsPlayLeadsThroughTheIntroIntoTheGame()
	{
		Boot.Start(save, address);
		RunUntil(() => Application.loadedLevel == 1 && Opened(Panels.Intro), 60);   // the page (its stand-in) shown, its Play pressed
		RunUntil(() => Application.loadedLevel == 2, 120);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void J37_EachLaunchClearsTheFanMailNotificationsAndSchedulesThemADayAndAWeekAhead()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { BootToFirstMenu(); }
		finally { Console.SetOut(console); }
		string[] lines = log.ToString().Split('\n').Select(x => x.TrimEnd('\r')).ToArray();
		string mail = Language.Get("T_APPNAME") + ": " + Language.Get("T_DAILY_FANMAIL");
		int cleared = Array.IndexOf(lines, "Notifications cleared");
		Assert.True(cleared >= 0);
		Assert.Equal(new[] { "Notification in 604800 s: " + mail, "Notification in 86400 s: " + mail },
			lines.Skip(cleared + 1).Where(x => x.StartsWith("Notification")));
	}

	[Fact]
	public void J39_OptionsSetTheSoundAndMusicVolumesAndARestartKeepsThem()
	{
		BootToMap();
		Panels.MenuHUD.Button_Options();
		Engine.RunFrames(10);
		Transform content = Panels.OptionsInMenu.transform.Find("Background/Content Widget");
		Assert.False(content.Find("Slider_Haptics").gameObject.activeSelf);   // no vibration here
		Assert.True(WorldMapController.Instance.blockInput);
		content.Find("Slider_Sound").GetComponent<UISlider>().value = 0.4f;
		content.Find("Slider_Music").GetComponent<UISlider>().value = 0.2f;
		Assert.Equal(0.4f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
		Click(Panels.OptionsInMenu, "NavButtons/NavButtons_BG/Buttons/Button_Confirm");
		Assert.DoesNotContain(Panels.OptionsInMenu, Panels.PanelStack);
		Assert.False(WorldMapController.Instance.blockInput);
		Engine.SendApplicationPause(true);   // the app goes to the background: the save is written

		BootToFirstMenu();
		Assert.Equal(0.4f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0.2f, MasterAudio.Instance.masterPlaylistVolume);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J40_BackOnTheMapAsksToQuitAbortStaysAndQuitSavesAndExits()
	{
		BootToMap();
		Press(KeyCode.Escape);
		Assert.True(Opened(Panels.QuitPanel));
		Press(KeyCode.Escape);
		Assert.DoesNotContain(Panels.QuitPanel, Panels.PanelStack);
		Assert.False(Engine.QuitRequested);
		Game.IncrementPlayerCoins(7);
		Press(KeyCode.Escape);
		Click(Panels.QuitPanel, "Button_Quit");
		Assert.True(Engine.QuitRequested);
		Assert.Equal(7, Saved.coins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J41_APadDrivesTheMenusBackClosesTheTopPanelAndPluggingItShowsToasts()
	{
		BootToMap();
		Input.SetJoystickNames("Gamepad");
		RunUntil(() => Notice == Language.Get("T_CONTROLLER_CONNECTED"), 300);
		Assert.True(InputController.gamepadConnected);
		Pad(2);   // X: options
		Engine.RunFrames(10);
		GamePadMenuController pad = Panels.GamepadController;
		Assert.True(Opened(Panels.OptionsInMenu));
		Assert.Same(Panels.OptionsInMenu.navButtons[(int)NavButtons.ButtonType.Confirm], pad.activeElement);
		Stick("Axis X", -1f);
		Assert.Same(Panels.OptionsInMenu.navButtons[(int)NavButtons.ButtonType.Info], pad.activeElement);
		Assert.NotNull(pad.activeElement.transform.Find("Highlight"));   // framed
		Pad(0);   // A: the focused button
		Assert.True(Opened(Panels.InfoPanel));
		Pad(1);   // B: back, twice
		Assert.Same(Panels.OptionsInMenu, Panels.getTopPanel());
		Pad(1);
		Assert.Same(Panels.MenuHUD, Panels.getTopPanel());
		Input.SetJoystickNames();
		RunUntil(() => Notice == Language.Get("T_CONTROLLER_DISCONNECTED"), 300);
		Assert.False(InputController.gamepadConnected);
	}

	[Fact]
	public void J42_PadCombosGiveHeartsAndUnlockTheFocusedLevelOnlyInADebugBuild()
	{
		BootToMap(s => s.playerSaveData.lastPlayedLevel = 5044);   // the map focuses London
		Input.SetJoystickNames("Gamepad");
		RunUntil(() => InputController.gamepadConnected, 300);
		int hearts = Game.GetHearts();
		Action tenHearts = () => { Pad(5); Pad(5); Pad(4); Pad(4); Stick("Axis Y", -1f); Stick("Axis Y", 1f); };
		tenHearts();
		Assert.Equal(hearts, Game.GetHearts());
		Engine.IsDebugBuild = true;
		tenHearts();
		Assert.Equal(hearts + 10, Game.GetHearts());
		Assert.Equal((hearts + 10).ToString(), Label(Panels.MenuHUD, "HUD_Coin Counter/Label_Heart"));
		Assert.Null(Game.GetLevelData(5002));
		Pad(4); Pad(5); Stick("Axis Y", -1f); Stick("Axis Y", 1f); Stick("Axis X", -1f); Stick("Axis X", 1f);
		Assert.True(Game.GetLevelData(5044).completed);
		Assert.NotNull(Game.GetLevelData(5002));   // Dublin, after London
		Assert.Empty(Engine.Exceptions);
	}

	// An unknown level just closes the picker; a known one starts that level.
	[Fact]
	public void J42_TheLevelPickerStartsTheChosenLevel()
	{
		BootToMap();
		Engine.IsDebugBuild = true;
		ToBackstage();
		Transform window = Panels.LevelSelection.transform.Find("LevelSelectionWindow");
		Action<string, string> pick = (chapter, level) =>
		{
			Panels.Backstage.Button_LevelSelection();
			window.Find("Chapter").GetComponent<UILabel>().text = chapter;
			window.Find("Level").GetComponent<UILabel>().text = level;
			Panels.LevelSelection.Confirm();
			Engine.Step();
		};
		pick("Europe", "99");
		Assert.DoesNotContain(Panels.LevelSelection, Panels.PanelStack);
		Assert.Equal("Menu", Application.loadedLevelName);
		pick("North America", "1");
		RunUntil(() => Application.loadedLevelName == "Game" && Opened(Panels.Analytics));
		Assert.Equal(5060, Game.CurrentLevel.code);
	}
}
