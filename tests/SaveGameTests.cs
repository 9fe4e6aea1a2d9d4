/*
 * Writes a filled save container to a temporary file, reads it back and checks that player counts,
 * hall-of-fame entries at set indices and a level's mission data survive, including the types of
 * the mixed progression values.
 */
using System.Collections.Generic;
using System.IO;
using MissionsInternal;
using Xunit;

public class SaveGameTests
{
	[Fact]
	public void SaveThenLoadKeepsProgressAndValueTypes()
	{
		// A fresh GUID in the name gives each run its own file.
		string path = Path.Combine(Path.GetTempPath(), "save-" + System.Guid.NewGuid());
		SaveDataContainer save = new SaveDataContainer();
		save.playerSaveData = new PlayerSaveData { coins = 120, hearts = 7 };
		save.hallOfFameSaveData = new HallOfFameSaveData();
		save.hallOfFameSaveData.records[2] = 33.5f;
		save.hallOfFameSaveData.dodged[8] = 4;
		MissionSaveData.MissionSaveItem mission = new MissionSaveData.MissionSaveItem();
		mission.priority = new MissionPriority(12, 1f);
		mission.progression = new List<object> { 2.5f, 3, true };
		save.levelSaveData = new List<LevelSaveData> { new LevelSaveData { levelCode = 5001, completed = true, missions = new List<MissionSaveData.MissionSaveItem> { mission } } };

		save.Save(path);
		SaveDataContainer loaded = SaveDataContainer.Load(path);

		Assert.Equal(120, loaded.playerSaveData.coins);
		Assert.Equal(7, loaded.playerSaveData.hearts);
		Assert.Equal(33.5f, loaded.hallOfFameSaveData.records[2]);
		Assert.Equal(4, loaded.hallOfFameSaveData.dodged[8]);
		LevelSaveData level = loaded.levelSaveData[0];
		Assert.True(level.completed);
		Assert.Equal(12, level.missions[0].GetID());
		// Elements are compared with Equals, so the reloaded list must hold a float, an int and a
		// bool again.
		Assert.Equal(new List<object> { 2.5f, 3, true }, level.missions[0].progression);
		File.Delete(path);
	}
}
