/*
 * Walks the navigation hubs the way a player's taps do: each test boots to the world map on a
 * fresh save, taps markers and panel buttons, and waits with RunUntil on the loaded scene index
 * and the top panel. As these tests use them, scene 3 is the backstage hub, 4 the world map and 5
 * the game room. Where input would be ignored during a fade, the tests wait for the fade to end
 * before acting.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

// Group C, the navigation hubs, from the program's start: the world map (J10), the airport (J11), the backstage (J12)
// and the pre-run level menu (J13).
public class JobsCTests : GameTest
{
	/// <summary>
	/// Returns as soon as the level menu is open in the game room, possibly still under a fade or
	/// before the analytics prompt covers it.
	/// </summary>
	static void PlayFromMap(string level)
	{
		TapOnMap(level, Panels.MapMissions);
		Panels.MapMissions.Play();
		RunUntil(() => Application.loadedLevel == 5 && Opened(Panels.MainMenu));
	}

	/// <summary>
	/// GameObject.Find gives null for a missing marker, so a wrong path throws a
	/// NullReferenceException here.
	/// </summary>
	static Transform Map(string path) { return GameObject.Find("Map/Levels/" + path).transform; }

	[Fact]
	public void J10_ATappedLevelShowsItsMissionsAndPlayDrivesTheBusThereAndLoadsIt()
	{
		BootToMap();
		TapOnMap("London", Panels.MapMissions);
		Assert.Equal("London", Label(Panels.MapMissions, "Widget_LevelMissions/LevelName"));
		Transform bus = Map("TourBus");
		Assert.Equal(Map("Glasgow").position.x, bus.position.x);

		Panels.MapMissions.Play();
		// Thirty frames in, the map is still loaded and the bus is on its way, at least one unit
		// past Glasgow and short of London.
		Engine.RunFrames(30);
		Assert.Equal(4, Application.loadedLevel);
		Assert.InRange(bus.position.x, Map("Glasgow").position.x + 1f, Map("London").position.x - 1f);
		RunUntil(() => Application.loadedLevel == 5 && Opened(Panels.MainMenu));
		Assert.Equal(5044, Game.CurrentLevel.code);
	}

	// InitGame used to keep the level it already had (the backstage's or the last run's), not the one picked on the map.
	[Fact]
	public void AfterALevelTheNextPickOnTheMapIsTheLevelPlayed()
	{
		BootToMap();
		PlayFromMap("Glasgow");
		Game.LoadWorldRoom();
		RunUntil(() => Application.loadedLevel == 4 && Opened(Panels.MenuHUD));
		PlayFromMap("London");
		Assert.Equal(5044, Game.CurrentLevel.code);
	}

	[Fact]
	public void TapsOnAGreyedLevelOrUnderAnOpenPopupAreIgnored()
	{
		// Dublin is still greyed out, so its tap leaves the map HUD on top. A tap on Glasgow under
		// London's open popup leaves London the active level.
		BootToMap();
		Map("Dublin").GetComponent<WorldMapLevel>().OnMouseUpAsButton();
		Engine.RunFrames(10);
		Assert.True(Opened(Panels.MenuHUD));
		TapOnMap("London", Panels.MapMissions);
		Map("Glasgow").GetComponent<WorldMapLevel>().OnMouseUpAsButton();
		Assert.Same(Map("London").GetComponent<WorldMapLevel>(), WorldMapController.Instance.GetActiveLevel());
	}

	// London done opens Europe's airport.
	void BootToMapWithAirport() { BootToMap(s => Game.DoUnlockNextLevel(5044)); }

	[Fact]
	public void J11_FlyingFromTheAirportToTheOtherContinentAndBack()
	{
		BootToMapWithAirport();
		// A seasoned player's save: 60 missions done.
		for (int i = 0; i < 60; i++)
			Game.GetLevelData(5054).missions.Add(new MissionSaveData.MissionSaveItem { priority = new MissionsInternal.MissionPriority() });
		TapOnMap("Airport Europe", Panels.Airport);
		Panels.Airport.Button_Fly();
		RunUntil(() => WorldMapController.Instance.GetActiveContinent().ID == 2);
		Assert.Contains(MasterAudio.Instance.Playing, x => x.SoundGroupName == "sfx_plane");
		Assert.Equal("North America Tour", Label(Panels.MenuHUD, "title"));
		// Flying over makes 5054 the last played level, which is one the database lists under
		// North America; flying back gives 5006.
		Assert.Equal(5054, Player.lastPlayedLevel);
		Engine.RunFrames(30);
		// The camera ends on the airport marker, compared to two decimal places.
		Assert.Equal(Map("Airport North America").position.x, Camera.main.transform.position.x, 2);
		Assert.True(Map("New York City").GetComponent<WorldMapLevel>().IsDisabled());   // behind the airport, hidden

		TapOnMap("Airport North America", Panels.Airport);
		Panels.Airport.Button_Fly();
		RunUntil(() => WorldMapController.Instance.GetActiveContinent().ID == 1);
		Assert.Equal(5006, Player.lastPlayedLevel);
	}

	[Fact]
	public void WithTooFewStarsFlyIsDimmedAndOnlyAbortCanBeFocused()
	{
		BootToMapWithAirport();
		TapOnMap("Airport Europe", Panels.Airport);
		UIButton fly = Panels.Airport.transform.Find("Button_Fly").GetComponent<UIButton>();
		// Without the added missions the star count falls short: Fly is disabled and dimmed and
		// the star amount is red. Abort is the default button and has no right neighbour, so it is
		// the only button a gamepad can focus.
		Assert.False(fly.enabled);
		Assert.Equal(0.3f, fly.GetComponent<UISprite>().alpha);
		Assert.Equal(Color.red, Panels.Airport.transform.Find("starAmount").GetComponent<UILabel>().color);
		Assert.Same(Panels.Airport.transform.Find("Button_Abort").GetComponent<GPSelectableElement>(), Panels.Airport.DefaultSelectedButton);
		Assert.Null(Panels.Airport.DefaultSelectedButton.RIGHT);
	}

	// From the map to London's backstage, through its mission preview.
	void ToLondonBackstage()
	{
		BootToMap();
		TapOnMap("London", Panels.MapMissions);
		Panels.MapMissions.GoBackstage();
		// Returns while the backstage may still be fading in; the next test depends on that to tap
		// a door mid-fade.
		RunUntil(() => Application.loadedLevel == 3 && Opened(Panels.Backstage));
	}

	[Fact]
	public void J12_TheBackstageDoorsLeadToTheirRoomsAndBackLeavesForTheMap()
	{
		ToLondonBackstage();
		// Doors are ignored during the fade, so the test waits for the fade to end before tapping
		// one.
		RunUntil(() => !Panels.IsFading());
		Assert.Equal(5044, Game.CurrentLevel.code);

		Panels.Backstage.Button_HallOfFame();
		RunUntil(() => Opened(Panels.HallOfFame));
		((Panel_HallOfFame)Panels.HallOfFame).Button_Back();
		RunUntil(() => Panels.getTopPanel() == Panels.Backstage && Panels.Backstage.gameObject.activeSelf && !Panels.IsFading());

		Panels.Backstage.Back();
		RunUntil(() => Opened(Panels.PopUp));
		((Panel_Popup)Panels.PopUp).Button_Yes();
		RunUntil(() => Application.loadedLevel == 4 && Opened(Panels.MenuHUD));
	}

	[Fact]
	public void BackstageDoorsWaitForTheFadeAndNoOnTheLeavePopupStays()
	{
		ToLondonBackstage();
		Assert.True(Panels.IsFading());
		Panels.Backstage.Button_HallOfFame();
		Engine.RunFrames(30);
		Assert.Same(Panels.Backstage, Panels.getTopPanel());

		Panels.Backstage.Back();
		RunUntil(() => Opened(Panels.PopUp));
		((Panel_Popup)Panels.PopUp).Button_No();
		RunUntil(() => Panels.getTopPanel() == Panels.Backstage);
		Engine.RunFrames(30);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void J13_ThePreRunMenuStartsTheRun()
	{
		BootToMap();
		PlayFromMap("London");
		RunUntil(() => Opened(Panels.Analytics));   // the first level asks about analytics first
		Panels.Analytics.Button_Yes();
		RunUntil(() => Settled(Panels.MainMenu));
		// The minigame button stays hidden on this level menu.
		Assert.False(Panels.MainMenu.transform.Find("Button_MiniGame").gameObject.activeSelf);
		Panels.MainMenu.Button_Play();
		Engine.RunFrames(30);

		Assert.True(Opened(Panels.HudPanel));
		Assert.True(Game.GetGameStarted());
	}
}
