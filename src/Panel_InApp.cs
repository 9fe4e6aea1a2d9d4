/*
 * Runs the in-app shop panel. On open it takes down the game panels that fit the loaded scene,
 * gives each product row a price label, and records that row's spinner under its product id. On
 * close it restores the HUD and panels for the scene and game state. Buy clicks are routed by the
 * clicked object's name: to the currency offers, to a transaction restore, or to a purchase
 * request whose spinner shows until RemoveSpinner hides it. The spinners map and inAppFailed are
 * rebuilt in SDLPanel_OnOpen, so Button_SelectItem depends on an earlier open.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;
using miberen;

public class Panel_InApp : Panel 
{
	/// <summary>
	/// Object name that sends Button_SelectItem to the virtual-currency offers rather than a
	/// purchase; SDLPanel_OnOpen adds it as a row even when the store does not list it.
	/// </summary>
	private const string freeCoins = "freecoins";
	/// <summary>
	/// Object name that sends Button_SelectItem to a transaction restore request.
	/// </summary>
	private const string restoreTransaction = "restoretransaction";

	private Transform ButtonBack;
	
	/// <summary>
	/// Maps each full product id to its row's spinner object; refilled on every open, and
	/// Button_SelectItem indexes it by the clicked name, so that name must have been registered
	/// here.
	/// </summary>
	public Dictionary<string, GameObject> spinners = new Dictionary<string, GameObject>();
	
	private PluginManager pluginManager;
	/// <summary>
	/// True when the store returned no products at the last open; purchases are then refused with a
	/// notification.
	/// </summary>
	private bool inAppFailed = false;
	
	/// <summary>
	/// Set by OpenWithRemoveAds so the remove-ads purchase is requested once the opening transition
	/// finishes.
	/// </summary>
	private bool DoRemoveAds = false;
	[SerializeField] private GameObject removeAds;
	
	private UIGrid grid;
	private UICenterOnChild uic;
	/// <summary>
	/// Grid children in display order; index i sits in column i % 3 and row i / 3 for the gamepad
	/// helpers.
	/// </summary>
	private BetterList<Transform> itemList;

	private void Awake()
	{
		// The same lazy lookup repeats in SDLPanel_OnOpen and GetInappFailed, so the manager is
		// fetched by whichever runs first.
		if(pluginManager == null)
		{
			pluginManager = GameController.Instance.PluginManager;
		}
	}
	
	protected override void SDLPanel_OnClose()
	{
		Panel_MenuHUD menuHUD = PanelsController.Instance.MenuHUD;
		menuHUD.SwitchCoinLabel();
		
		// SDLPanel_OnOpen closed the revive panel while a game was started; it is reopened here
		// unless a game-over or score panel is showing.
		if(GameController.Instance.sceneLoaded == GameController.Scenes.Game
		   && PanelsController.Instance.GameOver.gameObject.activeInHierarchy == false
		   && PanelsController.Instance.LevelScore.gameObject.activeInHierarchy == false
		   && PanelsController.Instance.Score.gameObject.activeInHierarchy == false
		   && GameController.Instance.GetGameStarted()
		   )
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive);
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.Game
		        && PanelsController.Instance.LevelScore.gameObject.activeInHierarchy == true)
		{
			PanelsController.Instance.LevelScore.gameObject.transform.FindChild("Counter_Time").gameObject.SetActive(true);
		}
		
		// SDLPanel_OnOpen deactivated the HUD during a started game, and this brings it back.
		if(GameController.Instance.sceneLoaded == GameController.Scenes.Game
		   && PanelsController.Instance.MainMenu.gameObject.activeInHierarchy == true
		   && GameController.Instance.GetGameStarted()
		   )
		{
			PanelsController.Instance.HudPanel.Activate();
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.Game
		   && !GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.OpenPanel(menuHUD, false);
		}
		
		if(GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
		{
			menuHUD.SetMenuHud(true, Language.Get(WorldMapController.Instance.GetTourTitel()), true, false, true, false, false, false, false);
			
			if(GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
			{
				// Releases the world map input that SDLPanel_OnOpen blocked.
				WorldMapController.Instance.blockInput = false;
			}
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.Game && !GameController.Instance.GetGameStarted())	//Main Screen
		{
			// Main screen: undoes the MainMenu.Hide done on open.
			PanelsController.Instance.MainMenu.UnHide();
			menuHUD.SetMenuHud(true, string.Empty, true, false, false, false, false, false, true);
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
		{
			menuHUD.SetMenuHud(true, string.Empty, false, false, false, false, false, false, false);
			
			PanelsController.Instance.MiniGameUI.RefreshHUDButton(true);
			if(MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver)
			{
				PanelsController.Instance.GamepadController.activeElement = null;
			}
			// Resumes the mini game that SDLPanel_OnOpen paused; the info is shown again only if
			// the run has not started yet.
			MiniGameController.Instance.ContinueGame();
			PanelsController.Instance.MiniGameUI.SetCoinCounter(true);
			if(!MiniGameController.Instance.GetGameStarted())
			{
				PanelsController.Instance.MiniGameUI.ShowInfo();
			}
		}
	}
	
	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("INAPP_SHOP");
		
		if(PanelsController.Instance.Offers != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy )
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.Offers);
		}
		
		// The spinner map is rebuilt below for this open; Dictionary.Add throws on a repeated key,
		// so the entries from the last open must go first.
		spinners.Clear();
		
		if(GameController.Instance.sceneLoaded == GameController.Scenes.Game)
		{
			if(GameController.Instance.GetGameStarted())
			{
				// In a running game the revive panel and HUD come down; SDLPanel_OnClose restores
				// them.
				PanelsController.Instance.ClosePanel(PanelsController.Instance.Revive);
				PanelsController.Instance.HudPanel.Deactivate();
				PanelsController.Instance.MenuHUD.EnableOptionsButton(true);
				PanelsController.Instance.MenuHUD.EnableBackButton(false);
			}
			else
			{
				PanelsController.Instance.MainMenu.Hide();
			}
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
		{
			PanelsController.Instance.MenuHUD.gameObject.SetActive(true);
			PanelsController.Instance.MenuHUD.EnableBackButton(true);
			PanelsController.Instance.MiniGameUI.SetCoinCounter(false);
		}
		else if(GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
		{
			// World map input stays blocked while the shop is open.
			WorldMapController.Instance.blockInput = true;
		}

		if(PanelsController.Instance.HudPanel && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.HudPanel.Deactivate();
		}
		
		if(PanelsController.Instance.VideoAd && PanelsController.Instance.VideoAd.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.VideoAd);
		}
		
		Panel_MenuHUD menuHUD = PanelsController.Instance.MenuHUD;
		menuHUD.SwitchCoinLabel();

		GameController.Instance.SetState(GameController.GameState.Menu);
		
		GameObject restoreobj = this.transform.Find("Content/Scroll View/restoretransaction").gameObject;

		
		transform.FindChild("BG").GetComponent<UISprite>().width = 1490;
		restoreobj.SetActive(false);
		
		if(pluginManager == null)
		{
			pluginManager = GameController.Instance.PluginManager;
		}

		// An empty dictionary means the store returned no products; buy buttons then stay unpriced
		// and purchases are refused. The rows added below go to a copy and leave the store's list
		// as it is.
		Dictionary<string,BillingManager.PurchaseItem> itemList = new Dictionary<string,BillingManager.PurchaseItem>(pluginManager.GetIAPItems());

		inAppFailed = itemList.Count == 0;

		// With no store products, rows are still built from the configured name list with null
		// items, so they show the localized "get it" text instead of a price.
		if(itemList.Count == 0)
		{
			List<string> nameList = pluginManager.GetIAPNameList();
			
			foreach(string iap in nameList)
			{
				if(!itemList.ContainsKey(iap))
				{
					itemList.Add(iap, null);
				}
			}
		}
		
		if(!itemList.ContainsKey(freeCoins))
		{
			itemList.Add(freeCoins, null);
		}
		
		// If ads were already removed, the remove-ads row is hidden.
		if(GameController.Instance.GetSaveDataContainer().playerSaveData.adsAway)
		{
			const string nametofind = "com.hg.sdl.removeads";
			// The row's object name is everything after the last dot; for "a.b.removeads",
			// LastIndexOf gives 3, start 4, and Substring(4, 9) yields "removeads".
			int startindex = nametofind.LastIndexOf('.') + 1;
			string newobjectname = nametofind.Substring(startindex, nametofind.Length - startindex);
			Transform t = transform.Find("Content/Scroll View/"+newobjectname);
			t.gameObject.SetActive(false);
			itemList.Remove(newobjectname);
		}

		foreach( KeyValuePair<string, BillingManager.PurchaseItem> entry in itemList ) 
		{
			// A key without a dot gives LastIndexOf -1 and start 0, so "freecoins" maps to the
			// object "freecoins".
			int startindex = entry.Key.LastIndexOf('.') + 1;
			string newobjectname = entry.Key.Substring(startindex, entry.Key.Length - startindex);

			Transform t = transform.Find("Content/Scroll View/"+newobjectname);
			
			// Ids with no matching row in the scroll view are skipped and get no spinner.
			if(t != null)
			{
				// On the first open, "Buy_BG" is renamed to the full id, which is the name
				// Button_SelectItem reads; on later opens it is found by that id instead.
				Transform button = t.Find("Buy_BG");

				if(button == null)
				{
					button = t.Find(entry.Key);
				}
				else
				{
					button.name = entry.Key;
				}
				
				// Store price when an item exists; a null item or an empty price string falls back
				// to the localized "get it" text.
				string priceString = entry.Value != null ? entry.Value.getItemPrice() : Language.Get("T_INAPP_GETIT");
				
				if(string.IsNullOrEmpty(priceString)) priceString = Language.Get("T_INAPP_GETIT");

				Transform label = button.Find("Label_Price");
				label.GetComponent<UILabel>().text = priceString;
				
				Transform spinner = button.Find("Spinner");
				// Spinners start hidden; Button_SelectItem shows one and RemoveSpinner hides it.
				spinner.gameObject.SetActive(false);

				spinners.Add(entry.Key, spinner.gameObject);
			}
		}
		
		
		if(GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
		{
			// A running mini game is paused here; SDLPanel_OnClose calls ContinueGame.
			if(MiniGameController.Instance.gameState == MiniGameController.GameState.Game)
			{
				MiniGameController.Instance.PauseGame();
			}
			PanelsController.Instance.MiniGameUI.DisableInfo();
			PanelsController.Instance.MiniGameUI.RefreshHUDButton(false);
		}
		
		base.SDLPanel_OnOpen();
	}
	
	protected override void SDLPanel_OnOpened()
	{
		if(DoRemoveAds)
		{
			DoRemoveAds = false;
			RequestRemoveAdsPurchase();
		}
		
		
		
		base.SDLPanel_OnOpened();
	}

	public override void Back ()
	{
		Button_Back();
	}

	/// <summary>
	/// Hides the spinner registered for the id, if there is one; for remove-ads ids it also hides
	/// one stored under the id plus "_2". Unknown ids change nothing.
	/// </summary>
	public void RemoveSpinner(string id)
	{
		GameObject removedObj;

		if( spinners.TryGetValue(id, out removedObj) )
		{
			removedObj.SetActive(false);
		}
		
		if(id.Contains("removeads") && spinners.TryGetValue(id+"_2", out removedObj) && removedObj)
		{
			removedObj.SetActive(false);
		}
	}

	private int iosSort(Transform a, Transform b)
	{
		if(a.name[0] == b.name[0]) return 0;// a == b
		else if(a.name[0] == 'c') return -1;// c before h
		else if(a.name[0] == 'h' && b.name[0] == 'c') return 1;// h after c
		else return -1;
	}
	
	/// <summary>
	/// Links grid children in a three-column layout. Left and right stay within a row, up goes
	/// three back, and down comes from GetIndexOfDown; edge items instead notify this panel. With 8
	/// items, index 4 gets LEFT 3, RIGHT 5, UP 1 and DOWN 7.
	/// </summary>
	private void iosGamepadSetup()
	{
		itemList = grid.GetChildList();
		
		for(int i = 0; i < itemList.size; ++i)
		{
			GPSelectableElement gp = iosGetGP(itemList[i]);
			// Links are reset first so neighbours from an earlier layout do not survive.
			gp.DOWN = gp.UP = gp.LEFT = gp.RIGHT = null;
			
			// Columns
			// left
			if(i%3 != 0)
			{
				gp.LEFT = iosGetGP(itemList[i-1]);
			}
			if(i < itemList.size-1)
			{
				if(i%3 != 2)
				{
					gp.RIGHT = iosGetGP(itemList[i+1]);
				}
			}

			//Rows
			// up
			if(i >= 3)
			{
				gp.UP = iosGetGP(itemList[i-3]);
			}
			// down
			if(GetIndexOfDown(i) > 0)
			{
				gp.DOWN = iosGetGP(itemList[GetIndexOfDown(i)]);
			}


			// LEFT
			if(i%3 == 0)
			{
				gp.NotifyOnGamepadLEFT.Set(this, "SelectBackButton");
			}
			else
			{
				gp.NotifyOnGamepadLEFT.Clear();
			}

			// UP
			if(i < 3)
			{
				gp.NotifyOnGamepadUP.Set(this, "SelectDefaultHUDElement");
			}
			else
			{
				gp.NotifyOnGamepadUP.Set(this, "iosFocusChildUp");
			}

			// DOWN
			if(i >= 6)
			{
				gp.NotifyOnGamepadDOWN.Set(this, "SelectBackButton");
			}
			else
			{
				gp.NotifyOnGamepadDOWN.Set(this, "iosFocusChildDown");
			}
		}
		
		if(InputController.ActiveJoystickID > -1)
		{
			iosFocusChild();
		}

	}
	
	/// <summary>
	/// The gamepad element sits on each row's first child; a null row gives a null link.
	/// </summary>
	private GPSelectableElement iosGetGP(Transform trans)
	{
		if(trans == null)
		{
			return null;
		}
		return trans.GetChild(0).GetComponent<GPSelectableElement>();
	}
	
	/// <summary>
	/// Centres the scroll view on the row below the active element; the centring component is
	/// switched on only for the CenterOn call and is left disabled afterwards.
	/// </summary>
	public void iosFocusChildDown()
	{
		Transform t = PanelsController.Instance.GamepadController.activeElement.transform;
		if(t.parent == null)
		{
			return;
		}
		// The active element is a child of its row, so the row, its parent, is looked up in
		// itemList.
		int index = itemList.IndexOf(t.parent);
		if(GetIndexOfDown(index) > 0)
		{
			uic.enabled = true;
			uic.CenterOn(itemList[GetIndexOfDown(index)]);
			uic.enabled = false;
		}
	}
	
	/// <summary>
	/// Gives the index three ahead, clamped to the last item when the next row is short, and -1
	/// from index 6 on. With 5 items, index 1 gives 4 and index 2 also gives 4.
	/// </summary>
	private int GetIndexOfDown(int index)
	{
		if(index >= 6)
		{
			return -1;
		}
		else if(index+3 < itemList.size)
		{
			return index+3;
		}
		else
		{
			return itemList.size-1;
		}
	}
	
	/// <summary>
	/// Centres on the row above, from the second row on.
	/// </summary>
	public void iosFocusChildUp()
	{
		Transform t = PanelsController.Instance.GamepadController.activeElement.transform;
		if(t.parent == null)
		{
			return;
		}
		int index = itemList.IndexOf(t.parent);
		if(index >= 3)
		{
			uic.enabled = true;
			uic.CenterOn(itemList[index-3]);
			uic.enabled = false;
		}
	}
	
	public void iosFocusChild()
	{
		Transform t = PanelsController.Instance.GamepadController.activeElement.transform;
		if(t.parent == null)
		{
			return;
		}
		int index = itemList.IndexOf(t.parent);
		uic.enabled = true;
		uic.CenterOn(itemList[index]);
		uic.enabled = false;
	}
	
	/// <summary>
	/// Dispatches on the clicked object's name, which SDLPanel_OnOpen set to the full product id;
	/// with no argument it uses the gamepad's active element, but only while the shop is active.
	/// </summary>
	public void Button_SelectItem(Transform go = null)
	{
		if(go == null && PanelsController.Instance.GamepadController.activeElement != null)
		{
			if(PanelsController.Instance.InApp.gameObject.activeInHierarchy)
			{
				go = PanelsController.Instance.GamepadController.activeElement.transform;
			}
		}
		
		if(go.name == freeCoins)
		{
			VirtualCurrencyManager.Instance.RequestOffers("DefaultVirtualCurrency");
		}
		else if(go.name == restoreTransaction)
		{
			BillingManager.Instance.RequestRestoreTransactions("MyBillingModule");
		}
		else
		{
			if(inAppFailed)
			{
				GameNotification.instance.Show(Language.Get("T_IAP_FAILED"));
			}
			else
			{
				// The spinner shows until RemoveSpinner is called with this id.
				spinners[go.name].SetActive(true);
				BillingManager.Instance.RequestPurchase(go.name, "MyBillingModule");
			}
		}
	}
	
	public void SelectBackButton()
	{
		PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MenuHUD.GetBackButton());
	}
	
	public void Button_Back()
	{
		// Pops the view that SDLPanel_OnOpen tracked before the panel closes.
		GameController.Instance.PopTrackedView();
		if(AudioController.Instance) AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(this);
	}
	
	/// <summary>
	/// Clears every panel and resumes play at normal time scale; the HUD is shown unless the level
	/// score panel is up.
	/// </summary>
	public void Button_Play()
	{
		PanelsController.Instance.ClearPanels();
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		GameController.Instance.SetState(GameController.GameState.Game);

		if(!PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.HudPanel.Activate();
		}
		
		Time.timeScale = 1;
		
		Disable();
	}
	
	public void Button_BuyItem_Cheat_Money()
	{
	}
	
	public void Button_BuyItem_Cheat_ResetScore()
	{
	}

	/// <summary>
	/// SDLPanel_OnOpened reads the flag and requests the remove-ads purchase; passing false only
	/// clears a pending request.
	/// </summary>
	public void OpenWithRemoveAds(bool open)
	{
		DoRemoveAds = open;
		
		
		if(open)
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp);
		}
	}
	
	public void RequestRemoveAdsPurchase()
	{
		BillingManager.Instance.RequestPurchase("com.hg.sdl.removeads", "MyBillingModule");
	}
	
	/// <summary>
	/// Queries the store's current item count on each call, apart from the inAppFailed value taken
	/// at the last open.
	/// </summary>
	public bool GetInappFailed()
	{
		if(pluginManager == null)
		{
			pluginManager = GameController.Instance.PluginManager;
		}

		bool f = pluginManager.GetIAPItems().Count == 0;

		return f;
	}
}
