/*
 * Plays the level scene as the player would: each test boots a save to the world map, starts a
 * level from there, then steps frames and presses panel buttons. It checks the control state the
 * state switcher holds, the HUD labels, the panel on top and the saved data. CollectCoins reaches
 * coins by sending their trigger message directly, and Text reads a label by its scene path. Most
 * tests end by asserting that the engine recorded no exception during the run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The run (scene 5): a timed level, an endless level, dying and reviving, the level result, pausing. Each test boots a
// save past character creation to the world map and starts a level as the map does.
public class JobsDTests : GameTest
{
	// A save past character creation, then a level started as the map starts it.
	void BootToLevel(string continent, int id)
	{
		// Every test here starts from a save already past character creation, so the map is the
		// entry point.
		BootToMap();
		StartLevel(continent, id);
		// The default control shows the run itself is under way, not the level's menu, before any
		// step of the test.
		Assert.IsType<PlayerControl_Default>(Game.stateSwitcher.GetCurrentControl());
	}

	// The player touches the next coins of the level's patterns as they come (the physics are the test's).
	static void CollectCoins(int count)
	{
		// The query runs again on each call, so it sees coins spawned since. Only idle coins to
		// the right of the scroll offset count, so collected or passed coins are left out and a
		// second call takes fresh ones.
		Func<Coin[]> ahead = () => UnityEngine.Object.FindObjectsOfType<Coin>().Where(c => c.state == Coin.States.Idle && c.transform.position.x > Game.ScrollController.GetGameOffset()).ToArray();
		RunUntil(() => ahead().Length >= count);
		// The coin's trigger handler is called with the player's collider, in place of a physics
		// contact.
		foreach (Coin coin in ahead().Take(count)) coin.SendMessage("OnTriggerEnter2D", Game.Player.GetComponent<Collider2D>());
		// One step lets the counters and labels take in the collection.
		Engine.Step();
	}

	/// <summary>
	/// GameObject.Find returns null for a missing path, so a missing label fails the test with a
	/// NullReferenceException.
	/// </summary>
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void J14_ATimedLevelScrollsCollectsCoinsAndEndsAtTheTourBusWhenTheClockRunsOut()
	{
		BootToLevel("Europe", 43);
		CollectCoins(3);
		Assert.Equal(3, Game.GetPlayerGameCoins());
		Assert.Equal(3, Game.GetPlayerCoins());
		Assert.Equal("3", Text("Counter_Coins/Label_CoinCounter"));
		// The clock shows the remaining time plus one second as minutes and seconds; 41.3 s left
		// gives 42.3 s and so "00:42".
		Assert.Equal(TimeSpan.FromSeconds(Game.GetRemainLevelTime() + 1).ToString(@"mm\:ss"), Text("Counter_Time/Label_TimeCounter"));
		// No input is given, so the score panel opens only when the clock runs out.
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy);
		Assert.IsType<PlayerControl_LevelEnd>(Game.stateSwitcher.GetCurrentControl());
		Assert.True(Game.ScrollController.GetMeters() > 200);
		// Three coins in the Hall of Fame's coin count shows that each pickup was counted exactly
		// once.
		Assert.Equal(3, Game.GetSaveDataContainer().hallOfFameSaveData.collection[(int)HOFInfo.HOFCollectionInfo.Target.Coins]);   // each coin once (J21)
		Assert.Empty(Engine.Exceptions);
	}

	// The magnet the patterns place: taken, it draws the coins in until it runs out; a restart then starts the run afresh.
	[Fact]
	public void J14_TheMagnetRunsOutAndRestartStartsTheRunAfresh()
	{
		BootToLevel("Europe", 43);
		// The first magnet among the spawned powerups, or null until the patterns place one.
		Func<Powerup> magnet = () => UnityEngine.Object.FindObjectsOfType<Powerup>().FirstOrDefault(p => p.GetPower() == StateSwitcher.PowerUps.Magnet);
		RunUntil(() => magnet() != null);
		magnet().SendMessage("OnTriggerEnter2D", Game.Player.GetComponent<Collider2D>());
		Assert.True(Game.stateSwitcher.HasMagnet());
		RunUntil(() => !Game.stateSwitcher.HasMagnet(), 600);
		// Nothing else collects coins in this test, so any coin in the run came from the magnet.
		Assert.True(Game.GetPlayerGameCoins() > 0);
		CrashAndGiveUp();
		// The reveal has to finish first, because Restart is ignored while the panel is still
		// running.
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		Panels.LevelScore.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		// After the restart the run's coin count is back at zero.
		Assert.Equal(0, Game.GetPlayerGameCoins());
	}

	// A coin past a mission's goal (30 coins in London) counts it exactly complete (the score screens count only 100)
	// and its banner slides in (J19).
	[Fact]
	public void ACoinPastAMissionsGoalCountsItExactlyCompleteWithItsBanner()
	{
		BootToLevel("Europe", 43);
		// The 30 coins are added directly; the one coin collected after them takes the mission
		// past its goal, yet progress reads exactly 100.
		Game.IncrementPlayerInGameCoins(30);
		CollectCoins(1);
		Assert.Equal(100f, MissionController.instance.GetActiveMissions()[1].GetProgress());
		Assert.Equal("Collect 30 coins", Label(MissionNotification.instance, "Description"));
	}

	[Fact]
	public void J15_AnEndlessRunCountsMetersKeepsTheBestDistanceAndMarksItOnTheNextRun()
	{
		BootToLevel("North America", 60);
		// After 300 frames of running, the meters counter and the scroll controller have to agree.
		Engine.RunFrames(300);
		int meters = Game.ScrollController.GetMeters();
		Assert.Equal(meters.ToString(), Text("Counter_Meters/Label_MetersCounter"));
		// The endless HUD has no time counter at all.
		Assert.Null(GameObject.Find("Counter_Time/Label_TimeCounter"));
		CrashAndGiveUp();
		RunUntil(() => Panels.EndlessMissionScorePanel.gameObject.activeInHierarchy && !Panels.EndlessMissionScorePanel.running);
		// The best distance saved equals the meters of this run.
		Assert.Equal(meters, Game.GetPlayerHighscore(1));
		Panels.EndlessMissionScorePanel.OnNavButtonClicked(NavButtons.ButtonType.Confirm);
		// Confirm hands over to the score panel already finished, so its Restart is accepted at
		// once.
		Assert.Equal(Panel_Score.ScoreState.Finished, Panels.Score.scoreState);
		Panels.Score.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		// The best-distance sign is placed at the meters converted back to world units by
		// distanceToMeter, plus 2.35, and matched to three decimals.
		Assert.Equal(2.35f + meters / ScrollController.distanceToMeter, GameObject.Find("signPrefab(Clone)").transform.position.x, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J16_ACrashOffersAReviveThatSpendsOneHeartAndTheRunGoesOn()
	{
		BootToLevel("Europe", 43);
		Runner.Crash("Obstacle_Gap");
		Engine.Step();
		Assert.Same(Panels.Revive, Panels.getTopPanel());
		// Pressed in the same frame the revive panel opened, so no heart is spent.
		Panels.Revive.Button_Revive();   // too early: ignored
		Assert.Equal(25, Game.GetHearts());
		Engine.RunFrames(10);
		Panels.Revive.Button_Revive();
		// The second press in the same frame spends nothing more: the hearts drop by one, from 25
		// to 24.
		Panels.Revive.Button_Revive();
		Assert.Equal(24, Game.GetHearts());
		RunUntil(() => !Panels.Revive.gameObject.activeSelf, 60);   // the button's tween ends: the revive effect plays
		// The clip's animation event is what resumes the run, so the test fires it itself.
		Game.Player.GetComponentInChildren<AnimationEvents>().Revive();   // its clip's event
		Engine.RunFrames(30);
		Assert.False(Runner.playerDead);
		// A positive scroll speed shows the run is going on again.
		Assert.True(Game.ScrollController.GetScrollSpeed() > 0f);
		Assert.Same(Panels.HudPanel, Panels.getTopPanel());
		Assert.Empty(Engine.Exceptions);
	}

	// The security guard's catch holds the player in the air for a moment, then crashes him: the revive is offered.
	[Fact]
	public void J16_TheSecurityGuardsCatchEndsInACrashThatOffersTheRevive()
	{
		BootToLevel("Europe", 43);
		// The guard gets a trigger collider, its component and its tag; At adds the named children
		// the test provides.
		GameObject guard = new GameObject("SecurityGuy", typeof(BoxCollider2D), typeof(SecurityGuy)) { tag = "SecurityGuy" };
		guard.At("Security_Guy", typeof(Animator));
		guard.At("Target");
		guard.At("Cloud");
		// 100 units ahead of the offset puts the guard past the reach of his warning.
		guard.transform.position = new Vector3(Game.ScrollController.GetGameOffset() + 100f, 0f, 0f);   // past his warning's reach
		Engine.Step();
		Runner.Collision("SecurityGuy", PlayerCollisionResponder.BodyPart.Body, guard.GetComponent<BoxCollider2D>());
		// The catch holds the player for a while, so the wait allows up to 120 frames.
		RunUntil(() => Opened(Panels.Revive), 120);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J16_WithoutTheUpgradeARunHasOneReviveAndWithoutHeartsTheOffersOpen()
	{
		BootToLevel("Europe", 43);
		Runner.Crash("Obstacle_Gap");
		Engine.RunFrames(10);
		Panels.Revive.Button_Revive();
		RunUntil(() => !Panels.Revive.gameObject.activeSelf, 60);
		Game.Player.GetComponentInChildren<AnimationEvents>().Revive();
		// A second crash during the revive's invincibility would not count, so the test waits
		// until it has ended.
		RunUntil(() => !Runner.IsInvincible());   // the revive's invincibility fades out
		Runner.Crash("Obstacle_Gap");
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		// Without the upgrade the second crash offers no revive and goes straight to the score
		// panel.
		Assert.False(Panels.Revive.gameObject.activeSelf);
		Assert.Equal(24, Game.GetHearts());
		// Zero hearts is set directly, so the next revive press has nothing to spend.
		Player.hearts = 0;
		Panels.LevelScore.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		Play();
		Runner.Crash("Obstacle_Gap");
		Engine.RunFrames(10);
		Panels.Revive.Button_Revive();
		// Without hearts the revive button opens the offers instead of reviving.
		Assert.Same(Panels.Offers, Panels.getTopPanel());
		Assert.Equal(0, Game.GetHearts());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J17_WinningSavesTheStarsUnlocksTheNextLevelAndRestartPutsThePlayerBackOnStage()
	{
		BootToLevel("Europe", 43);
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy);
		Panels.LevelScore.Button_Restart();   // ignored while the stars are revealed
		RunUntil(() => !Panels.LevelScore.running);
		Assert.Equal(galrerel.Language.Get("T_NEW_LEVEL_UNLOCKED"), Label(Panels.LevelScore, "TextOverlay"));
		LevelSaveData london = Game.GetLevelData(5044);
		Assert.True(london.completed);
		// One flag per mission; only "complete the level" is done.
		Assert.Equal(new[] { true, false, false }, london.starAnimation);   // level done; 30 coins and the head bumps not
		// Level data for 5002 exists now, which marks it as unlocked.
		Assert.NotNull(Game.GetLevelData(5002));
		Panels.LevelScore.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		Assert.False(Panels.LevelScore.gameObject.activeSelf);
		// The restart puts the player back on stage before the run: the guitar-smash control, with
		// the game not started.
		Assert.IsType<PlayerControl_SmashGuitar>(Game.stateSwitcher.GetCurrentControl());
		Assert.False(Game.GetGameStarted());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J18_PauseFreezesTheRunContinueResumesAfterTheCountdownBackEndsItAndMapLeaves()
	{
		BootToLevel("Europe", 43);
		float speed = Game.ScrollController.GetScrollSpeed();
		Panels.HudPanel.Button_Options();
		Engine.RunFrames(30);
		float left = Game.GetRemainLevelTime();
		Engine.RunFrames(30);
		Assert.Same(Panels.PausePanel, Panels.getTopPanel());
		// Time scale 0 freezes the clock: the remaining time stays the same over 30 more frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(left, Game.GetRemainLevelTime());
		Panels.PausePanel.Button_Continue();
		// The 45 frames cover the countdown; afterwards time runs at scale 1 and the speed is back
		// within 0.1.
		Engine.RunFrames(45);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameController.GameState.Game, Game.State());
		Assert.InRange(Game.ScrollController.GetScrollSpeed(), speed, speed + 0.1f);
		Assert.True(Game.GetRemainLevelTime() < left);

		Panels.HudPanel.Button_Options();   // J41's try: Back during the countdown ends it at once
		Engine.RunFrames(30);
		Panels.PausePanel.Button_Continue();
		Engine.RunFrames(15);
		// Escape during the countdown ends it at once, without pausing again.
		Press(KeyCode.Escape);
		Assert.False(Panels.CountingDown);
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(Game.ScrollController.GetScrollSpeed(), speed, speed + 0.1f);

		Panels.HudPanel.Button_Options();
		Engine.Step();
		Panels.PausePanel.OnNavButtonClicked(NavButtons.ButtonType.Map);
		// RunToFirstMenu steps the engine until a menu opens, after the Map button has left the
		// level.
		Assert.True(Boot.RunToFirstMenu(null));
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J18_GivingUpEndsTheRunAsALossThatUnlocksNothing()
	{
		BootToLevel("Europe", 43);
		Panels.HudPanel.Button_Options();
		Engine.Step();
		Panels.PausePanel.GiveUp();
		Engine.RunFrames(10);
		((Panel_Popup)Panels.PopUp).Button_Yes();
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		Assert.Equal(galrerel.Language.Get("T_LEVEL_TRYAGAIN"), Label(Panels.LevelScore, "TextOverlay"));
		Assert.False(Game.GetLevelData(5044).completed);
		// A lost run leaves the next level without any data, so it stays locked.
		Assert.Null(Game.GetLevelData(5002));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J18_TheAppGoingToTheBackgroundPausesOnlyARunningRunAndSaves()
	{
		BootToLevel("Europe", 43);
		Runner.Crash("Obstacle_Gap");
		Engine.Step();
		// The revive panel stays on top; the pause panel does not replace it.
		Engine.SendApplicationPause(true);   // the revive popup stays on top
		Assert.Same(Panels.Revive, Panels.getTopPanel());
		Panels.Revive.Back();
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		Panels.LevelScore.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		Engine.SendApplicationPause(true);   // before the run starts
		// Before the run starts, going to the background opens no pause panel.
		Assert.False(Panels.PausePanel.gameObject.activeSelf);
		Panels.MainMenu.Button_Play();
		Engine.RunFrames(5);
		// The save file is deleted so that its return can only come from the pause writing it.
		File.Delete(SavePath);
		Engine.SendApplicationPause(true);
		Assert.Same(Panels.PausePanel, Panels.getTopPanel());
		Assert.True(File.Exists(SavePath));
		Assert.Empty(Engine.Exceptions);
	}
}
