using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using galrerel;
using miberen;
using UnityEngine;
using Xunit;

// Groups A (J2-J5) and B (J6-J9): the plumbing under the first run, and the first run itself, from the boot on.
public class JobsABTests : GameTest
{
	static string IntroText { get { return Label(Panels.IntroductionPanel, "label"); } }

	// Launches the game up to its first menu and lets it settle (fades, delayed panels, first-visit popups).
	void Launch()
	{
		BootToFirstMenu();
		Engine.RunFrames(30);
	}

	// A player who made their character earlier, the introductions still unread: the launch opens the world map.
	void LaunchWithCharacter()
	{
		BootToMap(s => s.playerSaveData.SeenWMTutorial = s.playerSaveData.SeenBS1Tutorial = false);
		Engine.RunFrames(30);
	}

	// The first launch, the character confirmed as it is: the tutorial level's pre-run menu, its introduction read.
	void EnterTutorialLevel()
	{
		Launch();
		Panels.CharacterCustomization.Button_Play();
		Engine.RunFrames(60);
		Assert.Equal("Game", Application.loadedLevelName);
		Panels.IntroductionPanel.Button_Okay();
	}

	[Fact]
	public void J2_RoomsChangeThroughLoadingWithTheirMusic()
	{
		BootToMap();
		Engine.RunFrames(30);
		Assert.Equal("Map", MasterAudio.OnlyPlaylistController.PlaylistName);

		Panels.MenuHUD.Button_Backstage();
		Engine.RunFrames(30);

		Assert.Equal(new[] { "WorldMap", "Loading", "Menu" }, Engine.LoadedScenes.Skip(Engine.LoadedScenes.Count - 3));
		Assert.Equal(GameController.Scenes.WorldMap, Game.lastScene);
		Assert.True(Panels.PanelIsInStack(Panels.Backstage));
		Assert.Equal("Menu", MasterAudio.OnlyPlaylistController.PlaylistName);

		Game.LoadWorldRoom();   // and back to the map the same way
		RunUntil(() => Application.loadedLevelName == "WorldMap");
		Assert.Equal(new[] { "Menu", "Loading", "WorldMap" }, Engine.LoadedScenes.Skip(Engine.LoadedScenes.Count - 3));
	}

