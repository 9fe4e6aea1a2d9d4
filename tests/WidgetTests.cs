using System;
using System.Collections.Generic;
using System.IO;
using MissionInfo;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WidgetTests : IDisposable
{
	const int London = 5044;  // missions 55, 9, 53 (2 head bumps)
	const int Glasgow = 5001; // endless; third slot starts with 53 (3 head bumps), then 81

	// The GameController as the boot leaves it (object inactive, so the rest of its Awake does
	// not run), with a fresh save and its companion controllers.
	readonly GameController game;

	public WidgetTests()
	{
		Boot.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "widgets-" + Guid.NewGuid());
		GameObject go = new GameObject("GameController");
		go.SetActive(false);
		game = GameController.Instance = go.AddComponent<GameController>();
		go.AddComponent<MissionController>().Singleton();
		go.AddComponent<HOFController>().Singleton();
		go.AddComponent<AchievementController>().Singleton();
		game.WriteNewSaveGame();
	}

	public void Dispose()
	{
		Boot.Reset();
		GameController.Instance = null;
		PanelsController.Instance = null;
		InputController.ActiveJoystickID = -1;
		InputController.currentInput = InputController.InputType.Null;
		InputController.ConnectedDevices = 0;
		typeof(InputController).GetProperty("gamepadConnected").SetValue(null, false);
	}

	static GameObject Child(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform t = parent.transform.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.SetParent(parent.transform, false);
			}
			parent = t.gameObject;
		}
		return parent;
	}

	static GPSelectableElement Element(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>();
		return go.AddComponent<GPSelectableElement>();
	}

	// The UI root with its gamepad controller, a pad active.
	static GamePadMenuController Pad()
	{
		PanelsController panels = new GameObject("UI Root").AddComponent<PanelsController>();
		GameObject gc = new GameObject("GC");
		GameObject highlight = Child(gc, "Highlight");
		highlight.AddComponent<UISprite>();
		highlight.AddComponent<TweenAlpha>();
		panels.GamepadController = gc.AddComponent<GamePadMenuController>().SetField("ControllerHighlight", highlight);
		InputController.ActiveJoystickID = 1;
		InputController.currentInput = InputController.InputType.Gamepad;
		return panels.GamepadController;
	}

	[Fact]
	public void PadMoveSelectsTheLinkedNeighbourAndFramesIt()
	{
		GamePadMenuController pad = Pad();
		GPSelectableElement play = Element("Play"), shop = Element("Shop");
		play.RIGHT = shop;
		pad.SelectElement(play);
		Input.SetAxis("Axis X", 1f);
		Engine.Step();
		Assert.Same(shop, pad.activeElement);
		Assert.Same(shop.transform, GameObject.Find("Highlight").transform.parent);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PadMoveRunsTheDirectionsNotifyHandlerOfTheGrid()
	{
		GamePadMenuController pad = Pad();
		Panel panel = new GameObject("InApp").AddComponent<Panel_Analytics>();
		GPSelectableElement item = Element("Item"), hud = Element("HUD_Button_Play");
		panel.DefaultSelectedButton = hud;
		item.NotifyOnGamepadUP.Set(panel, "GPSelectDefaultElement");
		pad.SelectElement(item);
		Input.SetAxis("Axis Y", -1f);
		Engine.Step();
		Assert.Same(hud, pad.activeElement);
	}

	[Fact]
	public void JumpPressAndReleaseClicksTheFocusedButton()
	{
		GamePadMenuController pad = Pad();
		GPSelectableElement ok = Element("Button_Ok");
		UIButton button = ok.gameObject.AddComponent<UIButton>();
		int clicks = 0;
		button.onClick.Add(new EventDelegate(() => clicks++));
		pad.SelectElement(ok);
		Input.SetKey(KeyCode.JoystickButton0, true);
		Engine.Step();
		Assert.Equal(UIButtonColor.State.Pressed, button.state);
		Assert.Equal(0, clicks);
		Input.SetKey(KeyCode.JoystickButton0, false);
		Engine.Step();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void GamepadGlyphsShowOnlyWhileAPadDrivesTheMenus()
	{
		UISprite glyph = new GameObject("Glyph").AddComponent<UISprite>();
		glyph.gameObject.AddComponent<GPIcon>();
		new GameObject("GPIcons").AddComponent<GPIconController>();
		GamePadMenuController pad = Pad();
		InputController.currentInput = InputController.InputType.Touch;
		Engine.RunFrames(10); // the UI root collects the glyphs 0.23 s after it starts
		Assert.False(glyph.enabled);
		InputController.currentInput = InputController.InputType.Gamepad;
		pad.OnInputModeChange(true);
		Assert.True(glyph.enabled);
		Assert.Equal("spr_GP_Default_A", glyph.spriteName);
	}

	[Fact]
	public void BackstageCounterShowsNewUpgradesAndUnseenItemsThenHides()
	{
		Panel score = new GameObject("LevelScore").AddComponent<Panel_Analytics>();
		GameObject counter = Child(score.gameObject, "NavButtons/NavButtons_BG/Buttons/Button_Backstage/ShoppingCounter");
		UISprite badge = counter.AddComponent<UISprite>();
		counter.AddComponent<ShowBuyableCount>();
		UILabel label = Child(counter, "Label").AddComponent<UILabel>();
		game.GetSaveDataContainer().playerSaveData.customization[0] = (int)PlayerGender.Female;
		game.buyableDict = new Dictionary<PlayerGender, List<int>> {
			{ PlayerGender.Male, new List<int> { 4, 4, 4, 4, 4 } },
			{ PlayerGender.Female, new List<int> { 1, 0, 0, 0, 2 } },
			{ PlayerGender.Uni, new List<int> { 0, 1, 0, 0, 0 } } };

		score.UpdateBackstageButton(); // a fresh save has three new upgrades: double coin, jump, revive
		Assert.Equal("7", label.text);
		Assert.True(badge.enabled);

		foreach (GameController.Upgradeable u in new[] { GameController.Upgradeable.DoubleCoin, GameController.Upgradeable.Jump, GameController.Upgradeable.Revive })
			game.SetPowerupUpgradeLevel(u, 0);
		game.buyableDict[PlayerGender.Female] = game.buyableDict[PlayerGender.Uni] = new List<int> { 0, 0, 0, 0, 0 };
		score.UpdateBackstageButton();
		Assert.False(badge.enabled);
	}

	[Fact]
	public void NewUpgradeShowsItsBadgeAndEmptyBarUntilOpened()
	{
		PanelsController panels = new GameObject("UI Root").AddComponent<PanelsController>();
		GameObject shop = new GameObject("Upgrade");
		shop.SetActive(false);
		panels.Upgrade = shop.AddComponent<Panel_Upgrade>();
		UpgradeableItem item = null;
		NewUnlockedIndicator badge = null;
		UpgradeBar bar = null;
		Engine.Build(() => {
			GameObject row = new GameObject("DoubleCoin");
			item = row.AddComponent<UpgradeableItem>();
			badge = Child(row, "NewUnlocked").AddComponent<NewUnlockedIndicator>();
			badge.gameObject.AddComponent<TweenScale>();
			Child(row, "BG/InfoText/HiddenText");
			bar = Child(row, "Bar").AddComponent<UpgradeBar>();
			bar.fill = bar.gameObject.AddComponent<UISprite>();
			item.SetField("MyUpgradeable", GameController.Upgradeable.DoubleCoin).SetField("upgradeBar", bar)
				.SetField("Icon", Child(row, "Icon").AddComponent<UISprite>());
			Engine.Fill(row);
		});
		panels.Upgrade.SetField("Upgrades", new[] { item });
		Engine.Step();
		Assert.True(badge.IsVisible());
		Assert.Equal(0f, bar.fill.fillAmount);

		item.UnfoldText();
		Assert.False(badge.IsVisible());
		Assert.False(badge.gameObject.activeSelf);
		Assert.Equal(0, game.GetPowerupUpgradeLevel(GameController.Upgradeable.DoubleCoin));
	}

	[Fact]
	public void UpgradeListClosesTheGapOfHiddenRowsAndKeepsItsOrder()
	{
		GameObject shop = new GameObject("Upgrade");
		Panel_Upgrade panel = shop.AddComponent<Panel_Upgrade>();
		HG_UITable_SortY table = Child(shop, "Background/BG/Scroll View/Table").AddComponent<HG_UITable_SortY>();
		table.padding = 10;
		panel.SetField("table", table);
		Transform magnet = Row(table, "Magnet", -220f, 80), surf = Row(table, "Surf", 0f, 100), boat = Row(table, "Boat", -110f, 100);
		boat.gameObject.SetActive(false); // locked upgrades are hidden
		Engine.Step();
		Assert.Equal(0f, surf.localPosition.y);
		Assert.Equal(-110f, magnet.localPosition.y);
		Assert.Empty(Engine.Exceptions);
	}

	static Transform Row(HG_UITable_SortY table, string name, float y, int height)
	{
		GameObject row = Child(table.gameObject, name);
		row.transform.localPosition = new Vector3(0f, y, 0f);
		row.AddComponent<UISprite>().height = height;
		return row.transform;
	}

	[Fact]
	public void ScoreScreenSideBarsUnfoldOnOpenAndFoldAtOnceWhenReset()
	{
		Panel score = new GameObject("Score").AddComponent<Panel_Analytics>();
		score.IsEnabled = true;
		GameObject bar = Child(score.gameObject, "LeftBar");
		bar.AddComponent<SideBar>();
		TweenScale unfold = bar.AddComponent<TweenScale>();
		unfold.from = new Vector3(1f, 0f, 1f);
		unfold.duration = 0.3f;
		unfold.enabled = false;
		score.OpenSideBars();
		Engine.RunFrames(12);
		Assert.Equal(1f, bar.transform.localScale.y);
		score.SetSideBarsClosed();
		Engine.Step();
		Assert.Equal(0f, bar.transform.localScale.y);
	}

	ScoreScreenStar Socket(string name)
	{
		ScoreScreenStar socket = new GameObject(name).AddComponent<ScoreScreenStar>();
		socket.star = Child(socket.gameObject, "Star");
		TweenScale pop = socket.star.AddComponent<TweenScale>();
		pop.delay = 0.1f;
		pop.duration = 0.5f;
		socket.fill = socket.gameObject.AddComponent<UISprite>();
		socket.Init();
		return socket;
	}

	void StartLevel(int code)
	{
		AudioHelper.Init();
		new GameObject("AudioController").AddComponent<AudioController>();
		game.CurrentLevel = DB.instance.GetItem(code);
		if (game.CurrentLevel.GetItemType().endlessLevel)
		{
			game.SetField("isEndlessLevel", true);
			MissionController.instance.InitEndlessMissions(game.CurrentLevel.GetItemType().endlessLevelMissions);
		}
		else
			MissionController.instance.InitMissions(game.CurrentLevel.GetItemType().levelMissions);
	}

	[Fact]
	public void LevelScoreStarPopsInOnlyForADoneMission()
	{
		StartLevel(London);
		MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.HeadBump));
		MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.HeadBump));
		ScoreScreenStar first = Socket("StarSocket 1"), third = Socket("StarSocket 3");
		Assert.True(first.SolveStar(1) < 0.6f);
		Assert.False(first.star.activeSelf);
		Assert.Equal(0.6f, third.SolveStar(3), 3);
		Assert.True(third.star.activeSelf);
	}

	[Fact]
	public void EndlessScoreReplacesADoneMissionWithTheNextOfItsSlot()
	{
		StartLevel(Glasgow);
		for (int i = 0; i < 3; i++)
			MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.HeadBump));
		ScoreScreenStar socket = Socket("StarSocket");
		socket.SolveStar(3);
		Assert.Equal(1f, socket.fill.fillAmount);
		socket.Replace(2);
		socket.RefreshFillAmount();
		Assert.Equal(81, MissionController.instance.GetActiveMissions()[2].GetID());
		Assert.False(socket.star.activeSelf);
		Assert.Equal(0f, socket.fill.fillAmount);
	}

	[Fact]
	public void ResumeCountdownTicksInRealTimeAndBackEndsItAtOnce()
	{
		PanelsController panels = new GameObject("UI Root").AddComponent<PanelsController>();
		GameObject frozen = new GameObject("Run");
		frozen.SetActive(false);
		panels.PausePanel = frozen.AddComponent<Panel_Pause>().SetField("<prevScrollSpeed>k__BackingField", 12f);
		panels.PanelStack.Add(panels.PausePanel);
		ScrollController scroll = frozen.AddComponent<ScrollController>();
		game.SetField("<ScrollController>k__BackingField", scroll).SetField("<stateSwitcher>k__BackingField", frozen.AddComponent<StateSwitcher>());
		UIEffectsController effects = new GameObject("UIEffects").AddComponent<UIEffectsController>();
		UILabel label = Child(effects.gameObject, "Text").AddComponent<UILabel>();
		Time.timeScale = 0f;

		effects.Countdown(3, 0.45f);
		Assert.Equal("3", label.text);
		Engine.RunFrames(15);
		Assert.Equal("2", label.text);
		Assert.Equal(0f, Time.timeScale);

		panels.TriggerBack();
		Assert.False(panels.CountingDown);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(12f, scroll.GetScrollSpeed());
	}

	[Fact]
	public void LocalizedLabelTranslatesTheKeyItHolds()
	{
		galrerel.Language.Load("Localization", "en");
		UILabel label = new GameObject("TextOverlay").AddComponent<UILabel>();
		LocalizedLabel localized = label.gameObject.AddComponent<LocalizedLabel>();
		label.text = "T_LEVEL_COMPLETED";
		localized.Init();
		Engine.Step(); // Start translates again
		Assert.Equal("Level completed!", label.text);
	}

	[Fact]
	public void FontChosenBeforeInitIsAppliedByInit()
	{
		Engine.RegisterPrefab("Fonts/SDLFont", go => go.AddComponent<FontSwitcher>().fonts =
			new UnityEngine.Object[] { new GameObject("Default"), new GameObject("Garuda"), new GameObject("Slackey") });
		FontSwitcher.SetFont(FontSwitcher.Fonts.Garuda); // PluginManager.Awake for a Thai locale
		FontSwitcher font = ((GameObject)Resources.Load("Fonts/SDLFont")).GetComponent<FontSwitcher>();
		font.Init();
		Assert.Equal("Garuda", font.activeFont.name);
		FontSwitcher.SetFont(FontSwitcher.Fonts.Slackey);
		Assert.Equal("Slackey", font.activeFont.name);
	}

	[Fact]
	public void ControllerToastsQueueAndShowInTurn()
	{
		galrerel.Language.Load("Localization", "en");
		GameObject toast = new GameObject("GameNotification");
		toast.AddComponent<TweenPosition>().duration = 0.3f;
		toast.AddComponent<GameNotification>();
		UILabel label = Child(toast, "Label").AddComponent<UILabel>();
		new GameObject("InputController").AddComponent<InputController>();
		Input.SetJoystickNames("Pad");
		Engine.RunFrames(3);
		Assert.Equal("Controller connected", label.text);
		Input.SetJoystickNames();
		Engine.RunFrames(45);
		Assert.Equal("Controller connected", label.text); // the disconnect waits its turn
		Engine.RunFrames(45);
		Assert.Equal(galrerel.Language.Get("T_CONTROLLER_DISCONNECTED"), label.text);
	}
}
