using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is global state: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The start (example/): the boot from scene 0 as Unity plays it.
public class StartTests : IDisposable
{
	readonly string save = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid());
	readonly ContentServer server = new ContentServer();
	readonly string address;

	public StartTests() { address = server.Start(); }

	public void Dispose()
	{
		Boot.Reset();
		server.Dispose();
		if (Directory.Exists(save)) Directory.Delete(save, true);
	}

	void BootToFirstMenu()
	{
		Boot.Start(save, address);
		Assert.True(Boot.RunToFirstMenu(null));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFreshBootOpensCharacterCreationAndWritesTheSave()
	{
		BootToFirstMenu();
		Assert.Equal(new[] { "ExpansionLoader", "MoreGames", "Loading", "Menu" }, Engine.LoadedScenes);
		Assert.Same(PanelsController.Instance.CharacterCustomization, PanelsController.Instance.getTopPanel());
		Assert.True(File.Exists(Path.Combine(save, "saveData")));
	}

	[Fact]
	public void ABootAfterCharacterCreationOpensTheWorldMap()
	{
		BootToFirstMenu();
		GameController.Instance.GetSaveDataContainer().playerSaveData.characterCustomization = false;
		GameController.Instance.WriteSaveGame(false);
		BootToFirstMenu();
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Same(PanelsController.Instance.MenuHUD, PanelsController.Instance.getTopPanel());
	}

	[Fact]
	public void LoadWorldRoomPassesThroughLoadingToTheWorldMap()
	{
		BootToFirstMenu();
		GameController.Instance.LoadWorldRoom();
		Engine.Step();
		Assert.True(Boot.RunToFirstMenu(null));
		Assert.Equal(new[] { "Menu", "Loading", "WorldMap" }, Engine.LoadedScenes.Skip(3));
		Assert.Empty(Engine.Exceptions);
	}
}
