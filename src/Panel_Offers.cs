/*
 * A shop offer panel that shows either coin or heart purchase items, chosen by shownItems. On open
 * it builds a map of purchase ids from PluginManager, falling back to the plain name list when no
 * item data exists. It then matches each id to a child by the text after the id's last dot and
 * fills in that child's price and spinner. Spinners are stored by full id so RemoveSpinner and
 * Button_SelectItem can show or hide the one for a purchase in progress. Closing restores the
 * in-game HUD, the Revive panel or the menu HUD, depending on the scene and the run state.
 */
using galrerel;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Offers : Panel
{
	public enum Items
	{
		Hearts,
		Coins
	}

	private const string freeCoins = "freecoins";

	private const string coins1 = "coins1";

	[SerializeField]
	private UILabel titel;

	[SerializeField]
	private GameObject coins;

	[SerializeField]
	private GameObject hearts;

	/// <summary>
	/// Selects which of the two item groups is visible and searched. RefreshItems and
	/// SDLPanel_OnOpen both read it, so it should be set through SetShownItems before opening.
	/// </summary>
	public Panel_Offers.Items shownItems;

	private PluginManager pluginManager;

	public Dictionary<string, GameObject> spinners = new Dictionary<string, GameObject>();

	public void Awake()
	{
		if (this.pluginManager == null)
		{
			this.pluginManager = GameController.Instance.PluginManager;
		}
		this.titel = base.transform.Find("Background/Titel").GetComponent<UILabel>();
		base.transform.Find("Background/Button_Offers/Label").GetComponent<UILabel>().text = Language.Get("T_MORE_OFFERS");
		this.RefreshItems();
	}

	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("INAPP_SHOP_OFFER");
		// Cleared on each open because spinners.Add below throws on a key that is already present.
		this.spinners.Clear();
		// During a running game, the Revive panel and HUD are put away while the shop is open;
		// SDLPanel_OnClose brings them back.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.Revive);
			PanelsController.Instance.HudPanel.Deactivate();
			PanelsController.Instance.MenuHUD.EnableOptionsButton(true);
			PanelsController.Instance.MenuHUD.EnableBackButton(true);
		}
		else if (PanelsController.Instance.HudPanel && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.HudPanel.Deactivate();
		}
		GameController.Instance.SetState(GameController.GameState.Menu);
		this.RefreshItems();
		if (this.pluginManager == null)
		{
			this.pluginManager = GameController.Instance.PluginManager;
		}
		// A copy is made so the fallback and "freecoins" entries added below do not change
		// PluginManager's collection.
		Dictionary<string, BillingManager.PurchaseItem> iAPItems = new Dictionary<string, BillingManager.PurchaseItem>(this.pluginManager.GetIAPItems());
		// When there is no item data, the names alone are added with null values. Those entries
		// later show the "T_INAPP_GETIT" label instead of a price.
		if (iAPItems.Count == 0)
		{
			List<string> iAPNameList = this.pluginManager.GetIAPNameList();
			foreach (string current in iAPNameList)
			{
				if (!iAPItems.ContainsKey(current))
				{
					iAPItems.Add(current, null);
				}
			}
		}
		// The coin view always gets a free coins entry and hides the coins1 item.
		if (this.shownItems == Panel_Offers.Items.Coins)
		{
			if (!iAPItems.ContainsKey("freecoins"))
			{
				iAPItems.Add("freecoins", null);
			}
			this.DisableCoinsOne();
		}
		int num = 1;
		foreach (KeyValuePair<string, BillingManager.PurchaseItem> current2 in iAPItems)
		{
			// The child name is the text after the last dot, so "com.hg.sdl.coins1" gives
			// "coins1". A key with no dot, such as "freecoins", is used whole because LastIndexOf
			// returns -1 and the start becomes 0.
			int num2 = current2.Key.LastIndexOf('.') + 1;
			string text = current2.Key.Substring(num2, current2.Key.Length - num2);
			Transform transform = null;
			if (this.shownItems == Panel_Offers.Items.Coins)
			{
				transform = this.coins.transform.Find(text);
			}
			else if (this.shownItems == Panel_Offers.Items.Hearts)
			{
				transform = this.hearts.transform.Find(text);
			}
			if (transform != null)
			{
				// On the first open, the "Buy_BG" child is renamed to the full key, so later opens
				// find it by that key instead. Button_SelectItem reads this name as the purchase
				// id.
				Transform transform2 = transform.Find("Buy_BG");
				if (transform2 == null)
				{
					transform2 = transform.Find(current2.Key);
				}
				else
				{
					transform2.name = current2.Key;
				}
				transform2.parent.name = text;
				// A null item and an empty price string both fall back to the localized
				// "T_INAPP_GETIT" text.
				string text2 = (current2.Value != null) ? current2.Value.getItemPrice() : Language.Get("T_INAPP_GETIT");
				if (string.IsNullOrEmpty(text2))
				{
					text2 = Language.Get("T_INAPP_GETIT");
				}
				transform2.Find("Label_Price").GetComponent<UILabel>().text = text2;
				Transform transform3 = transform2.Find("Spinner");
				transform3.gameObject.SetActive(false);
				// Each spinner starts hidden and is stored under the full key.
				this.spinners.Add(current2.Key, transform3.gameObject);
				num++;
			}
		}
		this.DefaultSelectedButton = this.GetFirstItem();
		if (this.shownItems == Panel_Offers.Items.Coins)
		{
			// Links the right neighbour back to the first item, so moving left from it returns
			// here.
			this.DefaultSelectedButton.RIGHT.LEFT = this.DefaultSelectedButton;
		}
		base.SDLPanel_OnOpen();
	}

	private void DisableFreeCoins()
	{
		string text = "com.hg.sdl.freecoins";
		int num = text.LastIndexOf('.') + 1;
		text = text.Substring(num, text.Length - num);
		Transform transform = this.coins.transform.Find(text);
		transform.gameObject.SetActive(false);
	}

	private void DisableCoinsOne()
	{
		string text = "com.hg.sdl.coins1";
		int num = text.LastIndexOf('.') + 1;
		text = text.Substring(num, text.Length - num);
		Transform transform = this.coins.transform.Find(text);
		transform.gameObject.SetActive(false);
	}

	protected override void SDLPanel_OnOpened()
	{
		base.SDLPanel_OnOpened();
	}

	/// <summary>
	/// Revive is reopened only in a running game with no game over or score panel showing. The menu
	/// HUD is then configured for either the world map or the pre-start game screen.
	/// </summary>
	protected override void SDLPanel_OnClose()
	{
		Panel_MenuHUD menuHUD = PanelsController.Instance.MenuHUD;
		GameController.Instance.PopTrackedView();
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !PanelsController.Instance.GameOver.gameObject.activeInHierarchy && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy && !PanelsController.Instance.Score.gameObject.activeInHierarchy && GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive, true, 0f);
		}
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && PanelsController.Instance.MainMenu.gameObject.activeInHierarchy && GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.HudPanel.Activate();
		}
		else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.OpenPanel(menuHUD, false, 0f);
		}
		if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
		{
			menuHUD.SetMenuHud(true, Language.Get(WorldMapController.Instance.GetTourTitel()), true, false, true, false, false, false, false);
		}
		else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted())
		{
			menuHUD.SetMenuHud(true, string.Empty, true, false, false, false, false, false, true);
		}
		base.SDLPanel_OnClose();
	}

	public override void SetMenuHud()
	{
		PanelsController.Instance.MenuHUD.SetMenuHud(true, Language.Get("T_INAPP"), true, false, false, true, false, false, false);
	}

	public void SelectFirstItem()
	{
		PanelsController.Instance.GamepadController.SelectElement(this.GetFirstItem());
	}

	/// <summary>
	/// The paths point at a parent named by the short item id and a child named by the full key, as
	/// SDLPanel_OnOpen names them. Any other shownItems value returns null.
	/// </summary>
	public GPSelectableElement GetFirstItem()
	{
		if (this.shownItems == Panel_Offers.Items.Coins)
		{
			return this.coins.transform.FindChild("freecoins/freecoins").GetComponent<GPSelectableElement>();
		}
		if (this.shownItems == Panel_Offers.Items.Hearts)
		{
			return this.hearts.transform.FindChild("hearts1/com.hg.sdl.hearts1").GetComponent<GPSelectableElement>();
		}
		return null;
	}

	public void SetShownItems(Panel_Offers.Items itemsToShow)
	{
		this.shownItems = itemsToShow;
		this.RefreshItems();
	}

	private void RefreshItems()
	{
		this.coins.SetActive(this.shownItems == Panel_Offers.Items.Coins);
		this.hearts.SetActive(this.shownItems == Panel_Offers.Items.Hearts);
		if (this.shownItems == Panel_Offers.Items.Coins)
		{
			this.titel.text = Language.Get("T_NOT_ENOUGH_COINS");
		}
		else if (this.shownItems == Panel_Offers.Items.Hearts)
		{
			this.titel.text = Language.Get("T_NOT_ENOUGH_HEARTS");
		}
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException if id has no spinner from the last open.
	/// </summary>
	public void RemoveSpinner(string id)
	{
		this.spinners[id].SetActive(false);
	}

	public void Button_SelectItem(Transform go)
	{
		// A null go is replaced by the gamepad's active element when the offers panel is showing.
		if (go == null && PanelsController.Instance.GamepadController.activeElement != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
		{
			go = PanelsController.Instance.GamepadController.activeElement.transform;
		}
		// Free coins request offers from VirtualCurrencyManager. Any other name is sent as a
		// purchase id, and its spinner is shown until RemoveSpinner hides it.
		if (go.name == "freecoins")
		{
			VirtualCurrencyManager.Instance.RequestOffers("DefaultVirtualCurrency");
		}
		else
		{
			BillingManager.Instance.RequestPurchase(go.name, "MyBillingModule");
			this.spinners[go.name].SetActive(true);
		}
	}

	public override void Back()
	{
		this.Button_Close();
	}

	public void Button_Close()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		PanelsController.Instance.ClosePanel(this);
	}

	public void Button_MoreOffers()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		// This panel is closed before the InApp shop opens, so the two are not open together.
		PanelsController.Instance.ClosePanel(this);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp, true, 0f);
	}

	public void SelectBackButton()
	{
		PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MenuHUD.GetBackButton());
	}
}