	[Fact]
	public void J3_AnOlderSaveIsMigratedAtLaunchAndKeepsItsProgress()
	{
		Launch();
		SaveDataContainer old = SaveDataContainer.Load(SavePath);
		old.version = 5;
		old.playerSaveData.coins = 321;
		old.playerSaveData.characterCustomization = false;
		old.playerSaveData.distance.RemoveAt(1);
		old.hallOfFameSaveData.dodged = new[] { 4, 5 };
		old.interstitialInformationData = null;
		old.Save(SavePath);

		Launch();

		SaveDataContainer loaded = Game.GetSaveDataContainer();
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal(SaveDataContainer.saveGameVersion, loaded.version);
		Assert.Equal(321, loaded.playerSaveData.coins);
		Assert.Equal(new[] { 4, 5, 0, 0, 0, 0, 0, 0, 0 }, loaded.hallOfFameSaveData.dodged);
		Assert.Equal(new[] { 0, 1 }, loaded.playerSaveData.distance.Select(x => x.continentID));
		Assert.Equal(8, loaded.interstitialInformationData.AdmobInterstitial_weight);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J3_AGarbageSaveFileStartsTheGameAfresh()
	{
		Directory.CreateDirectory(save);
		File.WriteAllText(SavePath, "not a save");

		Launch();

		Assert.Same(Panels.CharacterCustomization, Panels.getTopPanel());
		Assert.Equal(25, Player.hearts);
		Assert.Equal(25, Saved.hearts);
	}

	// Turkish has no column of its own: the first column's texts and the default font. Thai has its font, chosen (by
	// PluginManager) before the font object's Init applies it.
	[Fact]
	public void J4_TheDeviceLanguagePicksTheTextsAndTheFont()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("tr-TR");
			LaunchWithCharacter();
			Assert.Equal("tr", Language.currentLocale.LanguageCode);
			Assert.Equal("Default", Font());
			Assert.Equal("This is the tour map. Pick a city for your next gig.", IntroText);

			CultureInfo.CurrentUICulture = new CultureInfo("th-TH");
			BootToFirstMenu();
		}
		finally { CultureInfo.CurrentUICulture = culture; }
		Assert.Equal("th", Language.currentLocale.LanguageCode);
		Assert.Equal("Garuda", Font());
		Assert.Equal("OK", Language.Get("T_INFO_OK"));
		Assert.Equal("T_NO_SUCH_TEXT", Language.Get("T_NO_SUCH_TEXT"));
	}

	static string Font() { return ((GameObject)Resources.Load("Fonts/SDLFont")).GetComponent<FontSwitcher>().activeFont.name; }

	[Fact]
	public void J5_TheAdAndOfferwallWeightsComeFromTheContentServer()
	{
		Launch();
		Engine.RunFrames(60);

		Assert.True(InterstitialManager.Instance.IsInitialized);
		Assert.Equal(new[] { "3", "5", "1" }, new[] { "ChartBoost", "Admob", "AdColony" }.Select(x => InterstitialManager.Instance.GetBackendData("DefaultInterstitial")[x + "Interstitial.weight"]));
		Assert.Equal("3", VirtualCurrencyManager.Instance.GetBackendData("DefaultVirtualCurrency")["SponsorpayOfferwall.weight"]);
		Assert.True(VirtualCurrencyManager.Instance.IsInitialized);
		// A configured type is used only where it fits this platform; the Android-only backends fall back to dummies.
		Assert.IsType<InterstitialBackendMetaConfig>(InterstitialManager.Instance.GetModule());
		Assert.IsType<InterstitialBackendDummy>(InterstitialManager.Instance.GetModule("SuperSonicInterstitial"));
	}

	// Offline, the queued download waits for a ping to answer and tries again every few seconds; a download that
	// brings no readable content leaves the defaults.
	[Fact]
	public void J5_OfflineTheDownloadWaitsForAServerAndUnreadableContentGivesTheDefaults()
	{
		Boot.Start(save, null);
		Assert.True(Boot.RunToFirstMenu(null));
		Engine.RunFrames(180);
		Assert.False(InterstitialManager.Instance.IsInitialized);

		server.Xml = "<html>maintenance</html>";
		Engine.ServerAddress = address;
		Engine.RunFrames(180);

		Assert.True(InterstitialManager.Instance.IsInitialized);
		Assert.Equal(new[] { "2", "2", "6" }, new[] { "ChartBoost", "Admob", "AdColony" }.Select(x => InterstitialManager.Instance.GetBackendData("DefaultInterstitial")[x + "Interstitial.weight"]));
		Assert.Equal("1", VirtualCurrencyManager.Instance.GetBackendData("DefaultVirtualCurrency")["SuperSonicOfferwall.weight"]);
	}

	[Fact]
	public void J6_TheCharacterIsMadeFromOwnedItemsAndPlayStartsTheTutorial()
	{
		Launch();
		Panel_CharacterCustomization creator = Panels.CharacterCustomization;
		Assert.Same(creator, Panels.getTopPanel());
		Assert.False(Panels.IntroductionPanel.gameObject.activeSelf);   // the backstage introduction waits

		creator.Button_Gender();
		Assert.Equal(1, Game.GetCustomizationValues()[0]);
		foreach (int code in new[] { 3041, 3012, 3012 })   // a hat, tapped again, stays on
			creator.Button_SelectItem(creator.GetComponentsInChildren<CustomizationItem>().First(x => x.itemCode == code).gameObject);
		Assert.Contains(3041, Game.GetCustomizationValues());
		Assert.Contains(3012, Game.GetCustomizationValues());
		for (int i = 0; i < 10; i++)
		{
			creator.Button_Randomize();
			foreach (int code in Game.GetCustomizationValues().Skip(1).Where(x => x > 0))
				Assert.Equal((int)ShopItemState.Bought, Game.GetShoppedItems().Find(x => x.code == code).status);
		}
		creator.Button_Play();
		Engine.RunFrames(60);

		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(5001, Game.CurrentLevel.code);
		Assert.True(Panels.Tutorial.gameObject.activeSelf);
		Engine.SendApplicationPause(true);
		Assert.False(Saved.characterCustomization);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J7_EachScreenIntroducesItselfOnTheFirstVisitOnly()
	{
		LaunchWithCharacter();
		Assert.Same(Panels.IntroductionPanel, Panels.getTopPanel());
		Assert.Equal(Language.Get("T_INTRODUCTION_WORLDMAP"), IntroText);
		Panels.IntroductionPanel.Button_Okay();

		Panels.MenuHUD.Button_Backstage();
		Engine.RunFrames(30);
		Assert.Equal(Language.Get("T_INTRODUCTION_BACKSTAGE_1"), IntroText);
		Panels.IntroductionPanel.Button_Okay();
		Engine.RunFrames(15);
		Assert.Equal(Language.Get("T_INTRODUCTION_BACKSTAGE_2"), IntroText);
		Panels.TriggerBack();
		Engine.RunFrames(15);
		Assert.Same(Panels.Backstage, Panels.getTopPanel());

		Game.LoadWorldRoom();
		Engine.RunFrames(30);
		Assert.Same(Panels.MenuHUD, Panels.getTopPanel());
		Assert.True(Player.SeenWMTutorial && Player.SeenBS1Tutorial && Player.SeenBS2Tutorial);
		Assert.Empty(Engine.Exceptions);
	}

	// The tutorial level's run, the player touching each coin as it comes and passing the obstacle: each tutorial
	// pattern has its hint, three solved runs of it fill the three check marks, and after the last the tutorial ends.
	[Fact]
	public void J8_TheTutorialRunTeachesPatternByPatternAndEnds()
	{
		EnterTutorialLevel();
		Panels.Analytics.Button_Yes();
		Panels.MainMenu.Button_Play();
		Engine.Step();
		GameObject.Find("Player_Rig").GetComponent<Animator>().Play("StageExit");   // the animator's move: off the stage
		Assert.True(TutorialController.Instance.IsActive());
		Transform description = Panels.Tutorial.transform.Find("Description");
		ScrollController scroll = Game.ScrollController;
		Collider2D player = Game.Player.GetComponent<Collider2D>();
		List<string> hints = new List<string>();
		int filled = 0, fullRows = 0;
		for (int frame = 0; frame < 2000 && TutorialController.Instance.IsActive(); frame++)
		{
			foreach (Coin coin in UnityEngine.Object.FindObjectsOfType<Coin>())
				if (coin.state == Coin.States.Idle && Mathf.Abs(coin.transform.position.x - scroll.GetGameOffset()) < 1f) coin.SendMessage("OnTriggerEnter2D", player);
			Engine.Step();
			string hint = description.GetComponent<UILabel>().text;
			if (hints.LastOrDefault() != hint) hints.Add(hint);
			int now = Enumerable.Range(1, 3).Count(i => description.Find("Check" + i).GetComponent<UISprite>().spriteName == "spr_MissionDone01");
			if (now == 3 && filled < 3) fullRows++;
			filled = now;
		}

		Assert.False(TutorialController.Instance.IsActive());
		Assert.Equal(new[] { "COINS", "1", "3", "4" }.Select(x => Language.Get("T_TUTORIAL_TEXT_" + x)), hints.Take(4));
		Assert.Equal(3, fullRows);
		Engine.RunFrames(15);
		Assert.False(Panels.Tutorial.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// With a gamepad the jump hint is split around the button's icon at the text's {...} placeholder.
	[Fact]
	public void J8_WithAGamepadTheJumpHintShowsTheButtonIcon()
	{
		EnterTutorialLevel();
		Input.SetJoystickNames("Gamepad");
		Engine.RunFrames(180);   // the controller-connected notice waits out the level's first seconds
		Panels.Analytics.Button_Yes();
		Press(KeyCode.Joystick1Button0);
		Panels.MainMenu.Button_Play();
		Engine.RunFrames(90);

		Transform pad = Panels.Tutorial.transform.Find("GPDescription");
		Assert.True(pad.gameObject.activeSelf);
		Assert.Equal(new[] { "Press ", " to jump" }, new[] { "LabelLeft", "LabelRight" }.Select(x => Label(pad, x)));
		Assert.True(pad.Find("GPIcon").GetComponent<UISprite>().enabled);
		Assert.Equal("spr_GP_Default_A", pad.Find("GPIcon").GetComponent<UISprite>().spriteName);
		Assert.Empty(Engine.Exceptions);
	}

	// Leaving the tutorial from the pause menu asks to skip it; yes counts the level as completed.
	[Fact]
	public void J8_LeavingTheTutorialForTheMapSkipsItAsCompleted()
	{
		EnterTutorialLevel();
		Panels.Analytics.Button_Yes();
		Panels.MainMenu.Button_Back();
		Engine.RunFrames(15);
		Panels.PausePanel.GoMap();
		Engine.RunFrames(15);
		Assert.Same(Panels.PopUp, Panels.getTopPanel());
		Assert.Equal(Language.Get("T_SKIP_TUTORIAL"), Label(Panels.PopUp, "label"));

		((Panel_Popup)Panels.PopUp).Button_Yes();
		Engine.RunFrames(60);
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.True(Game.GetLevelData(5001).completed);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J9_TheAnalyticsPromptHoldsThePauseAndNoTurnsAnalyticsOff()
	{
		EnterTutorialLevel();
		Assert.Same(Panels.Analytics, Panels.getTopPanel());
		Assert.True(AnalyticsManager.Instance.IsInitialized);
		Panels.HudPanel.Button_Options();
		Assert.False(Panels.PausePanel.gameObject.activeSelf);
		Panels.Analytics.Button_PrivacyPolicy();
		Assert.Equal("http://play.example/privacy/", Engine.OpenedUrls.Last());

		Panels.TriggerBack();
		Engine.RunFrames(15);
		Assert.Equal(0, Player.analyticsEnabled);
		Assert.False(AnalyticsManager.Instance.IsInitialized);
		Panels.MainMenu.Button_Play();
		Engine.RunFrames(5);
		Assert.True(Game.GetGameStarted());
		Assert.Empty(Engine.Exceptions);
	}

	// Play under the unanswered prompt starts no run and leaves the level menu; once answered, Play starts the run.
	[Fact]
	public void J9_PlayUnderTheAnalyticsPromptKeepsTheLevelMenu()
	{
		EnterTutorialLevel();
		Panels.MainMenu.Button_Play();
		Engine.RunFrames(5);
		Assert.False(Game.GetGameStarted());
		Assert.Same(Panels.Analytics, Panels.getTopPanel());
		Assert.True(Panels.PanelIsInStack(Panels.MainMenu) && Panels.MainMenu.gameObject.activeSelf);
		Panels.Analytics.Button_Yes();
		Play();
	}
}
