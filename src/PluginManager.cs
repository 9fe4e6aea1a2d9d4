/*
 * Starts the game's plugin services and handles their callbacks for ads, billing, interstitials,
 * more-games and virtual currency. Awake loads localization and picks a font for the language.
 * Start keeps the object alive across scene loads and runs Init, which sets up more-games, billing
 * and notifications; ads wait for a separate InitializeAds call. Billing works as a chain: the
 * availability callback requests item information, and its callback stores the product table.
 * Successful and restored purchases both go through HandleIAP, which grants hearts, coins or ad
 * removal and then saves.
 */
using System;
using System.Collections.Generic;
using galrerel;
using miberen;
using UnityEngine;

public class PluginManager : MonoBehaviour, AdManager.Delegate, BillingManager.Delegate, InterstitialManager.Delegate, MoreGamesManager.Delegate, VirtualCurrencyManager.Delegate
{
	public PluginManager()
	{
		// These product identifiers are the same strings HandleIAP switches on and
		// OnRemoveAdButtonPressed purchases.
		var list = new List<System.String>();
		list.Add("com.hg.sdl.hearts1");
		list.Add("com.hg.sdl.hearts2");
		list.Add("com.hg.sdl.hearts3");
		list.Add("com.hg.sdl.coins1");
		list.Add("com.hg.sdl.coins2");
		list.Add("com.hg.sdl.coins3");
		list.Add("com.hg.sdl.removeads");
		this.iapList = list;
		// Starts empty so GetIAPItems has a dictionary to return before product information
		// arrives.
		this.iapItems = new Dictionary<System.String, BillingManager.PurchaseItem>();
	}

	private void Awake()
	{
		galrerel.PluginRegistry.Startup();
		galrerel.Language.Load("Localization", null);
		// Turkish uses the Default font, Thai uses Garuda, and every other language code uses
		// Slackey.
		if (galrerel.Language.currentLocale.LanguageCode == "tr")
		{
			FontSwitcher.SetFont(FontSwitcher.Fonts.Default);
		}
		else
		{
			if (galrerel.Language.currentLocale.LanguageCode == "th")
			{
				FontSwitcher.SetFont(FontSwitcher.Fonts.Garuda);
			}
			else
			{
				FontSwitcher.SetFont(FontSwitcher.Fonts.Slackey);
			}
		}
	}

	private void Start()
	{
		// Keeping this object across scene loads lets plugin callbacks keep reaching it after the
		// scene changes.
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		this.Init();
	}

	public void Init()
	{
		// InitVirtualCurrency has an empty body, so only more-games, billing and notifications are
		// set up here.
		this.InitVirtualCurrency();
		this.MoreGames();
		this.Billing();
		this.Notification();
	}

	public void InitializeAds()
	{
		// Repeated calls do nothing once the ads have been set up.
		if ((this.adsInitialized))
		{
			return;
		}
		this.InitAd();
		this.adsInitialized = true;
	}

	private void Notification()
	{
		galrerel.SystemNotification.RequestNotificationPermission();
		// Earlier notifications are cleared before the two new ones are scheduled. The two calls
		// differ only in their last argument.
		galrerel.SystemNotification.Clear();
		galrerel.SystemNotification.Schedule(galrerel.Language.Get("T_APPNAME"), galrerel.Language.Get("T_DAILY_FANMAIL"), "sfx_notification", "notification_icon_sdl", true, 604800);
		galrerel.SystemNotification.Schedule(galrerel.Language.Get("T_APPNAME"), galrerel.Language.Get("T_DAILY_FANMAIL"), "sfx_notification", "notification_icon_sdl", true, 86400);
	}

	public void InitAnalytics()
	{
		galrerel.AnalyticsManager.Instance.Init();
	}

	private void MoreGames()
	{
		galrerel.MoreGamesManager.Instance.AddDelegate(this, null);
		galrerel.MoreGamesManager.Instance.Init();
		galrerel.MoreGamesManager.Instance.DisplayMoreGames("MyMoreGames");
	}

	private void InitAd()
	{
		galrerel.AdManager.Instance.AddDelegate(this, null);
		galrerel.AdManager.Instance.Init();
		// An ad is requested and shown only if it is not already visible. The ad height is pushed
		// to GameController either way.
		if (!galrerel.AdManager.Instance.GetAdVisibility(null))
		{
			galrerel.AdManager.Instance.RequestAd(null);
			galrerel.AdManager.Instance.SetAdVisibility(true, null);
		}
		this.SetAdHeight();
	}

	private void InitInterstitial()
	{
	}

	private void InitVirtualCurrency()
	{
	}

	private void Billing()
	{
		galrerel.BillingManager.Instance.AddDelegate(this, null);
		galrerel.BillingManager.Instance.Init();
		// These requests lead to the OnInAppPurchaseAvailable and OnPurchaseRestored callbacks
		// below.
		galrerel.BillingManager.Instance.RequestInAppPurchaseAvailable("MyBillingModule");
		galrerel.BillingManager.Instance.RequestRestoreTransactions("MyBillingModule");
	}

