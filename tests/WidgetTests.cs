using System.Collections.Generic;
using System.Linq;
using galrerel;
using UnityEngine;
using Xunit;

// The menus' shared widgets (gamepad grid moves, badges, toasts), reached from the boot.
public class WidgetTests : GameTest
{
	// A grid item leaves by its notify handlers: the character creation's grid moves along its row.
	[Fact]
	public void APadMovesAlongTheCharacterCreationGrid()
	{
		BootToFirstMenu();
		Input.SetJoystickNames("Pad");
		RunUntil(() => InputController.gamepadConnected, 300);
		Press(KeyCode.Joystick1Button0);   // a press makes the pad drive the menus
		List<Transform> items = Panels.CharacterCustomization.GetComponentsInChildren<CustomizationItem>().Select(x => x.transform).ToList();
		GamePadMenuController pad = Panels.GamepadController;
		pad.SelectElement(items[0].GetComponent<GPSelectableElement>());
		Stick("Axis X", 1f);
		Assert.Same(items[1], pad.activeElement.transform);
		Stick("Axis X", -1f);
		Assert.Same(items[0], pad.activeElement.transform);
		Assert.Empty(Engine.Exceptions);
	}

	// The level menu's backstage badge counts the new upgrades and the new items of the player's gender and the unisex
	// ones; at none it hides.
	[Fact]
	public void TheBackstageBadgeCountsNewUpgradesAndItemsAndHidesAtNone()
	{
		BootToMap(s => s.playerSaveData.customization[0] = (int)PlayerGender.Female);
		LoadLevel("Europe", 43);
		Transform badge = Panels.MainMenu.transform.Find("Button_Backstage/ShoppingCounter");
		Game.buyableDict = new Dictionary<PlayerGender, List<int>> {
			{ PlayerGender.Male, new List<int> { 4, 4, 4, 4, 4 } },
			{ PlayerGender.Female, new List<int> { 1, 0, 0, 0, 2 } },
			{ PlayerGender.Uni, new List<int> { 0, 1, 0, 0, 0 } } };
		Panels.MainMenu.UpdateBuyableCounter();
		Assert.Equal("7", Label(badge, "Label"));   // a fresh save's new double coin, jump and revive upgrades, 3 + 1 items
		Assert.True(badge.GetComponent<UISprite>().enabled);

		foreach (GameController.Upgradeable u in new[] { GameController.Upgradeable.DoubleCoin, GameController.Upgradeable.Jump, GameController.Upgradeable.Revive })
			Game.SetPowerupUpgradeLevel(u, 0);
		Game.buyableDict[PlayerGender.Female] = Game.buyableDict[PlayerGender.Uni] = new List<int> { 0, 0, 0, 0, 0 };
		Panels.MainMenu.UpdateBuyableCounter();
		Assert.False(badge.GetComponent<UISprite>().enabled);
	}

	// A controller plugged out while its "connected" toast shows: the "disconnected" one waits its turn.
	[Fact]
	public void ControllerToastsQueueAndShowInTurn()
	{
		BootToMap();
		UILabel toast = GameNotification.instance.GetComponentInChildren<UILabel>();
		Input.SetJoystickNames("Pad");
		RunUntil(() => toast.text == Language.Get("T_CONTROLLER_CONNECTED"), 300);
		Input.SetJoystickNames();
		RunUntil(() => !InputController.gamepadConnected, 60);
		Assert.Equal(Language.Get("T_CONTROLLER_CONNECTED"), toast.text);
		RunUntil(() => toast.text == Language.Get("T_CONTROLLER_DISCONNECTED"), 300);
	}
}
