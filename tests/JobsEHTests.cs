/*
 * Follows progression through the game's own panels and records every callback of the sign-in
 * manager. Missions, achievements, leaderboards, the Hall of Fame and the mini game are each
 * checked against labels, saved data and those callbacks. Service is a DispatchProxy for
 * SocialGamingManager.Delegate; it turns each callback into one string, the method name followed
 * by its arguments, separated by spaces. All such strings go into one static list, which Listen
 * clears and returns. This lets tests match lines such as "OnLoginFailed GooglePlay" or count how
 * often a screen closed. BumpHead, Stars and Tap stand for the player's head hit, the map's stars
 * and a screen tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using galrerel;
using UnityEngine;
using Xunit;

// Progression (missions, achievements, the Hall of Fame, the sign-in service) and the mini game, each reached from the
// boot as the player reaches it: a save past character creation, the world map, then the level or the backstage.
public class JobsEHTests : GameTest
{
	// The player's head meets the underside of a scaffold (the physics are the test's).
	static void BumpHead()
	{
		// A new scaffold collider is hit with the Head body part; the 15 frames let the hit be
		// processed.
		Runner.Collision("Obstacle_Walkable", PlayerCollisionResponder.BodyPart.Head, new GameObject("Scaffold", typeof(BoxCollider2D)).GetComponent<Collider2D>());
		Engine.RunFrames(15);
	}

	/// <summary>
	/// Whether each of the three mission rows shows its star, in the order of the rows.
	/// </summary>
	static IEnumerable<bool> Stars(Transform preview) { return Enumerable.Range(1, 3).Select(i => preview.Find("SpriteBG_Mission" + i + "/FixedMission/Star").gameObject.activeSelf); }

	[Fact]
	public void J19_ADoneMissionSlidesInAsABannerShowsInThePauseListAndBecomesTheLevelsStar()
	{
		BootToMap();
		Transform preview = TapOnMap("London", Panels.MapMissions).Find("Widget_LevelMissions");
		Assert.Equal(new[] { "Complete the level", "Collect 30 coins", "Bump your head 2 times" }, Enumerable.Range(1, 3).Select(i => Label(preview, "SpriteBG_Mission" + i + "/Description")));
		Assert.Equal(new[] { false, false, false }, Stars(preview));
		Panels.MapMissions.Play();
		// The analytics prompt opens once the Game scene has loaded, and is answered before the
		// run starts.
		RunUntil(() => Application.loadedLevelName == "Game" && Panels.Analytics.currentState == Panel.States.Opened);
		Panels.Analytics.Button_Yes();
		Play();
		BumpHead();
		// Two bumps complete "Bump your head 2 times", so its banner slides in.
		BumpHead();
		Transform banner = MissionNotification.instance.transform;
		Assert.Equal("Bump your head 2 times", Label(banner, "Description"));
		Assert.Equal("2", Label(banner, "IconBG/Number"));
		// A tween factor of 1 means the banner has fully slid in.
		Assert.Equal(1f, banner.GetComponent<TweenOffset>().tweenFactor);   // slid in
		Engine.RunFrames(80);   // shown for 2 s, then out
		Assert.False(banner.GetComponent<TweenOffset>().enabled);
		Assert.Equal(0f, banner.GetComponent<TweenOffset>().tweenFactor);

		Panels.HudPanel.Button_Options();
		Engine.RunFrames(30);
		Transform list = Panels.PausePanel.transform.Find("Widget_LevelMissions");
		Assert.Equal("Collect 30 coins", Label(list, "SpriteBG_Mission2/Description"));
		// The pause list fills the star of the bump mission but not the coin mission.
		Assert.Equal(0f, list.Find("SpriteBG_Mission2/FixedMission/FillStar").GetComponent<UISprite>().fillAmount);
		Assert.Equal(1f, list.Find("SpriteBG_Mission3/FixedMission/FillStar").GetComponent<UISprite>().fillAmount);
		Panels.PausePanel.Button_Continue();

		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		// The score stars are level done, coins not, bumps done, and the map preview keeps the
		// same three afterwards.
		Assert.Equal(new[] { true, false, true }, Enumerable.Range(1, 3).Select(i => Panels.LevelScore.transform.Find("Widget/UpperPlate/StarSocket " + i).GetComponent<ScoreScreenStar>().star.activeSelf));
		Panels.LevelScore.Button_WorldMap();
		RunUntil(() => Application.loadedLevelName == "WorldMap" && Settled(Panels.MenuHUD));
		Assert.Equal(new[] { true, false, true }, Stars(TapOnMap("London", Panels.MapMissions).Find("Widget_LevelMissions")));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J19_AnEndlessLevelSwapsADoneMissionForTheNextOfItsPoolAndKeepsItAndPostsTheRecord()
	{
		BootToMap();
		List<string> calls = Service.Listen();
		// Recording starts before the load, so the level's calls are caught too.
		LoadLevel("North America", 60);   // Las Vegas; its third pool: survive 60 s, then bump your head 5 times
		// The third active mission is ID 81, the first of its pool.
		Assert.Equal(81, MissionController.instance.GetActiveMissions()[2].GetID());
		Play();
		Engine.RunFrames(1850);
		CrashAndGiveUp();
		RunUntil(() => Panels.EndlessMissionScorePanel.gameObject.activeInHierarchy && !Panels.EndlessMissionScorePanel.running);
		// Once that mission is done, the next of the pool, the head bumps, takes its slot.
		Assert.Equal("Bump your head 5 times", Label(Panels.EndlessMissionScorePanel, "Widget_LevelMissions/SpriteBG_Mission3/Description"));
		// A refused score submission carries the continent's key and the best distance.
		Assert.Contains("OnFailedToSubmitScore GooglePlay northamerica " + Game.GetPlayerHighscore(1), calls);   // the record (J22)
		// The swapped missions are saved with the level, and a restart loads the same IDs with the
		// new one at zero progress.
		Assert.Equal(new[] { 9, 25, 53 }, Game.GetLevelData(5061).missions.Select(m => m.priority.missionID));
		Panels.EndlessMissionScorePanel.OnNavButtonClicked(NavButtons.ButtonType.Confirm);
		Panels.Score.Button_Restart();
		RunUntil(() => Panels.MainMenu.currentState == Panel.States.Opened);
		Assert.Equal(new[] { 9, 25, 53 }, MissionController.instance.GetActiveMissions().Select(m => m.GetID()));
		Assert.Equal(0f, MissionController.instance.GetActiveMissions()[2].GetProgress());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J20_ARunCountsTheLocalTrackersAndTheLevelEndUploadsThemAndTheStarsToTheService()
	{
		BootToMap();
		List<string> calls = Service.Listen();
		LoadLevel("Europe", 43);
		Play();
		BumpHead();
		// Clearing here leaves only the calls made at the level's end.
		calls.Clear();
		RunUntil(() => Panels.LevelScore.gameObject.activeInHierarchy && !Panels.LevelScore.running);
		// The save is read back from disk, so these checks see what was actually written.
		Dictionary<string, AchievementSaveData.AchievementSaveItem> saved = SaveDataContainer.Load(SavePath).achievementSaveData.achievements.ToDictionary(a => a.ID);
		Assert.Equal(1f, saved["headbanger"].Progress);
		Assert.Equal(new[] { 55f }, saved["missionpossible"].Etc);   // "complete the level" is done
		Assert.Equal(new[] { 5044f }, saved["globalsuperstar"].Etc);
		Assert.True(saved["marathonman"].Etc[0] > 200f);   // metres run
		// Progress is whole marathons: 250 m gives floor(250 / 42.195) = floor(5.92) = 5.
		Assert.Equal(Mathf.Floor(saved["marathonman"].Etc[0] / 42.195f), saved["marathonman"].Progress);
		// Incremental trackers upload their steps whenever the save syncs; the stand-in refuses each.
		Assert.Contains("OnFailedToSubmitAchievement GooglePlay headbanger", calls);
		Assert.Contains("OnFailedToSubmitAchievement GooglePlay missionpossible", calls);
		// No call at all ends with this ID.
		Assert.DoesNotContain(calls, c => c.EndsWith("globalsuperstar"));   // unlocks only at its goal
		Assert.Contains("OnFailedToSubmitScore GooglePlay stars 1", calls);   // the star total (J22)
		Assert.Empty(Engine.Exceptions);
	}

	// From the map's backstage button to the backstage, then through its Hall of Fame door.
	void BootToHallOfFame(Action before = null)
	{
		BootToMap();
		ToBackstage();
		// The hook runs in the backstage, before the Hall of Fame door is pressed.
		if (before != null) before();
		Panels.Backstage.Button_HallOfFame();
		RunUntil(() => Settled(Panels.HallOfFame), 120);
	}

	[Fact]
	public void J21_TheBackstageHallOfFameListsTheStatisticsAndLeadsBack()
	{
		BootToHallOfFame(() =>
		{
			HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Expenses, 250));   // as a purchase counts
			HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Missions));
		});
		// Names and values are two labels split by line, so row i of each belongs together.
		string[] names = Label(Panels.HallOfFame, "Content/Scroll View/Text").Split('\n'), values = Label(Panels.HallOfFame, "Content/Scroll View/Numbers").Split('\n');
		Assert.Equal(names.Length, values.Length);
		// The value's NGUI colour markup is removed before comparing.
		Assert.Equal("250", values[Array.FindIndex(names, n => n.Contains("Coins spent"))].Replace("[989898]", "").Replace("[-]", ""));
		Assert.Equal("1", values[Array.FindIndex(names, n => n.Contains("Missions completed"))].Replace("[989898]", "").Replace("[-]", ""));
		// Distance rows with nothing in them are left out of the list.
		Assert.DoesNotContain(names, n => n.Contains("By boat"));   // empty rows of the distances are left out

		((Panel_HallOfFame)Panels.HallOfFame).Button_Back();
		RunUntil(() => Panels.getTopPanel() == Panels.Backstage && !Panels.IsFading(), 120);
		Assert.False(Panels.HallOfFame.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J21_TheWheelScrollsTheStatisticsButNotUnderTheOptions()
	{
		BootToHallOfFame();
		Transform view = Panels.HallOfFame.transform.Find("Content/Scroll View");
		Stick("Mouse ScrollWheel", -0.1f);
		// One notch down scrolls to 25 * 2^2.5 = 141.42.
		Assert.Equal(141.42f, view.localPosition.y, 2);   // 25 * 2^2.5 for a notch down
		((Panel_HallOfFame)Panels.HallOfFame).Button_Options();
		Engine.RunFrames(20);
		Stick("Mouse ScrollWheel", -0.1f);
		// With the options open over the Hall of Fame, the wheel leaves the view unmoved.
		Assert.Equal(141.42f, view.localPosition.y, 2);
		Panels.TriggerBack();
		Engine.RunFrames(20);
		Assert.Same(Panels.HallOfFame, Panels.getTopPanel());
		Stick("Mouse ScrollWheel", 0.1f);
		// One notch up brings the view back to 0.
		Assert.Equal(0f, view.localPosition.y, 2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J22_TheSignInIsRefusedAtBootAndTheServiceScreensCloseBackToTheGame()
	{
		Boot.Start(save, address);
		List<string> calls = Service.Listen();
		Assert.True(Boot.RunToFirstMenu(null));
		// The only call at boot is the refused sign-in.
		Assert.Equal(new[] { "OnLoginFailed GooglePlay" }, calls);   // the intro's Play signs in
		Panel menu = Panels.getTopPanel();
		calls.Clear();
		AchievementController.instance.ShowAchievements();
		AchievementController.instance.ShowContinentLeaderboard("Europe");
		AchievementController.instance.ShowstarLeaderboard();
		Engine.Step();
		Assert.Contains("OnFailedToSubmitAchievement GooglePlay globetrotter", calls);   // progress goes first
		// Each of the three service screens reports that it closed, and the menu underneath stays
		// on top.
		Assert.Equal(3, calls.Count(c => c == "OnSocialGamingUIClosed GooglePlay"));
		Assert.Same(menu, Panels.getTopPanel());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J38_TheMiniGameRunsFromTheLevelMenuAndItsWinningsJoinTheNextRun()
	{
		BootToMap();
		Game.UnlockMinigame();   // as the first unlock of level 5004 does: one free run
		LoadLevel("Europe", 43);
		Assert.True(Panels.MainMenu.transform.Find("Button_MiniGame").gameObject.activeSelf);
		Panels.MainMenu.Button_MiniGame();
		RunUntil(() => Application.loadedLevelName == "MiniGame" && Settled(Panels.IntroductionPanel));
		// Entering the mini game uses up the single free run.
		Assert.Equal(0, Game.GetFreeMiniGames());
		MiniGameController.Instance.Button_InfoOK();
		Engine.RunFrames(20);

		Tap();   // the song starts; 16 notes come
		Engine.RunFrames(8);
		// A tap with no note at the hand breaks a string.
		Tap();   // nothing at the hand: the string breaks
		HashSet<MiniGameOrb> played = new HashSet<MiniGameOrb>();
		// The loop ends when the song is over, or at 60 s of game time as a limit.
		while (MiniGameController.Instance.gameState == MiniGameController.GameState.Game && Time.time < 60f)
		{
			// An orb not yet played and within 0.4 of x = -3.25, the hand.
			MiniGameOrb orb = UnityEngine.Object.FindObjectsOfType<MiniGameOrb>().FirstOrDefault(o => !played.Contains(o) && Math.Abs(o.transform.localPosition.x + 3.25f) < 0.4f);
			// Only 12 of the 16 notes are hit: 12 / 16 gives the 75% checked below.
			if (orb != null && played.Count < 12 && played.Add(orb)) Tap();   // 12 of them at the hand
			else Engine.Step();
		}
		Assert.Equal("75%", Label(Panels.MiniGameUI, "percentage"));
		Assert.True(Panels.MiniGameUI.transform.Find("oneLayer").gameObject.activeSelf);
		// One song played and one string broken, as the Hall of Fame records them.
		Assert.Equal(new[] { 1, 1 }, Game.GetSaveDataContainer().hallOfFameSaveData.minigame);   // songs played, strings broken

		Panels.MiniGameUI.Button_Continue();
		RunUntil(() => Application.loadedLevelName == "Game" && Settled(Panels.MainMenu));
		// Returning to the level menu hides the mini game button for the rest of this visit.
		Assert.False(Panels.MainMenu.transform.Find("Button_MiniGame").gameObject.activeSelf);   // once per visit
		Assert.True(Game.stateSwitcher.HasShieldLayer());
		// The winnings are a shield layer and a magnet placed in the level, with double coins
		// showing once the run starts.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Powerup>(), p => p.GetPower() == StateSwitcher.PowerUps.Magnet);
		Play();
		Assert.True(CoinBar.Instance.transform.Find("Icon").gameObject.activeSelf);   // double coins from the start
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J38_WithoutFreeRunsTheMiniGameOpensTheOffersWithoutHeartsAndElseCostsOneHeartOnce()
	{
		BootToMap(s => { s.playerSaveData.miniGameUnlocked = true; s.playerSaveData.hearts = 0; });
		LoadLevel("Europe", 43);
		Panels.MainMenu.Button_MiniGame();
		Engine.RunFrames(30);
		Assert.Same(Panels.Offers, Panels.getTopPanel());
		// Without hearts the offers open and the scene does not change.
		Assert.Equal("Game", Application.loadedLevelName);
		Panels.Offers.Back();
		Game.IncrementHearts(1);
		Panels.MainMenu.Button_MiniGame();
		// The second press in the same frame spends nothing more: one heart goes, and the scene
		// loads once, through Loading.
		Panels.MainMenu.Button_MiniGame();
		RunUntil(() => Application.loadedLevelName == "MiniGame");
		Assert.Equal(0, Game.GetHearts());
		Assert.Equal(new[] { "Loading", "MiniGame" }, Engine.LoadedScenes.Skip(Engine.LoadedScenes.Count - 2));
		Assert.Empty(Engine.Exceptions);
	}

	static void Tap()
	{
		// The button is held for one step, then released.
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
	}
}

// The sign-in service's stand-in answers each call with a callback to the game's listeners; this one records them.
public class Service : DispatchProxy
{
	/// <summary>
	/// One list shared by every proxy Listen has added.
	/// </summary>
	static readonly List<string> calls = new List<string>();

	public static List<string> Listen()
	{
		calls.Clear();
		// Create builds a proxy that implements the delegate interface and routes each of its
		// calls to Invoke.
		SocialGamingManager.Instance.AddDelegate(Create<SocialGamingManager.Delegate, Service>());
		return calls;
	}

	protected override object Invoke(MethodInfo method, object[] args)
	{
		// string.Join writes each value as text; OnLoginFailed called with GooglePlay gives
		// "OnLoginFailed GooglePlay".
		calls.Add(string.Join(" ", new object[] { method.Name }.Concat(args)));
		return null;
	}
}
