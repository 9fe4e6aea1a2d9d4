using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DBTests
{
	public DBTests()
	{
		Boot.Reset();
		AssetLoaderSDL.Instance.UnloadAll();
	}

	[Fact]
	public void LookupsFindItemsContinentLevelsMissionsAndPatterns()
	{
		Assert.Equal("LevelObjects/Powerup", DB.instance.GetItem(1078).GetItemType().resourcesPath);

		DBCategory levels = DB.instance.GetCategory(CATEGORY.WORLDS);
		List<DBItem> northAmerica = levels.getItemsFromSubCategory(levels.subCategory.IndexOf("North America"));
		Assert.Equal(new[] { 5060, 5061, 5070 }, northAmerica.Select(x => x.code));

		DBItemTypeBase dublin = DB.instance.GetItem(5002).GetItemType();
		Assert.Equal(new[] { 55, 9, 32 }, dublin.levelMissions.Select(x => x.missionID));
		Assert.Equal(50, dublin.levelMissions[1].xValue);
		Assert.Equal(new[] { 2001, 2002, 2003, 2004, 2010 }, dublin.levelPatterns.Select(x => x.patternCode));
		Assert.Equal(3, dublin.levelPatterns[4].fixedPosition);
		Assert.Equal(2f, DB.instance.GetItem(5061).GetItemType().endlessLevelMissions[2].missions[1].prioritySteps);
	}

	// The rules the game's code puts on the shipped data (see MissionController, PatternHandler, GameController).
	[Fact]
	public void EveryLevelHasPlayableMissionsAndLoadablePatterns()
	{
		HashSet<int> discovered = new HashSet<int>(typeof(Mission).Assembly.GetTypes()
			.Where(t => t.GetCustomAttributes(typeof(AutoDiscoverMission), true).Length > 0)
			.Select(t => int.Parse(t.Name.Substring(7))));
		SerializeLevelController patterns = new SerializeLevelController();

		foreach (DBItem level in DB.instance.GetCategory(4).items)
		{
			DBItemTypeBase data = level.GetItemType();
			Assert.Equal(3, data.levelMissions.Count);
			List<DBLevelMissions> missions = data.endlessLevel ? data.endlessLevelMissions.SelectMany(x => x.missions).ToList() : data.levelMissions.Where(x => x.missionID != 0).ToList();
			if (data.endlessLevel)
				Assert.True(data.endlessLevelMissions.Length == 3 && data.endlessLevelMissions.All(x => x.missions.Count > 0), level.name);
			Assert.All(missions, x => Assert.Contains(x.missionID, discovered));

			foreach (DBLevelSerialized pattern in data.levelPatterns)
			{
				Assert.Equal(DBItemType.Pattern, DB.instance.GetItem(pattern.patternCode).type);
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
		Engine.RegisterPrefab("LevelObjects/Coin", null);
		Engine.RegisterPrefab("LevelObjects/Thrower", go => go.AddComponent<ThrowObject>());
		Engine.RegisterPrefab("LevelObjects/Powerup", go =>
		{
			go.AddComponent<Powerup>();
			foreach (string child in new[] { "Icon", "BubbleIdle", "BubbleBurst", "Gadget" })
				new GameObject(child).transform.parent = go.transform;
		});
		SerializeLevelController controller = new SerializeLevelController();

		GameObject thrower = controller.LoadFast(2004, new Vector3(30, 0, 0));
		GameObject pickup = controller.LoadFast(2010, Vector3.zero);

		GameObject[] children = thrower.GetComponent<LevelObjects>().GetChilds();
		Assert.Equal(new[] { 1003, 1003, 1003, 1090 }, children.Select(x => x.GetComponent<DBItemID>().itemCode));
		Assert.Equal(new Vector3(42, 0, 0), children[3].transform.position);
		Assert.Equal(new List<object> { -3.5f, 7f, 0.25f, false }, children[3].GetComponent<ThrowObject>().Serialize());
		Assert.Equal(StateSwitcher.PowerUps.Balloon, pickup.GetComponentInChildren<Powerup>().GetPower());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RemovedPatternRootIsReusedButNotOneInUse()
	{
		Engine.RegisterPrefab("LevelObjects/Coin", null);
		SerializeLevelController controller = new SerializeLevelController();

		GameObject first = controller.LoadFast(2099, Vector3.zero);
		GameObject coin = first.GetComponent<LevelObjects>().GetChilds()[0];
		AssetLoaderSDL.Instance.RemoveAsset(first);
		GameObject again = controller.LoadFast(2099, Vector3.zero);
		GameObject other = controller.LoadFast(2099, Vector3.zero);

		Assert.Same(first, again);
		Assert.Same(coin, again.GetComponent<LevelObjects>().GetChilds()[0]);
		Assert.NotSame(again, other);
	}

	[Fact]
	public void PoolCountIsTheMostAnyOnePatternPlaces()
	{
		List<DBLevelSerialized> patterns = new[] { 2001, 0, 2021, 2004 }.Select(x => new DBLevelSerialized { patternCode = x }).ToList();

		Dictionary<int, int> pool = Utilities.GetAllLevelObjectFromPatternList(patterns);

		Assert.Equal(new Dictionary<int, int> { { 1003, 8 }, { 1090, 1 } }, pool);
	}
}
