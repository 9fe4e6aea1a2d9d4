using System.Collections.Generic;
using System.IO;
using MissionInfo;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MissionTests
{
	const int London = 5044; // in every new save; its missions are 55, 9 (30 coins) and 53 (2 head bumps)

	// The controllers join the game as GameController.Init joins them, on a fresh save; the
	// GameController object stays inactive, so the rest of its Awake does not run.
	static GameController StartLevel(int levelCode)
	{
		Boot.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "missions-" + System.Guid.NewGuid());
		GameObject go = new GameObject("GameController");
		go.SetActive(false);
		GameController.Instance = go.AddComponent<GameController>();
		go.AddComponent<MissionController>().Singleton();
		go.AddComponent<HOFController>().Singleton();
		go.AddComponent<AchievementController>().Singleton();
		GameController.Instance.WriteNewSaveGame();
		GameController.Instance.CurrentLevel = DB.instance.GetItem(levelCode);
		MissionController.instance.InitMissions(GameController.Instance.CurrentLevel.GetItemType().levelMissions);
		return GameController.Instance;
	}

	[Fact]
	public void LevelMissionsProgressAndStayCompletedInTheSave()
	{
		GameController game = StartLevel(London);
		List<Mission> missions = MissionController.instance.GetActiveMissions();
		Assert.Equal(new[] { 55, 9, 53 }, missions.ConvertAll(m => m.GetID()));
		Assert.Null(MissionController.instance.PickMission(95)); // no AutoDiscoverMission

		MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.HeadBump));
		Assert.Equal(50f, missions[2].GetProgress());
		MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.HeadBump));
		Assert.True(missions[2].IsComplete());
		MissionController.instance.MarkAsCompleted(53);
		game.WriteSaveGame(false);

		LevelSaveData saved = SaveDataContainer.Load(GameController.GetSaveGamePath()).levelSaveData.Find(l => l.levelCode == London);
		Assert.Equal(new[] { true, true, false }, saved.missions.ConvertAll(m => m.priority.availability));
		MissionController.instance.InitMissions(game.CurrentLevel.GetItemType().levelMissions);
		missions = MissionController.instance.GetActiveMissions();
		Assert.True(missions[2].IsComplete());
		Assert.False(missions[1].IsComplete());
	}

	[Fact]
	public void ProgressPastTheGoalCountsAsExactlyComplete()
	{
		GameController game = StartLevel(London);
		game.IncrementPlayerInGameCoins(31);
		MissionController.instance.SendInfo(new MissionTouchInfo(MissionTouchInfo.Target.Coin));
		// the score screens count a mission only at exactly 100
		Assert.Equal(100f, MissionController.instance.GetActiveMissions()[1].GetProgress());
	}
}
