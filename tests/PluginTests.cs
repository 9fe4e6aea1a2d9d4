using System.Globalization;
using System.IO;
using galrerel;
using miberen;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PluginTests
{
	public PluginTests()
	{
		Boot.Reset();
		BillingManager.DestroyInstance();
		InterstitialManager.DestroyInstance();
		MoreGamesManager.DestroyInstance();
		SocialGamingManager.DestroyInstance();
	}

	[Fact]
	public void StartupBuildsTheBillingModuleAndAPurchaseFailsToPluginManager()
	{
		PluginManager plugins = new GameObject("PluginManager").AddComponent<PluginManager>();
		Engine.RunFrames(3);

		Assert.Equal(new[] { "MyBillingModule" }, BillingManager.Instance.GetModules());
		Assert.IsType<BillingBackendDummy>(BillingManager.Instance.GetModule("MyBillingModule"));
		Assert.Equal("com.hg.sdl.coins1", BillingManager.Instance.GetBackendData("MyBillingModule")["billingmanager.consumable.item.3"]);
		// The dummy store reports in-app purchase unavailable and lists no products; PluginManager takes its list.
		Assert.Same(BillingManager.Instance.GetAvailableItems("MyBillingModule"), plugins.GetIAPItems());
		Assert.Empty(plugins.GetIAPItems());

		GameObject ui = new GameObject("UI");
		ui.SetActive(false);
		PanelsController.Instance = ui.AddComponent<PanelsController>();
		PanelsController.Instance.InApp = ui.AddComponent<Panel_InApp>();
		GameObject spinner = new GameObject("Spinner");
		PanelsController.Instance.InApp.spinners["com.hg.sdl.coins1"] = spinner;

		BillingManager.Instance.RequestPurchase("com.hg.sdl.coins1", "MyBillingModule");
		Assert.True(spinner.activeSelf);
		Engine.Step();
		Assert.False(spinner.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// A configured type is used only where it fits this platform; the Android-only backends fall back to dummies.
	[Fact]
	public void InterstitialModulesTakeTheTypeThatFitsThePlatform()
	{
		PluginRegistry.Startup();
		InterstitialManager.Instance.Init();

		Assert.IsType<InterstitialBackendMetaConfig>(InterstitialManager.Instance.GetModule());
		Assert.IsType<InterstitialBackendDummy>(InterstitialManager.Instance.GetModule("SuperSonicInterstitial"));
		Assert.False(InterstitialManager.Instance.IsInterstitialReady("DefaultInterstitial"));
	}

	[Fact]
	public void LanguageGivesTextOrTheKeyAndPluginManagerPicksTheLocaleFont()
	{
		Language.Load("Localization", "en");
		Assert.Equal("Not enough coins", Language.Get("T_NOT_ENOUGH_COINS"));
		Assert.Equal("T_NO_SUCH_TEXT", Language.Get("T_NO_SUCH_TEXT"));

		FontSwitcher fonts = new GameObject("SDLFont").AddComponent<FontSwitcher>();
		fonts.fonts = new Object[] { new GameObject("Default"), new GameObject("Garuda"), new GameObject("Slackey") };
		fonts.Init();
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("th-TH");
			new GameObject("PluginManager").AddComponent<PluginManager>();
		}
		finally { CultureInfo.CurrentUICulture = culture; }
		Assert.Equal("th", Language.currentLocale.LanguageCode);
		Assert.Equal("Garuda", fonts.activeFont.name);
		Assert.Equal("OK", Language.Get("T_INFO_OK"));
	}

	// The native side's answer to a paid purchase: complete-transaction with the item and quantity.
	[Fact]
	public void SuccessfulPurchasesGrantCoinsHeartsAndRemoveAds()
	{
		Engine.PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Engine.RegisterPrefab("Fonts/SDLFont", go => go.AddComponent<FontSwitcher>());
		Engine.RegisterPrefab("Misc/PluginManager", go => go.AddComponent<PluginManager>());
		Engine.Build(() =>
		{
			GameObject root = new GameObject("GameController");
			root.AddComponent<MissionController>();
			root.AddComponent<HOFController>();
			root.AddComponent<AchievementController>();
			root.AddComponent<LoadFromWebController>();
			root.AddComponent<RateMeFBController>();
			root.AddComponent<RemoveAdsPopupController>();
			root.AddComponent<ScreenInfo>();
			root.AddComponent<GameController>();
			new GameObject("AudioController").AddComponent<AudioController>();
			GameObject toast = new GameObject("Notification");
			toast.AddComponent<TweenPosition>();
			new GameObject("Label").AddComponent<UILabel>().transform.parent = toast.transform;
			toast.AddComponent<GameNotification>();
			GameObject ui = new GameObject("UI");
			ui.SetActive(false);
			PanelsController.Instance = ui.AddComponent<PanelsController>();
			PanelsController.Instance.InApp = ui.AddComponent<Panel_InApp>();
		});
		Engine.RunFrames(3);
		GameController game = GameController.Instance;
		game.GetSaveDataContainer().playerSaveData.adsAway = false;
		int coins = game.GetPlayerCoins(), hearts = game.GetHearts();
		Engine.Exceptions.Clear();

		foreach (string item in new[] { "com.hg.sdl.coins2", "com.hg.sdl.hearts1", "com.hg.sdl.removeads" })
			NativeMessageHandler.CreateMessage(BillingManager.Instance, (int)BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_COMPLETE_TRANSACTION, "MyBillingModule", item, "1");
		Engine.Step();

		Assert.Empty(Engine.Exceptions);
		PlayerSaveData saved = SaveDataContainer.Load(GameController.GetSaveGamePath()).playerSaveData;
		Assert.Equal(coins + 50000, saved.coins);
		Assert.Equal(hearts + 25, saved.hearts);
		Assert.True(saved.adsAway);
	}
}
