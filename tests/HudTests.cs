using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class HudTests : IDisposable
{
	readonly GameController game;
	int frame;

	public HudTests()
	{
		Boot.Reset();
		Engine.PersistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "hud-" + Guid.NewGuid())).FullName;
		// The GameController root as the boot leaves it: not woken here, holding a loaded save, its
		// Hall of Fame bound and the sounds mapped.
		GameObject root = new GameObject("GameController");
		root.SetActive(false);
		game = root.AddComponent<GameController>();
		GameController.Instance = game;
		Set(game, "currentSaveDataContainer", new SaveDataContainer { playerSaveData = new PlayerSaveData { coins = 40, hearts = 3 }, hallOfFameSaveData = new HallOfFameSaveData(), levelSaveData = new List<LevelSaveData>() });
		root.AddComponent<HOFController>().Singleton();
		HOFController.instance.Load();
		new GameObject("MasterAudio").AddComponent<MasterAudio>();
		AudioController.Instance = root.AddComponent<AudioController>();
		AudioHelper.Init();
	}

	public void Dispose()
	{
		Boot.Reset();
		GameController.Instance = null;
		HOFController.instance = null;
		AudioController.Instance = null;
		PanelsController.Instance = null;
		MiniGameController.Instance = null;
	}

	[Fact]
	public void MenuHudLabelsShowTheSavedCoinsAndHearts()
	{
		Panel_MenuHUD hud = Hud();
		game.IncrementPlayerCoins(60);
		game.IncrementHearts(2);
		hud.UpdateCoinLabel();
		hud.UpdateHeartLabel(true);
		Assert.Equal("100", hud.coinCounterLabel.text);
		Assert.Equal("5", hud.transform.Find("HUD_Coin Counter/Label_Heart").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MenuHudCountsNewCoinsUpWithinASecond()
	{
		Panel_MenuHUD hud = Hud();
		game.IncrementPlayerCoins(60);
		hud.StartCounting(40);
		Engine.RunFrames(15);
		Assert.InRange(int.Parse(hud.coinCounterLabel.text), 41, 99);
		Engine.RunFrames(16);
		Assert.Equal("100", hud.coinCounterLabel.text);
	}

	[Fact]
	public void BackstagePlayLoadsTheLevelThroughTheLoadingScene()
	{
		Engine.RegisterScene("Loading", () => { });
		Hud().Button_Play1();
		Engine.Step();
		Assert.Equal(5, game.GetNextScene());
		Assert.Equal(new[] { "Loading" }, Engine.LoadedScenes);
	}

	[Fact]
	public void MiniGameButtonLoadsTheMiniGameOnlyAfterTheFade()
	{
		Panels();
		Panel_MenuHUD hud = Hud();
		hud.Button_MiniGame();
		Engine.RunFrames(10);
		Assert.Equal(0, game.GetNextScene());
		Engine.RunFrames(6);
		Assert.Equal(6, game.GetNextScene());
		Assert.Equal(GameController.GameState.MiniGame, game.State());
	}

	[Fact]
	public void MiniGameRoundWinsWhatItsShareOfHitNotesEarns()
	{
		Panel_MiniGameUI ui = null;
		MiniGameController mini = null;
		GameObject orbPrefab = Engine.RegisterPrefab("MiniGame/Orb", orb =>
		{
			orb.AddComponent<SpriteRenderer>();
			Child(orb.transform, "Glow").AddComponent<SpriteRenderer>();
			Set(orb.AddComponent<MiniGameOrb>(), "explodedSprites", new Sprite[2]);
		});
		Engine.Build(() =>
		{
			PanelsController panels = Panels();
			ui = new GameObject("MiniGameUI").AddComponent<Panel_MiniGameUI>();
			GameObject counter = Child(ui.transform, "coinCounter");
			counter.AddComponent<UISprite>();
			counter.AddComponent<UIButton>();
			Child(counter.transform, "Label_Heart").AddComponent<UILabel>();
			Child(counter.transform, "Label").AddComponent<UILabel>();
			Set(ui, "coinCounter", counter);
			GameObject powerUp = Child(ui.transform, "PowerUp");
			powerUp.AddComponent<UISprite>();
			Set(ui, "PowerUp", powerUp);
			GameObject continueButton = Child(ui.transform, "btn_Continue");
			continueButton.AddComponent<GPSelectableElement>();
			Set(ui, "btn_Continue", continueButton);
			GameObject collected = Child(ui.transform, "collected1");
			Child(collected.transform, "Bubble1/Sprite").AddComponent<UISprite>();
			Set(ui, "collected1", collected);
			Wire(ui);
			panels.MiniGameUI = ui;

			// A 120 BPM pattern with notes at 0, 2, 4 and 6 s; orbs start 1 s from the hand.
			mini = new GameObject("MiniGame").AddComponent<MiniGameController>();
			MiniGamePattern pattern = Child(mini.transform, "Pattern").AddComponent<MiniGamePattern>();
			MiniGamePattern.Note[] notes = new MiniGamePattern.Note[MiniGamePatternManager.patternSize];
			notes[0] = notes[8] = notes[16] = notes[24] = MiniGamePattern.Note.SpawnCoin;
			Set(pattern, "Notes", notes);
			Set(pattern, "BPM", 120f);
			mini.patternManager = Child(mini.transform, "Patterns").AddComponent<MiniGamePatternManager>();
			Set(mini.patternManager, "usedPatterns", new List<MiniGamePattern> { pattern });
			GameObject guitarString = Child(mini.transform, "GuitarString");
			Child(Child(guitarString.transform, "String").transform, "Segment");
			Set(mini, "guitarString", guitarString.AddComponent<MiniGameString>());
			Transform spawn = Child(guitarString.transform, "Spawn").transform;
			spawn.localPosition = new Vector3(6.75f, 0f, 0f);
			Set(mini, "orbSpawn", spawn);
			Set(mini, "orbPrefab", orbPrefab);
			GameObject gauge = Child(mini.transform, "Gauge");
			Child(gauge.transform, "Radial_Renderer").AddComponent<SpriteRenderer>();
			Set(gauge.AddComponent<MiniGameGauge>(), "AlphaAdjustment", new AnimationCurve());
			Set(mini, "gauge", gauge.GetComponent<MiniGameGauge>());
			GameObject neon = Child(mini.transform, "Neon");
			Child(neon.transform, "Glow").AddComponent<SpriteRenderer>();
			Set(mini, "neon", neon.AddComponent<MiniGameNeon>());
			Wire(mini);
		});

		Tap(1);		// starts the song
		Tap(10);	// nothing at the hand: the string breaks
		Tap(32);	// the notes at 0, 2 and 4 s reach the hand 1 s later; the last one passes
		Tap(92);
		Tap(152);
		Engine.RunFrames(240 - frame);

		Assert.Equal(75f, mini.GetPercentage());
		Assert.Equal(MiniGameController.GameState.GameOver, mini.gameState);
		Assert.True(mini.magnetCollected && mini.doubleCoinCollected);
		Assert.True(ui.transform.Find("oneLayer").gameObject.activeSelf);
		Assert.False(ui.transform.Find("twoLayer").gameObject.activeSelf);
		Assert.True(game.miniGameCompleted);
		Assert.Contains(MasterAudio.Instance.Playing, sound => sound.SoundGroupName == "music_minigame_1" && sound.DelaySoundTime == 1f);
		Assert.Equal(new[] { 1, 1 }, game.GetSaveDataContainer().hallOfFameSaveData.minigame);
	}

	[Fact]
	public void TourBusDrivesAlongTheUnlockedPathAndThenStartsTheLevel()
	{
		GameObject levels = new GameObject("Levels");
		WorldMapLevel glasgow = Level(levels, 5001, new Vector3(0f, 0f, 0f));
		WorldMapLevel london = Level(levels, 5044, new Vector3(4f, 0f, 0f), new Vector3(2f, 1f, 0f));
		game.GetSaveDataContainer().levelSaveData.Add(new LevelSaveData { levelCode = 5044, unlockedPaths = new[] { true, false, false } });
		TourBus bus = Child(levels.transform, "TourBus").AddComponent<TourBus>();
		bus.SeedConnectionList();
		bus.SetToLevel(glasgow);
		bool arrived = false;

		Assert.True(bus.SetDestination(london, () => arrived = true));
		Engine.RunFrames(15);
		Assert.False(arrived);
		Engine.RunFrames(30);
		Assert.True(arrived);
		Assert.Equal(4f, bus.transform.position.x);
		Assert.False(bus.SetDestination(london, () => arrived = false));
		Assert.False(arrived);
	}

	[Fact]
	public void HighscoreSignStandsWhereTheRecordEndsAndGoesOnRestart()
	{
		game.GetSaveDataContainer().playerSaveData.distance = new List<SaveGameData.DistanceClass> { new SaveGameData.DistanceClass(0) { distance = 100 } };
		HighScoreSignSpawner spawner = new GameObject("HighscoresignSpawner").AddComponent<HighScoreSignSpawner>();
		Set(spawner, "signPrefab", Engine.RegisterPrefab("Misc/HighscoreSign", null));

		spawner.SpawnStageSign(2.35f);
		Assert.Equal(252.35f, GameObject.Find("HighscoreSign(Clone)").transform.position.x, 3);
		spawner.Reset();
		Engine.Step();
		Assert.Null(GameObject.Find("HighscoreSign(Clone)"));
	}

	void Tap(int atFrame)
	{
		Engine.RunFrames(atFrame - frame - 1);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		frame = atFrame;
	}

	Panel_MenuHUD Hud()
	{
		Panel_MenuHUD hud = new GameObject("MenuHUD").AddComponent<Panel_MenuHUD>();
		GameObject counter = Child(hud.transform, "HUD_Coin Counter");
		hud.coinCounterLabel = Child(counter.transform, "Label_Coins").AddComponent<UILabel>();
		Child(counter.transform, "Label_Heart").AddComponent<UILabel>();
		return Wire(hud);
	}

	// The UI root with the parts these flows reach; the panels not under test stay inactive.
	static PanelsController Panels()
	{
		PanelsController panels = new GameObject("UI Root").AddComponent<PanelsController>();
		Set(panels, "Fade", Child(panels.transform, "Fade").AddComponent<TweenAlpha>());
		Wire(panels, "Logo", "InactivityPanel");
		panels.GamepadController = Inactive<GamePadMenuController>(panels, "GamepadController");
		panels.InApp = Inactive<Panel_InApp>(panels, "InApp");
		panels.IntroductionPanel = Inactive<Panel_Introduction>(panels, "Introduction");
		return panels;
	}

	static WorldMapLevel Level(GameObject levels, int code, Vector3 position, params Vector3[] path)
	{
		GameObject level = Child(levels.transform, code.ToString());
		level.transform.position = position;
		Child(level.transform, "Content/Flag").AddComponent<SpriteRenderer>();
		GameObject dots = Child(level.transform, "Path 1");
		foreach (Vector3 dot in path)
			Child(dots.transform, "Dot").transform.position = dot;
		WorldMapLevel mapLevel = level.AddComponent<WorldMapLevel>();
		mapLevel.SetCode(code);
		return mapLevel;
	}

	static T Inactive<T>(Component parent, string name) where T : Component
	{
		GameObject go = Child(parent.transform, name);
		go.SetActive(false);
		return Wire(go.AddComponent<T>());
	}

	// As the inspector would hold them: each empty reference (or only those named) gets a child of
	// that name carrying its component, each empty list a new list.
	static T Wire<T>(T c, params string[] only) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(c) != null || f.IsStatic || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || only.Length > 0 && Array.IndexOf(only, f.Name) < 0)
					continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(c, Child(c.transform, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform))
					f.SetValue(c, Child(c.transform, f.Name).AddComponent(f.FieldType));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		return c;
	}

	static GameObject Child(Transform parent, string path)
	{
		GameObject go = null;
		foreach (string name in path.Split('/'))
		{
			go = new GameObject(name);
			go.transform.parent = parent;
			parent = go.transform;
		}
		return go;
	}

	static void Set(object target, string name, object value)
	{
		for (Type t = target.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
	}
}
