using System;
using System.Collections.Generic;
using System.Linq;
using galrerel;
using miberen;
using UnityEngine;
using Xunit;

// Group F, shops and economy: the customization shop, colours, upgrades, consumables, the in-app shop and its
// offers, remove ads and the daily reward, each reached from the boot through the panels' own buttons.
public class JobsFTests : GameTest
{
	// The map's backstage button, then one of the room's doors.
	void BootToBackstageAndOpen(Action<Panel_Backstage> door, Func<PanelsController, Panel> opened, Action<SaveDataContainer> edit = null)
	{
		BootToMap(edit);
		ToBackstage();
		door(Panels.Backstage);
		RunUntil(() => Opened(opened(Panels)));
		Engine.RunFrames(5);   // its Start and delayed layout
	}

	static GameObject Tile(int code)
	{
		return Panels.Customization.GetComponentsInChildren<CustomizationItem>(true).First(x => x.itemCode == code).gameObject;
	}

	static Panel_Popup Popup { get { return (Panel_Popup)Panels.PopUp; } }

	static void DeliverPurchase(string item)
	{
		NativeMessageHandler.CreateMessage(BillingManager.Instance, (int)BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_COMPLETE_TRANSACTION, "MyBillingModule", item, "1");
		Engine.Step();
	}

	// J23: a new item is tried on, confirmed, paid and equipped; an owned hat comes off again.
	[Fact]
	public void CustomizationShopBuysAndEquipsATriedOnItem()
	{
		BootToBackstageAndOpen(b => b.Button_Customization(), p => p.Customization, s => s.playerSaveData.coins = 1000);
		Assert.Equal("300", Label(Tile(3002).transform, "Price"));

		Panels.Customization.Button_SelectItem(Tile(3002));
		RunUntil(() => Opened(Panels.PopUp));
		Popup.Button_Yes();
		Engine.RunFrames(5);

		Assert.Equal(700, Player.coins);
		Assert.Equal("700", Panels.MenuHUD.coinCounterLabel.text);
		Assert.Equal((int)ShopItemState.Bought, Game.GetShoppedItems().Find(x => x.code == 3002).status);
		Assert.Equal(new[] { 0, 3002 }, Game.GetCustomizationValues().Take(2));
		Assert.Equal(Language.Get("T_UNEQUIP"), Label(Tile(3002).transform, "Price"));

		Panels.Customization.Button_SelectItem(Tile(3002));
		Assert.Equal(-3002, Game.GetCustomizationValues()[1]);
		Assert.Empty(Engine.Exceptions);
	}

	// J23 tries: a locked item shakes and a worn shirt (a slot that can't be empty) stays on.
	[Fact]
	public void CustomizationShopShakesLockedItemsAndKeepsMandatorySlots()
	{
		BootToBackstageAndOpen(b => b.Button_Customization(), p => p.Customization, s => s.playerSaveData.coins = 1000);
		Panels.Customization.Button_SelectItem(Tile(3003));
		Panels.Customization.Button_SelectItem(Tile(3004));

		Assert.NotNull(Tile(3003).GetComponent<TweenScale>());
		Assert.Equal((int)ShopItemState.Locked, Game.GetShoppedItems().Find(x => x.code == 3003).status);
		Assert.Contains(3004, Game.GetCustomizationValues());
		Assert.Equal(1000, Player.coins);
		Assert.NotSame(Panels.PopUp, Panels.getTopPanel());
	}

	// J28 (and J23's short purse): too few coins opens the coin offers instead of buying; a pack's purchase
	// fails unpaid and its spinner goes, and "more offers" leads on to the full shop.
	[Fact]
	public void TooFewCoinsOpensTheCoinOffersThatLeadToTheShop()
	{
		BootToBackstageAndOpen(b => b.Button_Customization(), p => p.Customization, s => s.playerSaveData.coins = 100);
		Panels.Customization.Button_SelectItem(Tile(3002));
		RunUntil(() => Opened(Panels.PopUp));
		Popup.Button_Yes();
		RunUntil(() => Opened(Panels.Offers));

		Panel_Offers offers = Panels.Offers;
		Assert.Equal(Language.Get("T_NOT_ENOUGH_COINS"), Label(offers, "Background/Titel"));
		Assert.False(offers.transform.Find("Background/Coins/coins1").gameObject.activeSelf);
		Assert.Equal(100, Player.coins);
		Assert.Equal(-1, Game.GetCustomizationValues()[1]);

		Transform pack = offers.transform.Find("Background/Coins/coins2/com.hg.sdl.coins2");
		offers.Button_SelectItem(pack);
		Assert.True(pack.Find("Spinner").gameObject.activeSelf);
		Engine.RunFrames(2);
		Assert.False(pack.Find("Spinner").gameObject.activeSelf);

		offers.Button_MoreOffers();
		RunUntil(() => Opened(Panels.InApp));
		Assert.False(offers.gameObject.activeSelf);
		Assert.Equal(100, Player.coins);
		Assert.Empty(Engine.Exceptions);
	}