	private void GooglePlayServices()
	{
		galrerel.SocialGamingManager.Instance.AddDelegate(AchievementController.instance, null);
		galrerel.SocialGamingManager.Instance.Init();
		// Login is requested right after the social manager is set up, so every call repeats both
		// steps.
		this.GooglePlayServicesAuthenticate();
	}

	public void GooglePlayServicesAuthenticate()
	{
		galrerel.SocialGamingManager.Instance.Login("GooglePlay");
	}

	public Dictionary<System.String, BillingManager.PurchaseItem> GetIAPItems()
	{
		return this.iapItems;
	}

	public List<System.String> GetIAPNameList()
	{
		return this.iapList;
	}

	public void OnPlayButtonClicked(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("PluginManager.OnPlayButtonClicked: " + moduleIdentifier)));
		}
		// Only when scene index 1 is loaded does this open the Intro panel. The social-gaming
		// setup runs on every click.
		if (Application.loadedLevel == 1)
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Intro, true, 0);
		}
		this.GooglePlayServices();
	}

	public void OnInAppPurchaseAvailable(System.String moduleIdentifier, System.Boolean inAppPurchaseAvailable)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((((("OnInAppPurchaseAvailable(" + moduleIdentifier) + ", ") + inAppPurchaseAvailable) + ")"));
		}
		// Item information is requested whatever the availability flag says. Its answer arrives in
		// OnReceivedProductInformation.
		galrerel.BillingManager.Instance.RequestItemInformation(moduleIdentifier);
	}

	public void OnPurchaseSuccess(System.String moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("OnPurchaseSuccess(" + moduleIdentifier) + ")"));
			UnityEngine.Debug.Log((("ItemID: " + info.itemIdentifier)));
			UnityEngine.Debug.Log((("Quantity: " + info.quantity)));
		}
		AudioController.Instance.PlaySound(SoundClip.Kaching, null, 0, -1);
		this.HandleIAP(info);
		GameNotification.instance.Show(galrerel.Language.Get("T_IAP_SUCCESS"));
		// The spinner is cleared on the Offers panel if it is showing; otherwise it is cleared on
		// the InApp panel.
		if ((PanelsController.Instance.Offers != null) && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.Offers.RemoveSpinner(info.itemIdentifier);
		}
		else
		{
			PanelsController.Instance.InApp.RemoveSpinner(info.itemIdentifier);
		}
	}

	private void HandleIAP(BillingManager.PurchaseInfo info)
	{
		// The grants are: hearts1/2/3 give 25, 100 and 200 hearts; coins1/2/3 give 10000, 50000
		// and 100000 coins. An unknown identifier grants nothing but still triggers the save.
		switch ((info.itemIdentifier))
		{
			case "com.hg.sdl.hearts1":
				{
					GameController.Instance.IncrementHearts(25);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
					}
					break;
				}

			case "com.hg.sdl.hearts2":
				{
					GameController.Instance.IncrementHearts(100);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
					}
					break;
				}

			case "com.hg.sdl.hearts3":
				{
					GameController.Instance.IncrementHearts(200);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
					}
					break;
				}

			case "com.hg.sdl.coins1":
				{
					GameController.Instance.IncrementPlayerCoins(10000);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateCoinLabel();
					}
					break;
				}

			case "com.hg.sdl.coins2":
				{
					GameController.Instance.IncrementPlayerCoins(50000);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateCoinLabel();
					}
					break;
				}

			case "com.hg.sdl.coins3":
				{
					GameController.Instance.IncrementPlayerCoins(100000);
					if ((PanelsController.Instance.MenuHUD != null))
					{
						PanelsController.Instance.MenuHUD.UpdateCoinLabel();
					}
					break;
				}

			case "com.hg.sdl.removeads":
				{
					// Ad removal both fires GameController's static hook and stores the flag, so
					// the save written below keeps it.
					GameController.OnAdsDisable();
					GameController.Instance.SetAdsAway(true);
					break;
				}
		}
		// The game is saved after every handled purchase, successful or restored.
		GameController.Instance.WriteSaveGame(true);
	}

	public void OnPurchaseFailure(System.String moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("OnPurchaseFailure(" + moduleIdentifier) + ")"));
			UnityEngine.Debug.Log((("ItemID: " + info.itemIdentifier)));
			UnityEngine.Debug.Log((("Quantity: " + info.quantity)));
			UnityEngine.Debug.Log((("Error: " + info.errorCode)));
		}
		if ((PanelsController.Instance.Offers != null) && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.Offers.RemoveSpinner(info.itemIdentifier);
		}
		else
		{
			PanelsController.Instance.InApp.RemoveSpinner(info.itemIdentifier);
		}
		// This stops the remove-ads button animation started in OnRemoveAdButtonPressed.
		galrerel.AdManager.Instance.StopRemoveAdButtonAnimation(true, "MyAds01");
	}

	public void OnPurchaseRestored(System.String moduleIdentifier, BillingManager.PurchaseInfo info)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("OnPurchaseRestored(" + moduleIdentifier) + ")"));
			UnityEngine.Debug.Log((("ItemID: " + info.itemIdentifier)));
			UnityEngine.Debug.Log((("Quantity: " + info.quantity)));
		}
		// Restored purchases take the same grant path as new ones, without the sound, message or
		// spinner handling.
		this.HandleIAP(info);
	}

	public void OnReceivedProductInformation(System.String moduleIdentifier)
	{
		// The whole product table is replaced with the billing module's current items.
		this.iapItems = galrerel.BillingManager.Instance.GetAvailableItems(moduleIdentifier);
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("OnReceivedProductInformation(" + moduleIdentifier) + ")"));
			foreach (galrerel.BillingManager.PurchaseItem item in this.iapItems.Values)
			{
				UnityEngine.Debug.Log((("Item: " + item.getItemIdentifier())));
				UnityEngine.Debug.Log((("Name: " + item.getItemName())));
				UnityEngine.Debug.Log((("Price: " + item.getItemPrice())));
				UnityEngine.Debug.Log((("Consumable: " + item.getIsConsumeable())));
			}
		}
	}

	public static System.Boolean IsAmazon()
	{
		return (false);
	}

	public void SetAdHeight()
	{
		// Only the y component of the ad's dimension is passed on, as the ad height.
		GameController.Instance.SetAdHeight(galrerel.AdManager.Instance.GetAdDimension(null).y);
	}

	public void OnAdReceived(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnAdReceived");
		}
		this.SetAdHeight();
	}

	public void OnAdFailed(System.String moduleIdentifier, AdManager.Error errorCode)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((("OnAdFailed: " + errorCode)));
		}
		// A failed ad also refreshes the height, so GameController gets the current dimension even
		// when no ad arrived.
		this.SetAdHeight();
	}

	public void OnPresentAd(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnPresentAd");
		}
	}

	public void OnAdDismissed(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnAdDismissed");
		}
	}

	public void OnLeaveApplication(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnLeaveApplication");
		}
	}

	public void OnRemoveAdButtonPressed(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnRemoveAdButtonPressed");
		}
		// Presses are ignored while panels are fading. Otherwise the button animation starts and
		// the purchase is requested; OnPurchaseFailure stops the animation.
		if (!PanelsController.Instance.IsFading())
		{
			galrerel.AdManager.Instance.StartRemoveAdButtonAnimation("MyAds01");
			galrerel.BillingManager.Instance.RequestPurchase("com.hg.sdl.removeads", "MyBillingModule");
		}
	}

	public void OnInterstitialReceived(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnInterstitialReceived");
		}
	}

	public void OnRewardedInterstitialReceived(System.String moduleIdentifier, System.Int32 reward)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnRewardedInterstitialReceived");
		}
		// The announced reward is kept in the property, but the finished callback grants the
		// reward passed to it instead.
		this.interstitialVideoReward = reward;
	}

	public void OnRewardedInterstitialFinished(System.String moduleIdentifier, System.Int32 reward)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnRewardedInterstitialFinished");
		}
		// Coins are granted and saved at once, so the reward is stored right away.
		GameController.Instance.IncrementPlayerCoins(reward);
		GameController.Instance.WriteSaveGame(true);
	}

	public void OnFailedToReceiveInterstitial(System.String moduleIdentifier, InterstitialManager.Error errorCode)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnFailedToReceiveInterstitial");
		}
	}

	public void OnPresentInterstitial(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnPresentInterstitial");
		}
	}

	public void OnInterstitialDismissed(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnInterstitialDismissed");
		}
		GameController.Instance.InterstitialDismissed();
	}

	public void OnCurrencyUpdate(System.String moduleIdentifier, System.Int32 deltaCoins)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log((((("OnInterstitialDismissed - " + moduleIdentifier) + " - ") + deltaCoins)));
		}
		// The coin change reported by the currency module is applied and saved immediately.
		GameController.Instance.IncrementPlayerCoins(deltaCoins);
		GameController.Instance.WriteSaveGame(true);
	}

	public void OnOfferwallClosed(System.String moduleIdentifier)
	{
		if ((this.debug))
		{
			UnityEngine.Debug.Log("OnOfferwallClosed");
		}
	}

	private System.Collections.Generic.Dictionary<System.String, galrerel.BillingManager.PurchaseItem> iapItems;

	private System.Collections.Generic.List<System.String> iapList;

	/// <summary>
	/// Only OnRewardedInterstitialReceived sets this value.
	/// </summary>
	public System.Int32 interstitialVideoReward
	{
		get;
		private set;
	}

	/// <summary>
	/// When true, every callback writes its details to the Unity log.
	/// </summary>
	private System.Boolean debug = false;

	private System.Boolean adsInitialized = false;
}
