/*
 * Boots twice from scene 0: a fresh save lands on character creation and writes a save file; once
 * creation is marked done and saved, the next boot opens the world map.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The start (example/): the boot from scene 0 as Unity plays it.
public class StartTests : GameTest
{
	[Fact]
	public void J1_AFreshBootOpensCharacterCreationAndTheNextTheWorldMap()
	{
		BootToFirstMenu();
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(new[] { "ExpansionLoader", "MoreGames", "Loading", "Menu" }, Engine.LoadedScenes);
		Assert.Same(Panels.CharacterCustomization, Panels.getTopPanel());
		Assert.True(File.Exists(SavePath));

		Player.characterCustomization = false;
		Game.WriteSaveGame(false);
		BootToFirstMenu();
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Same(Panels.MenuHUD, Panels.getTopPanel());
		Assert.Empty(Engine.Exceptions);
	}
}