	// J24: colours change live; Close puts back the ones the panel opened with, Confirm keeps them.
	[Fact]
	public void ColourPanelKeepsConfirmedColoursAndRevertsClosedOnes()
	{
		BootToBackstageAndOpen(b => b.Button_Customization(), p => p.Customization);
		Panel_Colorization colours = Panels.Colorization;
		Transform Row(string part) { return colours.transform.Find("Panel_ColorizationWindow/" + part); }
		SkinColor skin = Game.GetPlayerSkinColor();
		int hair = Game.GetSpriteColor(3041);

		Panels.Customization.Button_Color();
		Engine.RunFrames(2);
		Assert.False(Row("Beard").GetComponentInChildren<UIButton>().isEnabled);   // no beard worn
		colours.Button_Right(Row("Hair"));
		colours.Button_Right(Row("Skin"));
		Assert.Equal(hair + 1, Game.GetSpriteColor(3041));
		colours.Button_Close();
		Assert.Equal(hair, Game.GetSpriteColor(3041));
		Assert.Equal(skin, Game.GetPlayerSkinColor());

		Panels.Customization.Button_Color();
		Engine.RunFrames(2);
		colours.Button_Left(Row("Hair"));
		colours.Button_Left(Row("Skin"));
		colours.Button_Confirm();
		Assert.Equal(hair - 1, Game.GetSpriteColor(3041));
		Assert.Equal(SkinColor.Dark, Game.GetPlayerSkinColor());   // the first skin colour's left neighbour wraps
		Assert.False(colours.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// J25: locked upgrades are hidden and leave no gap in the list; a new one shows its badge and an empty bar until its
	// text is unfolded; a confirmed upgrade costs its price and raises the level.
	[Fact]
	public void UpgradeCostsItsPriceAndRaisesTheLevel()
	{
		BootToBackstageAndOpen(b => b.Button_Upgrade(), p => p.Upgrade, s => s.playerSaveData.coins = 2000);
		Transform table = Panels.Upgrade.transform.Find("Background/BG/Scroll View/Table");
		UpgradeableItem row = table.Find("DoubleCoin").GetComponent<UpgradeableItem>();
		Assert.False(table.Find("Boost").gameObject.activeSelf);
		Transform[] shown = table.Cast<Transform>().Where(x => x.gameObject.activeSelf).ToArray();
		Assert.Equal(shown.Select((x, i) => -100f * i), shown.Select(x => x.localPosition.y));
		Assert.Equal(0f, row.transform.Find("BG/Bar").GetComponent<UpgradeBar>().fill.fillAmount);
		Assert.True(row.transform.Find("BG/NewUnlocked").gameObject.activeSelf);
		row.UnfoldText();
		Assert.False(row.transform.Find("BG/NewUnlocked").gameObject.activeSelf);
		Assert.Equal("1600", Label(row, "BG/Button_Buy/Label_Price"));

		row.Upgrade();
		RunUntil(() => Opened(Panels.PopUp));
		Popup.Button_Yes();
		Engine.RunFrames(2);

		Assert.Equal(400, Player.coins);
		Assert.Equal(1, Player.upgradeLvlDoubleCoin);
		Assert.Equal("4800", Label(row, "BG/Button_Buy/Label_Price"));
		Assert.Equal("400", Panels.MenuHUD.coinCounterLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	// J25 tries: too few coins at confirm time open the coin offers instead; a maxed row asks nothing.
	[Fact]
	public void UpgradeWithTooFewCoinsOpensOffersAndAMaxedRowAsksNothing()
	{
		BootToBackstageAndOpen(b => b.Button_Upgrade(), p => p.Upgrade, s => { s.playerSaveData.coins = 1000; s.playerSaveData.upgradeLvlSurf = 5; });
		Transform table = Panels.Upgrade.transform.Find("Background/BG/Scroll View/Table");
		table.Find("Surf").GetComponent<UpgradeableItem>().Upgrade();
		Assert.True(table.Find("Surf/BG/Button_Buy/Checkmark").gameObject.activeSelf);
		Assert.Same(Panels.Upgrade, Panels.getTopPanel());

		table.Find("Jump").GetComponent<UpgradeableItem>().Upgrade();
		RunUntil(() => Opened(Panels.PopUp));
		Popup.Button_Yes();
		RunUntil(() => Opened(Panels.Offers));
		Assert.Equal(0, Player.upgradeLvlJump);
		Assert.Equal(1000, Player.coins);
	}

	// J26: a row unfolds and pushes the rows below it down, and folds back; another row takes over at once.
	[Fact]
	public void ConsumablesUnfoldOneRowAtATime()
	{
		BootToBackstageAndOpen(b => b.Button_Consumables(), p => p.Consumables);
		Panel_Consumables consumables = (Panel_Consumables)Panels.Consumables;
		Transform Item(int i) { return consumables.transform.Find("Scroll View/Item" + i); }

		consumables.Button_Unfold(Item(0).gameObject);   // tapped again while the rows still slide down: they slide back home
		Engine.RunFrames(3);
		consumables.Button_Unfold(Item(0).gameObject);
		Engine.RunFrames(20);
		Assert.Equal(new[] { 0, -230, -460 }, Enumerable.Range(0, 3).Select(i => Mathf.RoundToInt(Item(i).localPosition.y)));

		consumables.Button_Unfold(Item(0).gameObject);
		Engine.RunFrames(20);
		Assert.Equal(new[] { 0, -380, -610 }, Enumerable.Range(0, 3).Select(i => Mathf.RoundToInt(Item(i).localPosition.y)));
		consumables.Button_Unfold(Item(1).gameObject);
		Engine.RunFrames(20);
		Assert.Equal(new[] { 0, -230, -610 }, Enumerable.Range(0, 3).Select(i => Mathf.RoundToInt(Item(i).localPosition.y)));
		Assert.Equal(230, Mathf.RoundToInt(consumables.transform.Find("Scroll View").localPosition.y));

		consumables.Button_InApp();
		RunUntil(() => Opened(Panels.InApp));
		Assert.Empty(Engine.Exceptions);
	}

	// J27 from the backstage: the shop fades in over Upgrade, and the menu HUD's back fades it out onto Upgrade again.
	[Fact]
	public void TheShopOpenedFromUpgradeClosesBackOntoUpgrade()
	{
		BootToBackstageAndOpen(b => b.Button_Upgrade(), p => p.Upgrade);
		Panels.Upgrade.Button_InApp();
		RunUntil(() => Opened(Panels.InApp));
		Panels.MenuHUD.Button_Back();
		RunUntil(() => Panels.getTopPanel() == Panels.Upgrade && Panels.Upgrade.gameObject.activeSelf && !Panels.IsFading(), 60);
		Assert.False(Panels.InApp.gameObject.activeSelf);
		Assert.True(Panels.MenuHUD.transform.Find("HUD_Coin Counter").GetComponent<UIButton>().isEnabled);   // the shop's own close ran
	}

	// J27: the shop lists its packs; the unpaid store refuses a purchase, and the store's own success
	// messages credit the coins (the top bar shows them) and the hearts, and the save keeps them.
	[Fact]
	public void InAppShopListsPacksAndCreditsAPaidPurchase()
	{
		BootToMap();
		Panels.MenuHUD.Button_InApp();
		RunUntil(() => Opened(Panels.InApp));
		Transform rows = Panels.InApp.transform.Find("Content/Scroll View");
		Transform coins = rows.Find("coins2/com.hg.sdl.coins2");
		Assert.Equal(Language.Get("T_INAPP_GETIT"), Label(coins, "Label_Price"));
		Assert.False(rows.Find("removeads").gameObject.activeSelf);   // ads are away in a new game

		Panels.InApp.Button_SelectItem(coins);
		Assert.Equal(Language.Get("T_IAP_FAILED"), Notice);
		Assert.Equal(0, Player.coins);
		// J27's try: so every open of the shop, also after the shop and the offers have shown their fallback rows.
		Panels.InApp.Button_Back();
		Panels.Offers.SetShownItems(Panel_Offers.Items.Coins);
		Panels.OpenPanel(Panels.Offers);
		Panels.Offers.Button_Close();
		Panels.MenuHUD.Button_InApp();
		RunUntil(() => Opened(Panels.InApp));
		Transform hearts = rows.Find("hearts1/com.hg.sdl.hearts1");
		Panels.InApp.Button_SelectItem(hearts);
		Assert.False(hearts.Find("Spinner").gameObject.activeSelf);
		Assert.True(Panels.InApp.GetInappFailed());

		DeliverPurchase("com.hg.sdl.coins2");
		DeliverPurchase("com.hg.sdl.hearts1");
		Assert.Equal("50000", Panels.MenuHUD.coinCounterLabel.text);
		Assert.False(coins.Find("Spinner").gameObject.activeSelf);
		PlayerSaveData saved = Saved;
		Assert.Equal(new[] { 50000, 50 }, new[] { saved.coins, saved.hearts });
		Assert.Empty(Engine.Exceptions);
	}

	// J29: with ads on, the map offers to remove them; Remove can't buy from the unavailable store, Continue
	// snoozes for 1.5 h; the banner's button asks the store, and the paid purchase removes the ads for good.
	[Fact]
	public void RemoveAdsPopupSnoozesAndAPaidPurchaseRemovesTheAds()
	{
		BootToMap(s => { s.playerSaveData.adsAway = false; s.levelSaveData.Add(new LevelSaveData { levelCode = 5018 }); });
		Panel_RemoveAds popup = Panels.RemoveAdsPopups;
		RunUntil(() => Opened(popup));
		Assert.Equal(Language.Get("T_INAPP_GETIT"), Label(popup, "Panel_RemoveAdsWindow/removeads/Buy_BG/Label_Price"));

		popup.Button_RemoveAds();
		Assert.Equal(Language.Get("T_IAP_FAILED"), Notice);
		popup.Button_ContinueWithAds();
		Assert.Same(Panels.MenuHUD, Panels.getTopPanel());
		Assert.Equal(1, Player.removeAdsPopupIndex);
		Assert.InRange(new DateTime(Player.removeAdsPopupTimeout) - DateTime.Now, TimeSpan.FromMinutes(89), TimeSpan.FromMinutes(90));
		Assert.False(Game.RemoveAdsPopupController.Show());

		NativeMessageHandler.CreateMessage(AdManager.Instance, (int)AdConnector.CallbackMethods.CALLBACK_REMOVE_AD_BUTTON_PRESSED, "MyAds01");
		Engine.RunFrames(2);
		Assert.False(Player.adsAway);
		DeliverPurchase("com.hg.sdl.removeads");
		Assert.True(Saved.adsAway);
		Assert.True(Game.GetAdsAway());
		Assert.Empty(Engine.Exceptions);
	}

	// J30: the first map visit on the next day opens the calendar on day 2; Collect (pressed twice while its
	// animation plays) grants that day's 50 coins and 1 heart once, the top bar counts the coins up, the save keeps them.
	[Fact]
	public void DailyRewardGrantsTheNextDayOnce()
	{
		BootToMap();
		Player.dailyTimer = DateTime.Now.AddDays(-1).Ticks;
		Game.WriteSaveGame(false);
		BootToFirstMenu();
		RunUntil(() => Opened(Panels.Daily));
		Assert.True(Panels.Daily.transform.Find("Background/Day 2/Sphere").gameObject.activeSelf);
		Assert.True(Panels.Daily.transform.Find("Background/Day 3/QuestionMark").gameObject.activeSelf);

		Panels.Daily.Button_Close();
		Panels.Daily.Button_Close();
		List<string> shown = new List<string>();
		for (int i = 0; i < 40; i++, Engine.Step()) shown.Add(Panels.MenuHUD.coinCounterLabel.text);
		Assert.Contains(shown, x => x != "0" && x != "50");
		Assert.Equal("50", Panels.MenuHUD.coinCounterLabel.text);

		PlayerSaveData saved = Saved;
		Assert.Equal(new[] { 50, 26, 2 }, new[] { saved.coins, saved.hearts, saved.dailyIndex });
		Assert.False(Panels.Daily.gameObject.activeSelf);

		// Opened again in the same launch, the calendar is set up again.
		Panels.OpenPanel(Panels.Daily);
		RunUntil(() => Opened(Panels.Daily));
		Assert.True(Panels.Daily.transform.Find("Background/Day 2/Sphere").gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}
}
