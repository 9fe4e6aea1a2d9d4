// The scenes and prefabs Unity would load: each builder makes a scene's root objects with the components the
// code finds there (GetComponent, GameObject.Find, inspector fields). Art is left out; Engine.Fill gives every
// still-empty engine or UI field a blank child, so only the references between the game's own scripts are wired here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;

public static class Scenes
{
	// Build order = GameController.Scenes.
	public static void RegisterAll()
	{
		Scene("ExpansionLoader", () => new GameObject("ExpansionLoader", typeof(ExpansionLoader)));
		Scene("MoreGames", () => { Common(); Ui(); });
		Scene("Loading", Loading);
		Scene("Menu", () => { Common(); Ui(); });
		Scene("WorldMap", WorldMap);
		Scene("Game", Game);
		Scene("MiniGame", MiniGame);
		Prefabs.RegisterAll();
	}

	// A scene, the inspector references of its objects to engine and UI parts filled in (not those of the survivors).
	static void Scene(string name, Action build)
	{
		Engine.RegisterScene(name, () =>
		{
			HashSet<GameObject> survivors = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>());
			build();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (go.transform.parent == null && !survivors.Contains(go))
				{
					// A gamepad element without a highlight target of its own frames itself (not a blank one filled in).
					foreach (GPSelectableElement element in go.GetComponentsInChildren<GPSelectableElement>(true))
						if (element.GetHighlightTarget() == element.transform) element.SetField("highlightTarget", element.transform);
					Engine.Fill(go);
				}
		});
	}

	// Finds or makes the object at path below parent (a new root when parent is null) and adds the missing components.
	public static GameObject At(this GameObject parent, string path, params Type[] components)
	{
		GameObject go = parent;
		foreach (string part in path.Length > 0 ? path.Split('/') : new string[0])
		{
			Transform found = go != null ? go.transform.Find(part) : null;
			GameObject child = found != null ? found.gameObject : new GameObject(part);
			if (found == null && go != null) child.transform.SetParent(go.transform, false);
			go = child;
		}
		foreach (Type type in components)
			if (go.GetComponent(type) == null) go.AddComponent(type);
		return go;
	}

	public static T Get<T>(this GameObject parent, string path) where T : Component { return parent.At(path, typeof(T)).GetComponent<T>(); }

	static GameObject MainCamera(string name, params Type[] components)
	{
		GameObject go = ((GameObject)null).At(name, components.Prepend(typeof(Camera)).ToArray());
		go.tag = "MainCamera";
		return go;
	}

	// What scenes 1, 3, 4, 5 and 6 share: the GameController root with its companions, the audio and the
	// survivors of the first scene (each later copy destroys itself).
	static void Common()
	{
		new GameObject("GameController", typeof(GameController), typeof(MissionController), typeof(HOFController), typeof(AchievementController),
			typeof(LoadFromWebController), typeof(RateMeFBController), typeof(RemoveAdsPopupController), typeof(ScreenInfo));
		GameObject audio = new GameObject("AudioController", typeof(AudioController));
		audio.At("MasterAudio", typeof(MasterAudio));
		audio.At("PlaylistController", typeof(PlaylistController));
		new GameObject("InputController", typeof(InputController), typeof(CheatController));   // the cheats act in debug builds only
		GameObject note = new GameObject("GameNotification", typeof(TweenPosition), typeof(GameNotification));
		note.GetComponent<TweenPosition>().enabled = false;
		note.At("Label", typeof(UILabel));
	}

	// The UI root: PanelsController with every panel it names (closed), the fade and the gamepad highlight.
	static PanelsController Ui()
	{
		GameObject ui = new GameObject("UI Root");
		GameObject fade = ui.At("Fade", typeof(UIPanel), typeof(UI2DSprite));   // its sprite is the overlay the fades colour
		fade.GetComponent<UIPanel>().alpha = 0f;
		TweenAlpha fadeIn = Tween<TweenAlpha>(fade, 0.3f), fadeOut = Tween<TweenAlpha>(fade, 0.3f);
		fadeIn.from = 0f; fadeIn.to = 1f;
		fadeOut.from = 1f; fadeOut.to = 0f;
		PanelsController panels = ui.AddComponent<PanelsController>();
		panels.SetField("Fade", fadeIn).SetField("Unfade", fadeOut).SetField("Logo", fade.At("Logo"));
		fadeIn.onFinished.Add(new EventDelegate(panels, "FullyFaded"));
		panels.GamepadController = ui.Get<GamePadMenuController>("GamepadController");
		panels.GamepadController.SetField("ControllerHighlight", Tween<TweenAlpha>(ui.At("GamepadController/Highlight", typeof(UISprite)), 0.5f).gameObject);
		panels.debugWindow = ui.Get<DebugWindow>("DebugWindow");
		foreach (FieldInfo f in typeof(PanelsController).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			Type type = f.FieldType == typeof(Panel) ? PanelType(f.Name) : f.FieldType;
			if (type == null || !(typeof(Panel).IsAssignableFrom(type) || type == typeof(CountdownEffect))) continue;
			GameObject go = ui.At(f.Name, typeof(UIPanel), type);
			go.SetActive(false);
			f.SetValue(panels, go.GetComponent(type));
		}
		MenuHud(panels.MenuHUD);
		Customization(panels.Customization.gameObject, "Content/Categories");
		Customization(panels.CharacterCustomization.gameObject, null);
		Backstage(panels.Backstage);
		Shops(panels);
		foreach (string column in new[] { "Text", "Numbers" }) panels.HallOfFame.gameObject.At("Content/Scroll View", typeof(UIScrollView)).At(column, typeof(UILabel));
		Tutorial(panels.Tutorial);
		Popups(panels);
		panels.IntroductionPanel.DefaultSelectedButton = Click(panels.IntroductionPanel, "Button_Okay");
		Button(panels.MainMenu, "playButton", "Button_Play");
		Button(panels.MainMenu, "miniGameButton", "Button_MiniGame");
		panels.MainMenu.SetField("backstageCounter", Counter(panels.MainMenu.gameObject.At("Button_Backstage"), "All"));
		GameObject effects = ui.At("UIEffects", typeof(UIEffectsController));
		Tween<TweenScale>(effects.At("Label", typeof(UILabel)), 0.5f);
		return panels;
	}

	// The panels whose field is typed Panel: the class of each.
	static Type PanelType(string field)
	{
		switch (field)
		{
			case "MoreGames": return typeof(Panel_MoreGames);
			case "Intro": return typeof(Panel_Intro);
			case "HallOfFame": return typeof(Panel_HallOfFame);
			case "OptionsInMenu": return typeof(Panel_Options);
			case "InfoPanel": return typeof(Panel_InfoPopup);
			case "InfoMenu": return typeof(Panel_InfoMenu);
			case "QuitPanel": return typeof(Panel_QuitPopup);
			case "Consumables": return typeof(Panel_Consumables);
			case "PopUp": return typeof(Panel_Popup);
			case "Sale": return typeof(Panel_Sale);
			default: return null;
		}
	}

	static T Tween<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}

	static void MenuHud(Panel_MenuHUD hud)
	{
		GameObject counter = hud.gameObject.At("HUD_Coin Counter", typeof(UIButton));
		hud.coinCounterLabel = counter.Get<UILabel>("Label_Coin");
		counter.At("Label_Heart", typeof(UILabel));
		hud.SetField("coinCounter", counter.GetComponent<UIButton>());
		counter.GetComponent<UIButton>().onClick.Add(new EventDelegate(hud, "Button_InApp"));
		hud.SetField("backButton", Click(hud, "Button_Back").gameObject);
	}

	// The shop and the character creation: item grids (the shop's per category, below categories), the shop player
	// and the buttons the panels look up.
	static void Customization(GameObject panel, string categories)
	{
		panel.At("Content", typeof(UISprite));
		if (categories == null) panel.At("Content/Item Scroll View", typeof(UIGrid)).GetComponent<UIGrid>().maxPerLine = 4;
		else
		{
			GameObject view = panel.At(categories, typeof(UICenterOnChild), typeof(SwipeDetect));
			panel.GetComponent<Panel_Customization>().SetField("swipeDetector", view.GetComponent<SwipeDetect>());
			List<ShowBuyableCount> counters = new List<ShowBuyableCount>();
			panel.GetComponent<Panel_Customization>().SetField("ItemScrollview", view.transform);
			foreach (string category in new[] { "Hats", "Hair", "Faces", "Cloths", "Pants" })
			{
				GameObject page = view.At(category, typeof(UIWidget), typeof(UIScrollView), typeof(UIDragScrollView));
				page.GetComponent<UIDragScrollView>().scrollView = page.GetComponent<UIScrollView>();
				page.At("Item Scroll View", typeof(UIGrid));
				panel.GetComponent<Panel_Customization>().SetField("Category" + category, page.transform);
				counters.Add(Counter(Click(panel.GetComponent<Panel>(), "Button_" + category).gameObject, category));
			}
			panel.GetComponent<Panel_Customization>().SetField("counters", counters.ToArray());
		}
		Panel owner = panel.GetComponent<Panel>();
		Click(owner, "Button_Random", "Button_Randomize");
		Click(owner, "Button_ChangeGenderName", "Button_Gender");
		Click(owner, "Button_Color");
		if (categories == null) Click(owner, "Button_Play");   // the character creation's confirm
		foreach (string button in new[] { "Button_Play", "HUD_Title" })
			panel.At(button, typeof(UISprite), typeof(UIButton), typeof(GPSelectableElement));
		PlayerCustomization player = Player(panel.At("Background/ShopPlayer/ShopPlayer"), "Player_Rig", true);
		panel.GetComponent<Panel_CustomizationBase>().shopPlayer = player;
	}

	// A character: the rig (at rigPath) with one part per body slot, and PlayerCustomization on the object.
	public static PlayerCustomization Player(GameObject go, string rigPath, bool shop)
	{
		GameObject rig = go.At(rigPath, typeof(Animator));
		foreach (Customizable slot in Enum.GetValues(typeof(Customizable)))
			rig.At(slot.ToString(), typeof(SpriteRenderer), typeof(CustomizablePart)).GetComponent<CustomizablePart>().type = slot;
		PlayerCustomization player = go.At("", typeof(PlayerCustomization)).GetComponent<PlayerCustomization>();
		player.SetField("isShopPlayer", shop).SetField("rig", rig.transform).SetField("onclickTween", Tween<TweenScale>(rig, 0.2f));
		return player;
	}

	// A gamepad-selectable button calling the panel's method named as it, set in its field.
	static void Button(Panel panel, string field, string name)
	{
		panel.SetField(field, Click(panel, name));
	}

	// A button calling the panel's method (by default the one named as the button).
	static GPSelectableElement Click(Panel panel, string path, string method = null)
	{
		GameObject go = panel.gameObject.At(path, typeof(UISprite), typeof(UIButton), typeof(GPSelectableElement));
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(panel, method ?? go.name));
		return go.GetComponent<GPSelectableElement>();
	}

	// A panel's nav bar: a button per NavButtons.ButtonType (the bar shows those the panel names), each calling the bar
	// and set in the panel's navButtons at its type's index.
	static void NavBar(Panel panel)
	{
		NavButtons bar = panel.gameObject.Get<NavButtons>("NavButtons");
		Tween<TweenScale>(bar.gameObject, 0.2f);
		GameObject buttons = bar.gameObject.At("NavButtons_BG/Buttons", typeof(UIWidget), typeof(UIGrid));
		foreach (NavButtons.ButtonType type in Enum.GetValues(typeof(NavButtons.ButtonType)))
			if (type != NavButtons.ButtonType.Null)
			{
				GameObject button = buttons.At("Button_" + type, typeof(UISprite), typeof(UIButton), typeof(GPSelectableElement));
				button.GetComponent<UIButton>().onClick.Add(new EventDelegate(bar, type.ToString()));
				panel.navButtons[(int)type] = button.GetComponent<GPSelectableElement>();
			}
	}

	// The options popup (sliders calling it, each with its background element; side bars; nav bar), the info popup's
	// scrolling text, the quit popup's buttons, the Facebook window, the level picker's labels and the video-ad prompt.
	static void Popups(PanelsController panels)
	{
		Panel options = panels.OptionsInMenu;
		foreach (string slider in new[] { "Sound", "Music", "Haptics" })
		{
			GameObject go = options.gameObject.At("Background/Content Widget/Slider_" + slider, typeof(UISprite), typeof(UISlider), typeof(GPSelectableElement));
			go.At("Slider_BG", typeof(UISprite), typeof(UIAnchor), typeof(GPSelectableElement));
			go.GetComponent<UISlider>().onChange.Add(new EventDelegate(options, "Slider_" + slider));
		}
		foreach (string bar in new[] { "LeftBar", "RightBar" }) Tween<TweenScale>(options.gameObject.At(bar, typeof(SideBar)), 0.2f);
		NavBar(options);
		GameObject view = panels.InfoPanel.gameObject.At("Scroll View", typeof(UIScrollView));
		panels.InfoPanel.SetField("scrollView", view.GetComponent<UIScrollView>()).SetField("text", view.Get<UILabel>("Text"));
		Click(panels.InfoPanel, "Button_PrivacyPolicy");
		GPSelectableElement quit = Click(panels.QuitPanel, "Button_Quit"), abort = Click(panels.QuitPanel, "Button_AbortQuit");
		abort.RIGHT = quit;
		quit.LEFT = abort;
		panels.QuitPanel.DefaultSelectedButton = abort;
		GameObject facebook = panels.Facebook.gameObject.At("Panel_FacebookWindow");
		Click(panels.Facebook, "Panel_FacebookWindow/Button_Facebook", "Button_Like");
		for (int i = 1; i <= 3; i++) facebook.At("Button_Thanks/Hearts/Heart" + i, typeof(UISprite));
		panels.Facebook.DefaultSelectedButton = Click(panels.Facebook, "Panel_FacebookWindow/Button_Close");
		foreach (string label in new[] { "Chapter", "Level" }) panels.LevelSelection.gameObject.At("LevelSelectionWindow/" + label, typeof(UILabel));
		panels.VideoAd.gameObject.At("Request/TimerForeground", typeof(UIProgressBar));
		panels.VideoAd.gameObject.At("Request/Description", typeof(UILabel));
	}

	// The badge of a shop button counting the new items of its kind.
	static ShowBuyableCount Counter(GameObject button, string counted)
	{
		GameObject badge = button.At("ShoppingCounter", typeof(UISprite), typeof(ShowBuyableCount));
		badge.At("Label", typeof(UILabel));
		Tween<TweenScale>(badge, 0.5f).style = UITweener.Style.PingPong;
		ShowBuyableCount counter = badge.GetComponent<ShowBuyableCount>();
		counter.counted = (ShowBuyableCount.Counted)Enum.Parse(typeof(ShowBuyableCount.Counted), counted.Replace("Cloths", "Shirts"));
		return counter;
	}

	static void Tutorial(Panel_Tutorial tutorial)
	{
		GameObject description = tutorial.gameObject.At("Description", typeof(UILabel));
		for (int i = 1; i <= 3; i++) description.At("Check" + i, typeof(UISprite));
		tutorial.SetField("newContent", Tween<TweenScale>(description, 0.3f));
		GameObject pad = tutorial.gameObject.At("GPDescription");
		foreach (string part in new[] { "LabelLeft", "LabelRight" }) pad.At(part, typeof(UILabel));
		pad.At("GPIcon/Label", typeof(UILabel));   // the remote's "OK" in place of the button sprite
		pad.At("GPIcon", typeof(UISprite));
		tutorial.SetField("gpDescription", pad);
	}

	static void Backstage(Panel_Backstage backstage)
	{
		GameObject room = backstage.gameObject.At("Panel_Room");
		GameObject player = room.At("Room/BackstagePlayer", typeof(UIAnchor), typeof(BackstagePlayer));
		player.At("Player_Rig", typeof(Animator));
		backstage.bstagePlayer = player.GetComponent<BackstagePlayer>();
		foreach (string part in new[] { "Button_LevelSelection", "Button_Customization/Customization", "Button_HallOfFame/HallOfFame", "Button_Upgrade/Upgrade", "Bar" })
			room.At(part, typeof(UISprite));
		// Each way out of the room has its tween, which reports its end with its target (an event parameter in the scene).
		foreach (Panel_Backstage.TransitionTarget target in Enum.GetValues(typeof(Panel_Backstage.TransitionTarget)))
		{
			UITweener tween = Tween<TweenPosition>(room.At("Transition_" + target), 0.3f);
			tween.onFinished.Add(new EventDelegate(() => backstage.TransitionFinished(target)));
			backstage.SetField("Transition_" + target, new List<UITweener> { tween });
		}
	}

	// The shops and their popups: the rows, frames and buttons the panels find by name.
	static void Shops(PanelsController panels)
	{
		// The yes/no popup's window scales in; the answer is asked for as it opens.
		panels.PopUp.SetField("PanelOpeningTweens", new List<UITweener> { Tween<TweenScale>(panels.PopUp.gameObject.At("Panel_PopupWindow"), 0.2f) });
		// Colours: a row per part with the colour and its two neighbours.
		foreach (string row in new[] { "Hair", "Beard", "Skin" })
		{
			foreach (string frame in new[] { "SmallFrameBorderLeft", "SmallFrameBorderRight", "BigFrame" })
				panels.Colorization.gameObject.At("Panel_ColorizationWindow/" + row + "/" + frame + "/Color", typeof(UISprite));
			foreach (string button in new[] { "Button_Left", "Button_Right" })
				panels.Colorization.gameObject.At("Panel_ColorizationWindow/" + row + "/" + button, typeof(UISprite), typeof(UIButton));
		}
		// Upgrades: a row per upgradeable with its level bar, price button (coin, check mark) and fold-out text.
		GameObject table = panels.Upgrade.gameObject.At("Background/BG/Scroll View", typeof(UIScrollView)).At("Table", typeof(HG_UITable_SortY));
		List<UpgradeableItem> upgrades = new List<UpgradeableItem>();
		for (GameController.Upgradeable u = GameController.Upgradeable.Surf; u < GameController.Upgradeable.NULL; u++)
		{
			GameObject row = table.At(u.ToString(), typeof(UIWidget), typeof(GPSelectableElement), typeof(UpgradeableItem));
			GameObject buy = row.At("BG/Button_Buy", typeof(UISprite), typeof(BoxCollider));
			buy.At("CoinIcon", typeof(UISprite));
			Tween<TweenScale>(buy.At("Checkmark", typeof(UISprite)), 0.3f).gameObject.SetActive(false);
			row.At("BG/InfoText/HiddenText", typeof(UILabel));
			row.At("BG/NewUnlocked", typeof(UISprite), typeof(NewUnlockedIndicator));
			upgrades.Add(row.GetComponent<UpgradeableItem>().SetField("MyUpgradeable", u).SetField("upgradeBar", row.Get<UpgradeBar>("BG/Bar"))
				.SetField("priceLabel", buy.Get<UILabel>("Label_Price")).SetField("Icon", row.Get<UISprite>("BG/Icon")).SetField("InfoTextToggle", row.Get<UIPlayTween>("BG/Arrow")));
		}
		panels.Upgrade.SetField("Upgrades", upgrades.ToArray()).SetField("table", table.GetComponent<HG_UITable_SortY>());
		// Consumables: rows 230 apart, each sliding down when one above unfolds its hidden text.
		GameObject list = panels.Consumables.gameObject.At("Scroll View", typeof(SpringPanel));
		list.GetComponent<SpringPanel>().enabled = false;
		for (int i = 0; i < 3; i++)
		{
			GameObject row = list.At("Item" + i);
			row.transform.localPosition = new Vector3(0f, -230f * i, 0f);
			Tween<TweenPosition>(row, 0.2f);
			Tween<TweenPosition>(row.At("InfoText/HiddenText"), 0.2f).to = new Vector3(0f, -150f, 0f);
			row.At("InfoText/HiddenText/Sprite/Infotext", typeof(UILabel));
		}
		// The in-app shop, the offers and the remove-ads popup: a buy button per store row.
		foreach (string row in new[] { "hearts1", "hearts2", "hearts3", "coins1", "coins2", "coins3", "removeads", "freecoins", "restoretransaction" })
			BuyRow(panels.InApp.gameObject.At("Content/Scroll View"), row);
		panels.InApp.gameObject.At("BG", typeof(UISprite));
		GameObject offers = panels.Offers.gameObject.At("Background");
		offers.At("Titel", typeof(UILabel));
		offers.At("Button_Offers/Label", typeof(UILabel));
		foreach (string row in new[] { "hearts1", "hearts2", "hearts3" }) BuyRow(offers.At("Hearts"), row);
		foreach (string row in new[] { "freecoins", "coins2", "coins3", "coins1" }) BuyRow(offers.At("Coins"), row);
		offers.Get<GPSelectableElement>("Coins/freecoins/Buy_BG").RIGHT = offers.Get<GPSelectableElement>("Coins/coins2/Buy_BG");
		panels.Offers.SetField("coins", offers.At("Coins")).SetField("hearts", offers.At("Hearts"));
		BuyRow(panels.RemoveAdsPopups.gameObject.At("Panel_RemoveAdsWindow"), "removeads");
		// The daily calendar: seven day tiles, each with its collect animation and up to three rewards.
		for (int day = 1; day <= 7; day++)
		{
			GameObject tile = panels.Daily.gameObject.At("Background/Day " + day, typeof(Animator));
			foreach (string part in new[] { "Background", "QuestionMark", "Sphere", "Rewards/Check" }) tile.At(part, typeof(UISprite));
			for (int i = 1; i <= 3; i++)
			{
				foreach (string kind in new[] { "Coins", "Hearts", "MiniGame" }) tile.At("Rewards/Reward" + i + "/" + kind, typeof(UISprite));
				tile.At("Rewards/Reward" + i + "/Amount", typeof(UILabel));
			}
		}
	}

	// A store row: its buy button with the price and the spinner shown while a purchase runs.
	static void BuyRow(GameObject parent, string row)
	{
		GameObject buy = parent.At(row + "/Buy_BG", typeof(UISprite), typeof(UIButton), typeof(GPSelectableElement));
		buy.At("Label_Price", typeof(UILabel));
		buy.At("Spinner", typeof(UISprite));
	}

	// Scene 2: the loading screen with its spinning coin and logos, and no GameController.
	static void Loading()
	{
		MainCamera("Main Camera");
		GameObject loading = new GameObject("Loading", typeof(LoadingScreen), typeof(LoadingLogo));
		loading.GetComponent<LoadingScreen>().SetField("coin", loading.At("Coin").transform);
		loading.At("Logo", typeof(UISprite));
		loading.At("WP8Logo", typeof(UISprite));
	}

	// Scene 4: the map camera with WorldMapController, the map with a continent per database sub-category and a marker
	// per level named as the database names it (airports as WorldMapAirport), the tour bus and the drag collider.
	static void WorldMap()
	{
		GameObject camera = MainCamera("Map Camera", typeof(WorldMapController));
		camera.transform.position = new Vector3(0f, 0f, -100f);
		new GameObject("Van");
		new GameObject("DragCollider", typeof(CircleCollider2D), typeof(DragCollider));
		GameObject map = new GameObject("Map");
		GameObject levels = map.At("Levels");
		levels.At("TourBus", typeof(TourBus)).GetComponent<TourBus>().SetField("speed", 100f);
		for (int i = 1; i <= 3; i++) levels.At("MapLevelParticles_" + i, typeof(ParticleSystem), typeof(Renderer));
		DBCategory category = DB.instance.GetCategory(4);
		for (int c = 1; c < category.subCategory.Count; c++)
		{
			WorldMapContinent continent = map.At("Continent " + category.subCategory[c], typeof(WorldMapContinent)).GetComponent<WorldMapContinent>();
			// The continent's markers stand in a row across the middle of the borders the map holds its camera in.
			Type border = c == 1 ? typeof(WorldMapController.Border_Europe) : typeof(WorldMapController.Border_N_America);
			Func<string, string, float> middle = (min, max) => ((int)Enum.Parse(border, min) + (int)Enum.Parse(border, max)) / 2f;
			List<DBItem> items = category.getItemsFromSubCategory(c);
			for (int i = 0; i < items.Count; i++)
			{
				DBItem item = items[i];
				bool airport = item.name.StartsWith("Airport");
				GameObject level = levels.At(item.name, airport ? typeof(WorldMapAirport) : typeof(WorldMapLevel));
				level.transform.localPosition = new Vector3(middle("MIN_X", "MAX_X") + (i - (items.Count - 1) / 2f) * 25f, middle("MIN_Y", "MAX_Y"), 0f);
				level.At("Content", typeof(SpriteRenderer), typeof(BoxCollider2D));
				foreach (string part in new[] { "Flag", "Star 1", "Star 2", "Star 3" }) level.At("Content/" + part, typeof(SpriteRenderer));
				if (airport) continent.airport = level.GetComponent<WorldMapAirport>();
				// the dotted path the bus drives from the level this one requires first
				int from = items.FindIndex(x => x.code.ToString() == item.GetItemType().levelRequirement.Split(',')[0]);
				if (from >= 0)
					for (int d = 1; d <= 2; d++)
						level.At("Path 1/Dot " + d, typeof(SpriteRenderer)).transform.localPosition = new Vector3((from - i) * 25f * d / 3f, 0f, 0f);
			}
		}
		Common();
		MapPanels(Ui());
	}

	// The map's popups: the mission preview's name, flag and three mission rows; the airport's Fly and Abort.
	static void MapPanels(PanelsController panels)
	{
		GameObject missions = panels.MapMissions.gameObject.At("Widget_LevelMissions");
		missions.At("LevelName", typeof(UILabel));
		missions.At("Sprite_MissionFlag", typeof(UI2DSprite));
		missions.At("Button_UnlockLevel");
		for (int i = 1; i <= 3; i++) MissionRow(missions, i).At("FixedMission/Star", typeof(UISprite));
		panels.Airport.SetField("buttonFly", Click(panels.Airport, "Button_Fly").GetComponent<UIButton>());
		Click(panels.Airport, "Button_Abort", "ButtonClose");
	}

	// Scene 5: the run. The player with its controls and rig, the camera, the effects and colliders the game finds by
	// name, the sprite variations, and the in-game HUD (open at load: its counters are found then).
	static void Game()
	{
		Common();
		// The mission banner (it asks the current level, which this scene sets).
		GameObject mission = new GameObject("MissionNotification", typeof(MissionNotification));
		Tween<TweenOffset>(mission, 0.5f).onFinished.Add(new EventDelegate(mission.GetComponent<MissionNotification>(), "TweenDone"));
		Tween<TweenScale>(mission.At("Completed"), 0.3f);
		mission.At("Description", typeof(UILabel));
		foreach (string part in new[] { "Number", "Progress", "Icon" }) mission.At("IconBG/" + part, part == "Number" ? typeof(UILabel) : typeof(UISprite));
		GameObject camera = MainCamera("Main Camera", typeof(CameraController));
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Tween<TweenPosition>(camera, 1f);
		camera.At("Vignette", typeof(SpriteRenderer), typeof(Vignette));
		GameObject player = new GameObject("Player", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SliderJoint2D), typeof(StateSwitcher),
			typeof(PlayerControl_Default), typeof(PlayerControl_Balloon), typeof(PlayerControl_Boat), typeof(PlayerControl_Boost), typeof(PlayerControl_Surfboard),
			typeof(PlayerControl_SmashGuitar), typeof(PlayerControl_LevelEnd), typeof(PlayerControl_Stone), typeof(PlayerCollisionResponder));
		foreach (PlayerControl control in player.GetComponents<PlayerControl>()) control.enabled = false;   // StateSwitcher switches them on
		Player(player, "Player_Rig_Pivot/Player_Rig", false);
		player.GetComponent<StateSwitcher>().Head = player.At("Player_Rig_Pivot/Player_Rig/Head").transform;
		new GameObject("Player_Pivot");
		new GameObject("Fx_HeadBump_Pivot", typeof(Animator));
		new GameObject("PlayerSpawnPosX").tag = "PlayerSpawnPosX";
		new GameObject("Flash", typeof(SpriteRenderer), typeof(Flash));
		GameObject height = new GameObject("HeightCollider", typeof(HeightColliders));
		height.At("HeightCol/Rigid", typeof(BoxCollider2D));
		height.At("HeightCol/Elastic", typeof(BoxCollider2D));
		new GameObject("StageCollider", typeof(BoxCollider2D));
		new GameObject("HighscoresignSpawner", typeof(HighScoreSignSpawner));
		new GameObject("FPSCounter", typeof(UILabel), typeof(FPSCOUNTER)).tag = "FPSCounter";   // a run's start resets it in debug builds
		SpriteController sprites = new GameObject("SpriteController", typeof(SpriteController)).GetComponent<SpriteController>();
		sprites.SetField("sprites", new[] { "Burger", "Barrel", "Pizza", "Telephonebooth", "Toilet", "Can", "Beermug", "Column", "GuitarNeck", "Baseballbat", "Hockeystick" }
			.Select(name => new Sprite { name = "spr_" + name + "01" }).ToArray());
		PanelsController panels = Ui();
		GameObject hud = panels.HudPanel.gameObject;
		foreach (string counter in new[] { "Counter_Meters/Label_MetersCounter", "Counter_Time/Label_TimeCounter", "Counter_Coins/Label_CoinCounter" })
		{
			hud.At(counter.Split('/')[0], typeof(UIWidget));   // the label's parent rect, hidden for the counter not shown
			hud.At(counter, typeof(UILabel));
		}
		hud.At("Counter_Time/FillBar", typeof(UISprite));
		hud.At("Button_Options", typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(panels.HudPanel, "Button_Options"));
		hud.SetActive(true);
		player.tag = "Player";   // what a coin's trigger checks
		player.GetComponent<PlayerControl_SmashGuitar>().SetField("ExitAnimStateName", "StageExit");
		foreach (PlayerControl_Powerup control in new PlayerControl_Powerup[] { player.GetComponent<PlayerControl_Boat>(), player.GetComponent<PlayerControl_Boost>(), player.GetComponent<PlayerControl_Surfboard>() })
			control.SetField("ExitAnimStateName", control.GetType().Name.Replace("PlayerControl_", "") + "Exit");   // the exit states that end them
		new GameObject("CoinBar", typeof(UISprite), typeof(CoinBar)).At("Lightning", typeof(UISprite));
		panels.CountdownEffect.gameObject.At("Text", typeof(UILabel), typeof(TweenScale), typeof(TweenAlpha));
		panels.CountdownEffect.gameObject.SetActive(true);   // it shows the last ten seconds of a timed level
		Revive(panels.Revive);
		Pause(panels.PausePanel);
		LevelScore(panels.LevelScore);
		Score(panels.Score);
		EndlessScore(panels.EndlessMissionScorePanel);
	}

	// The revive popup: its button pulses; when its scale tween ends the player revives.
	static void Revive(Panel_Revive revive)
	{
		GameObject button = revive.gameObject.At("Popup/Button_Revive", typeof(UISprite), typeof(UIButton), typeof(TweenAlpha));
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(revive, "Button_Revive"));
		Tween<TweenScale>(button, 0.3f).onFinished.Add(new EventDelegate(revive, "Revive"));
		revive.gameObject.At("Popup/Counter_Time/FillBar", typeof(UISprite));
		revive.gameObject.At("Popup/Counter_Time/Progress", typeof(UILabel));
	}

	// A mission row of the pause and endless result panels.
	static GameObject MissionRow(GameObject missions, int i)
	{
		GameObject row = missions.At("SpriteBG_Mission" + i, typeof(UISprite));
		foreach (string part in new[] { "Description", "IconBG/Number" }) row.At(part, typeof(UILabel));
		row.At("IconBG/Icon", typeof(UISprite));
		return row;
	}

	// The pause panel: level name and flag, a row per mission, the nav bar.
	static void Pause(Panel_Pause pause)
	{
		GameObject missions = pause.gameObject.At("Widget_LevelMissions");
		missions.At("LevelName", typeof(UILabel));
		missions.At("Sprite_MissionFlag", typeof(UI2DSprite));
		for (int i = 1; i <= 3; i++)
			foreach (string part in new[] { "FixedMission/FillStar", "FixedMission/Star" }) MissionRow(missions, i).At(part, typeof(UISprite));
		NavBar(pause);
	}

	// The run's coins flying from a result panel's coin widget to the coin counter.
	static void FlyCoins(GameObject coins)
	{
		coins.At("", typeof(TweenScale));
		coins.At("Label", typeof(UILabel));
		coins.At("Icon", typeof(UISprite));
		for (int i = 1; i <= 12; i++) coins.At("FlyCoin" + i, typeof(UISprite), typeof(TweenPosition), typeof(TweenScale));
	}

	// The level result: the text, a star per mission, the coins, the nav bar.
	static void LevelScore(Panel_LevelScore score)
	{
		score.gameObject.At("TextOverlay", typeof(UILabel), typeof(LocalizedLabel));
		for (int i = 1; i <= 3; i++) score.gameObject.At("Widget/UpperPlate/StarSocket " + i, typeof(ScoreScreenStar));
		FlyCoins(score.gameObject.At("Widget/Coins"));
		score.SetField("PanelOpeningTweens", new List<UITweener> { Tween<TweenScale>(score.gameObject.At("Widget"), 0.3f) });
		NavBar(score);
	}

	// The endless result: the meters counting up, the old and new highscore plates (the new one's tween ends the
	// replacing), the coins, the nav bar.
	static void Score(Panel_Score score)
	{
		GameObject background = score.gameObject.At("Background");
		foreach (string label in new[] { "Actual Distance", "PlateOld_Angle/PlateOld/Result_Slot/Label", "PlateNew/Result_Slot/Label", "NewHighScore" })
			background.At(label, typeof(UILabel));
		FlyCoins(background.At("Coins"));
		foreach (string tween in new[] { "CountUpMetersTween", "IdleMeters", "newHighscoreLabelIntro", "newHighscoreLabelIdle", "RestartbuttonTween", "BackstagebuttonTween" })
			score.SetField(tween, Tween<TweenScale>(background.At(tween), 0.3f));
		TweenPosition plate = Tween<TweenPosition>(background.At("PlateNew"), 0.5f);
		plate.onFinished.Add(new EventDelegate(score, "FinishedReplacingHighscoreSign"));
		score.SetField("HighscorePlateNewTweens", new List<UITweener> { plate }).SetField("HighscorePlateOldTweens", new List<UITweener> { Tween<TweenPosition>(background.At("PlateOld_Angle"), 0.5f) });
		score.SetField("curve", new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)));
		NavBar(score);
		GPSelectableElement restart = score.navButtons[(int)NavButtons.ButtonType.Restart];
		restart.LEFT = score.navButtons[(int)NavButtons.ButtonType.Backstage];
		restart.RIGHT = score.navButtons[(int)NavButtons.ButtonType.Map];
		score.SetField("middleButton", restart);
	}

	// The endless missions after the run: a row per mission with its star socket, the nav bar.
	static void EndlessScore(Panel_EndlessMissionScore missions)
	{
		GameObject widget = missions.gameObject.At("Widget_LevelMissions");
		widget.At("LevelName", typeof(UILabel));
		widget.At("Sprite_MissionFlag", typeof(UI2DSprite));
		for (int i = 1; i <= 3; i++) MissionRow(widget, i).At("StarSocket", typeof(ScoreScreenStar));
		missions.SetField("PanelOpeningTweens", new List<UITweener> { Tween<TweenScale>(widget, 0.3f) });
		NavBar(missions);
	}

	// Scene 6: the rhythm mini game, "MiniGame" with its pattern (authored in the scene: a bar of quarter notes), the
	// string the orbs run along, the hand, the gauge and the neon.
	static void MiniGame()
	{
		Common();
		MainCamera("Main Camera").transform.position = new Vector3(0f, 0f, -10f);
		GameObject game = new GameObject("MiniGame", typeof(MiniGameController));
		MiniGamePattern pattern = game.At("Patterns/Pattern 1", typeof(MiniGamePattern)).GetComponent<MiniGamePattern>();
		MiniGamePattern.Note[] notes = new MiniGamePattern.Note[MiniGamePatternManager.patternSize];
		for (int i = 8; i < 40; i += 2) notes[i] = MiniGamePattern.Note.SpawnCoin;
		pattern.SetField("BPM", 120f).SetField("Notes", notes);
		game.At("Patterns", typeof(MiniGamePatternManager)).GetComponent<MiniGamePatternManager>().SetField("usedPatterns", new List<MiniGamePattern> { pattern });
		GameObject guitar = game.At("GuitarString", typeof(MiniGameString));
		for (int i = 0; i < 4; i++) guitar.At("String/Segment " + i, typeof(SpriteRenderer)).transform.localPosition = new Vector3(i * 4f - 6f, 0f, 0f);
		GameObject spawn = guitar.At("OrbSpawn");
		spawn.transform.localPosition = new Vector3(10f, 0f, 0f);
		GameObject orb = Engine.RegisterPrefab("MiniGame/Orb", go =>
		{
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<MiniGameOrb>().SetField("explodedSprites", new[] { new Sprite(), new Sprite() });
			go.At("Glow", typeof(SpriteRenderer));
		});
		game.GetComponent<MiniGameController>().SetField("patternManager", game.GetComponentInChildren<MiniGamePatternManager>()).SetField("orbPrefab", orb).SetField("orbSpawn", spawn.transform)
			.SetField("hand", game.Get<MiniGameHand>("Hand")).SetField("guitarString", guitar.GetComponent<MiniGameString>())
			.SetField("gauge", game.Get<MiniGameGauge>("Gauge")).SetField("neon", game.Get<MiniGameNeon>("Neon"));
		game.At("Gauge/Radial_Renderer", typeof(Renderer));
		game.GetComponentInChildren<MiniGameGauge>().SetField("AlphaAdjustment", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
		game.At("Neon/Glow", typeof(SpriteRenderer));
		new GameObject("Lines", typeof(MiniGameLineSpawner));
		PanelsController panels = Ui();
		// The introduction's Okay goes where its Back goes in this scene.
		panels.IntroductionPanel.DefaultSelectedButton.GetComponent<UIButton>().onClick[0].Set(game.GetComponent<MiniGameController>(), "Button_InfoOK");
		Panel_MiniGameUI ui = panels.MiniGameUI;
		GameObject coins = ui.gameObject.At("Counter_Coins", typeof(UISprite), typeof(UIButton));
		foreach (string label in new[] { "Label", "Label_Heart" }) coins.At(label, typeof(UILabel));
		ui.SetField("coinCounter", coins);
		GameObject collected = ui.gameObject.At("Collected1");
		collected.At("Bubble1/Sprite", typeof(UISprite));
		ui.SetField("collected1", collected).SetField("PowerUp", ui.gameObject.At("PowerUp", typeof(UISprite)));
		foreach (string button in new[] { "btn_Continue", "btn_Pause" })
			ui.SetField(button, Click(ui, button, button.Replace("btn_", "Button_")).gameObject);
	}
}
