/*
 * Checks the shipped item database and level patterns against what the game's code expects of
 * them. It also checks that SerializeLevelController.LoadFast builds patterns from registered
 * prefabs and reuses removed roots. Construction and Dispose both call GameTest.Reset, so each
 * test starts and ends on freshly loaded statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The item database and the level patterns, loaded as a run loads them (the prefabs are example/'s).
public class DBTests : IDisposable
{
	public DBTests() { GameTest.Reset(); }

	public void Dispose() { GameTest.Reset(); }

	// The rules the game's code puts on the shipped data (see MissionController, PatternHandler, GameController).
	[Fact]
	public void EveryLevelHasPlayableMissionsAndLoadablePatterns()
	{
		// Mission numbers that have a class: the part of each AutoDiscoverMission type's name
		// after its first seven characters, so Mission12 gives 12. A rest that is not a number
		// makes int.Parse throw and fails the test.
		HashSet<int> discovered = new HashSet<int>(typeof(Mission).Assembly.GetTypes()
			.Where(t => t.GetCustomAttributes(typeof(AutoDiscoverMission), true).Length > 0)
			.Select(t => int.Parse(t.Name.Substring(7))));
		SerializeLevelController patterns = new SerializeLevelController();
		DBCategory levels = DB.instance.GetCategory(4);
		Assert.Equal(new[] { 5060, 5061, 5054 }, levels.getItemsFromSubCategory(levels.subCategory.IndexOf("North America")).Select(x => x.code));

		foreach (DBItem level in levels.items)
		{
			DBItemTypeBase data = level.GetItemType();
			Assert.Equal(3, data.levelMissions.Count);
			// Endless levels use the missions of all their endless groups, flattened; other levels
			// use levelMissions minus the entries whose missionID is 0.
			List<DBLevelMissions> missions = data.endlessLevel ? data.endlessLevelMissions.SelectMany(x => x.missions).ToList() : data.levelMissions.Where(x => x.missionID != 0).ToList();
			if (data.endlessLevel)
				Assert.True(data.endlessLevelMissions.Length == 3 && data.endlessLevelMissions.All(x => x.missions.Count > 0), level.name);
			Assert.All(missions, x => Assert.Contains(x.missionID, discovered));

			foreach (DBLevelSerialized pattern in data.levelPatterns)
			{
				Assert.Equal(DBItemType.Pattern, DB.instance.GetItem(pattern.patternCode).type);
				// Every placed object must resolve to an item with a resources path, and objects
				// with code 1078 must also carry a Powerup entry.
				foreach (SerializeLevelItem item in patterns.GetLevelSerializeContainer(pattern.patternCode).items)
				{
					Assert.NotNull(DB.instance.GetItem(item.code).GetItemType().resourcesPath);
					if (item.code == 1078)
						Assert.Contains(item.objects, x => x.Key == "Powerup");
				}
			}
		}
	}

	[Fact]
	public void LoadFastPlacesPooledObjectsWithTheirPayloads()
	{
		Prefabs.RegisterAll();
		SerializeLevelController controller = new SerializeLevelController();

		GameObject thrower = controller.LoadFast(2004, new Vector3(30, 0, 0));
		GameObject pickup = controller.LoadFast(2010, Vector3.zero);

		GameObject[] children = thrower.GetComponent<LevelObjects>().GetChilds();
		Assert.Equal(new[] { 1003, 1003, 1003, 1090 }, children.Select(x => x.GetComponent<DBItemID>().itemCode));
		// The root sits at x 30, so the fourth child's x of 42 is its pattern offset of 12 added
		// to the root's position.
		Assert.Equal(new Vector3(42, 0, 0), children[3].transform.position);
		Assert.Equal(new object[] { -3.5f, 7f, 0.25f, false }, children[3].GetComponent<ThrowObject>().Serialize());
		Assert.Equal(StateSwitcher.PowerUps.Balloon, pickup.GetComponentInChildren<Powerup>().GetPower());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RemovedPatternRootIsReusedButNotOneInUse()
	{
		Prefabs.RegisterAll();
		SerializeLevelController controller = new SerializeLevelController();

		GameObject first = controller.LoadFast(2099, Vector3.zero);
		GameObject coin = first.GetComponent<LevelObjects>().GetChilds()[0];
		// RemoveAsset hands the root back, so the next LoadFast of the same pattern returns that
		// object with its children. A third load, made while the reused root is still out, must
		// build a new one.
		AssetLoaderSDL.Instance.RemoveAsset(first);
		GameObject again = controller.LoadFast(2099, Vector3.zero);
		GameObject other = controller.LoadFast(2099, Vector3.zero);

		Assert.Same(first, again);
		Assert.Same(coin, again.GetComponent<LevelObjects>().GetChilds()[0]);
		Assert.NotSame(again, other);
	}
}
