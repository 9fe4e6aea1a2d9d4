/*
 * Pauses a running level or a menu session and offers resume, give-up, map and backstage choices.
 * On open it freezes time when a run is live, stores the scroll speed in prevScrollSpeed, sets the
 * game state to Pause, and fills in the level name, flag, star style and the three active
 * missions. Choices that need confirmation open the shared Panel_Popup with one of the
 * PopupResult_ handlers as the callback. Choices that leave the level reset Time.timeScale to 1
 * before loading another room. On close it either starts a resume countdown or restores the saved
 * scroll speed, then sets the state back to Game or GameOver.
 */
using galrerel;
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections.Generic;

public class Panel_Pause : Panel
{
	[SerializeField]
	private Transform MissionsButton;

	[SerializeField]
	private Transform OptionsButton;

	[SerializeField]
	private UILabel title;

	private UIButton ctrlsButton;

	private bool hasMissions;

	private bool restarting;

	/// <summary>
	/// True when the stored speed came from the scroll controller's lerp target rather than its
	/// current speed; ContinueScrolling passes it as the second argument of SetScrollSpeed.
	/// </summary>
	private bool lerpPrevScrollspeed;

	/// <summary>
	/// Star background sprites restyled by LoadLevelInfo: mission-done art in endless levels,
	/// star-frame art otherwise.
	/// </summary>
	[SerializeField]
	private UISprite[] starBGs;

	/// <summary>
	/// Scroll speed captured when the panel opens and handed back on resume; GetPrevScrollSpeed may
	/// raise it to 8.
	/// </summary>
	public float prevScrollSpeed { get; private set; }

	/// <summary>
	/// Sets every opening tween to its end state (tweenFactor 1), so the panel appears fully opened
	/// without animating.
	/// </summary>
	public void InstantOpen()
	{
		foreach (UITweener tween in this.PanelOpeningTweens)
		{
			tween.tweenFactor = 1f;
		}
	}

	private void LoadLevelInfo()
	{
		// The item's display name becomes a language key: spaces turn into underscores, the text
		// is upper-cased and prefixed with T_, so "Big Stage" looks up T_BIG_STAGE.
		string levelName = DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode).name;
		levelName = Language.Get("T_" + levelName.Replace(' ', '_').ToUpper());
		base.transform.Find("Widget_LevelMissions/LevelName").GetComponent<UILabel>().text = levelName;
		// The flag sprite name in the Map atlas is built from the level item's country code plus
		// the suffix 01.
		Sprite sprite = SpriteLoader.GetSprite("Map", "spr_Flag_" + CountryCodeConverter.Get(DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode)) + "01", false);
		base.transform.Find("Widget_LevelMissions/Sprite_MissionFlag").transform.GetComponent<UI2DSprite>().nextSprite = sprite;
		// Mission-done art is used only for an endless level in the Game scene; every other case,
		// including an endless level opened from another scene, gets the star-frame art.
		if (GameController.Instance.IsEndlessLevel() && GameController.Instance.sceneLoaded == GameController.Scenes.Game)
		{
			for (int i = 0; i < this.starBGs.Length; i++)
			{
				UISprite starBG = this.starBGs[i];
				starBG.spriteName = "spr_MissonDoneBg01";
				starBG.transform.FindChild("FillStar").GetComponent<UISprite>().spriteName = "spr_MissionDone02";
				starBG.transform.FindChild("Star").GetComponent<UISprite>().spriteName = "spr_MissionDone02";
			}
		}
		else
		{
			for (int j = 0; j < this.starBGs.Length; j++)
			{
				UISprite starBG = this.starBGs[j];
				starBG.spriteName = "spr_StarFrame01";
				starBG.transform.FindChild("FillStar").GetComponent<UISprite>().spriteName = "spr_Star02";
				starBG.transform.FindChild("Star").GetComponent<UISprite>().spriteName = "spr_Star02";
			}
		}
	}

	protected override void SDLPanel_OnOpen()
	{
		// The title stays hidden until SDLPanel_OnOpenAndActive shows it.
		this.title.gameObject.SetActive(false);
		// The remaining-time title appears only during a started, timed, non-tutorial run with no
		// score screen up; in every other case it is blank.
		if (GameController.Instance.GetGameStarted() && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy && !GameController.Instance.IsTutorialRun() && !GameController.Instance.IsEndlessLevel())
		{
			// One second is added before formatting, and TimeSpan.Seconds drops the fraction, so
			// 64.3 s remaining becomes 65.3 s and shows as 01:05.
			float secondsShown = GameController.Instance.GetRemainLevelTime() + 1f;
			TimeSpan timeSpan = TimeSpan.FromSeconds(secondsShown);
			this.title.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			this.title.text = string.Empty;
		}
		// A video ad panel still on screen is closed so it does not stay behind the pause menu.
		if (PanelsController.Instance.VideoAd && PanelsController.Instance.VideoAd.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.VideoAd);
		}
		UIEffectsController.Instance.CancelCountdown();
		GameController.Instance.TrackView("OPTIONS_INGAME_POPUP");
		PanelsController.Instance.HudPanel.Deactivate();
		// While scrolling, the lerp target is preferred; -1 means no lerp is running, so the
		// current speed is stored instead and lerpPrevScrollspeed becomes false. When scrolling
		// has stopped, the level's original speed is stored so that resuming does not restore a
		// speed of zero, and lerpPrevScrollspeed keeps its old value.
		if (GameController.Instance.ScrollController.GetScrollSpeed() != 0f)
		{
			this.prevScrollSpeed = GameController.Instance.ScrollController.lerpScrollSpeed;
			this.lerpPrevScrollspeed = (this.prevScrollSpeed != -1f);
			if (!this.lerpPrevScrollspeed)
			{
				this.prevScrollSpeed = GameController.Instance.ScrollController.GetScrollSpeed();
			}
		}
		else
		{
			this.prevScrollSpeed = GameController.Instance.ScrollController.GetOriginalScrollSpeed();
		}
		// Time is frozen and the scrape loops muted only while a run is live with no score screen
		// up. The obstacle bus is lowered to 0.1 in every case, and it is faded back to 1 on close
		// only when the run resumes.
		if (GameController.Instance.GetGameStarted() && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
		{
			AudioController.Instance.SetSoundClipVolume(SoundClip.GuitarScrape, 0f);
			AudioController.Instance.SetSoundClipVolume(SoundClip.ScaffoldScrape, 0f);
			Time.timeScale = 0f;
		}
		GameController.Instance.SetState(GameController.GameState.Pause);
		AudioController.Instance.SetBusVolume(AudioBus.OBSTACLES, 0.1f);
		this.restarting = false;
		PanelsController.Instance.MenuHUD.Deactivate();
		// Outside a run, the main menu is hidden behind this panel and unhidden again in
		// SDLPanel_OnClose.
		if (!GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.MainMenu.Hide();
		}
		// Mission slots and gamepad links depend on the current level and game state, so they are
		// rebuilt on every open.
		this.LoadLevelInfo();
		this.InitMissions();
		this.RefreshGPNavigation();
	}

	/// <summary>
	/// Opens the shared confirmation popup. Both Yes and No reach PopupResult_GiveUp. In a tutorial
	/// run the prompt asks about skipping the tutorial instead.
	/// </summary>
	public void GiveUp()
	{
		PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp, true, 0f);
		Panel_Popup popup = (Panel_Popup)PanelsController.Instance.PopUp;
		if (GameController.Instance.IsTutorialRun())
		{
			popup.Init(new Panel_Popup.ButtonResult(this.PopupResult_GiveUp), Language.Get("T_SKIP_TUTORIAL"));
		}
		else
		{
			popup.Init(new Panel_Popup.ButtonResult(this.PopupResult_GiveUp), Language.Get("T_GIVE_UP_CONFIRMATION"));
		}
	}

	/// <summary>
	/// In a tutorial the player must first confirm skipping it. Otherwise PopupResult_BS runs at
	/// once, as if Yes had been pressed.
	/// </summary>
	public void GoBackstage()
	{
		if (GameController.Instance.IsTutorialRun())
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp, true, 0f);
			Panel_Popup popup = (Panel_Popup)PanelsController.Instance.PopUp;
			popup.Init(new Panel_Popup.ButtonResult(this.PopupResult_BS), Language.Get("T_SKIP_TUTORIAL"));
		}
		else
		{
			this.PopupResult_BS(true);
		}
	}

	/// <summary>
	/// Works like GoBackstage, but the confirmed action loads the world room through
	/// PopupResult_WM.
	/// </summary>
	public void GoMap()
	{
		if (GameController.Instance.IsTutorialRun())
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp, true, 0f);
			Panel_Popup popup = (Panel_Popup)PanelsController.Instance.PopUp;
			popup.Init(new Panel_Popup.ButtonResult(this.PopupResult_WM), Language.Get("T_SKIP_TUTORIAL"));
		}
		else
		{
			this.PopupResult_WM(true);
		}
	}

	public void PopupResult_GiveUp(bool result)
	{
		// The tracked view is popped for either answer; on No the pause panel simply stays open.
		GameController.Instance.PopTrackedView();
		if (result)
		{
			// In a tutorial, giving up finishes the level instead of crashing. If the run has
			// started outside the stage control, LevelCompleted runs at once; otherwise the menu
			// HUD's Play is triggered and LevelCompleted is invoked by name 1.25 s later. Both
			// paths set gameEnded, which makes SDLPanel_OnClose skip the countdown.
			if (GameController.Instance.IsTutorialRun())
			{
				if (GameController.Instance.GetGameStarted() && !(GameController.Instance.stateSwitcher.GetCurrentControl() is PlayerControl_Stage))
				{
					GameController.Instance.LevelCompleted();
					GameController.Instance.gameEnded = true;
				}
				else
				{
					PanelsController.Instance.MenuHUD.Button_Play(false);
					GameController.Instance.Invoke("LevelCompleted", 1.25f);
					GameController.Instance.gameEnded = true;
				}
			}
			else
			{
				// A normal give-up hides the mini-game button, stops scrolling and makes the
				// player crash and fall.
				if (PanelsController.Instance.MainMenu && PanelsController.Instance.MainMenu.transform.Find("Button_MiniGame"))
				{
					PanelsController.Instance.MainMenu.transform.Find("Button_MiniGame").gameObject.SetActive(false);
				}
				GameController.Instance.ScrollController.SetScrollSpeed(0f, false, false);
				GameController.Instance.Player.GetComponent<PlayerControl_Default>().Crash(string.Empty, null, false, true);
				GameController.Instance.Player.GetComponent<PlayerControl_Default>().FallDown(true);
			}
			// The main menu is closed, taken off the panel stack and disabled before the pause
			// panel itself closes.
			if (PanelsController.Instance.MainMenu)
			{
				PanelsController.Instance.MainMenu.Close();
				PanelsController.Instance.RemoveFromStack(PanelsController.Instance.MainMenu);
				PanelsController.Instance.MainMenu.Disable();
			}
			// Button_Continue closes this panel and may turn the HUD back on, so the HUD is
			// deactivated again right after it.
			this.Button_Continue();
			PanelsController.Instance.HudPanel.Deactivate();
			// A tutorial overlay that is still shown is stopped and closed.
			if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
			{
				TutorialController.Instance.StopTutorial(true);
				PanelsController.Instance.Tutorial.Close();
			}
		}
	}

	public void PopupResult_BS(bool result)
	{
		GameController.Instance.PopTrackedView();
		if (result)
		{
			// SkipTutorial may record the level as completed before leaving. lastScene keeps the
			// current scene for the room that loads next.
			if (GameController.Instance.IsTutorialRun())
			{
				this.SkipTutorial();
			}
			GameController.Instance.lastScene = GameController.Instance.sceneLoaded;
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			// Pausing set timeScale to 0, and Unity's timeScale is global and persists across
			// scene loads, so it is reset before the room loads.
			Time.timeScale = 1f;
			GameController.Instance.LoadMenuRoom(false);
		}
	}

	/// <summary>
	/// Mirrors PopupResult_BS, but loads the world room instead of the menu room.
	/// </summary>
	public void PopupResult_WM(bool result)
	{
		GameController.Instance.PopTrackedView();
		if (result)
		{
			if (GameController.Instance.IsTutorialRun())
			{
				this.SkipTutorial();
			}
			GameController.Instance.lastScene = GameController.Instance.sceneLoaded;
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			Time.timeScale = 1f;
			GameController.Instance.LoadWorldRoom();
		}
	}

	/// <summary>
	/// The sidebars follow the panel's enabled state.
	/// </summary>
	protected override void SDLPanel_OnDisable()
	{
		this.CloseSidebars();
	}

	protected override void SDLPanel_OnEnable()
	{
		this.OpenSideBars();
	}

	protected override void SDLPanel_OnOpenAndActive()
	{
		// The title and sidebars are shown only once the open transition has finished and the
		// panel is active.
		this.title.gameObject.SetActive(true);
		this.OpenSideBars();
	}

	protected override void SDLPanel_OnClose()
	{
		// A live run (started, not ended, player alive, no score screen, not the mini-game)
		// resumes through UIEffectsController.Countdown(3, 0.45f); this branch changes neither
		// Time.timeScale nor the scroll speed here.
		if (GameController.Instance.GetGameStarted() && !GameController.Instance.gameEnded && !GameController.Instance.Player.GetComponent<PlayerControl>().playerDead && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy && GameController.Instance.sceneLoaded != GameController.Scenes.MiniGame)
		{
			UIEffectsController.Instance.Countdown(3, 0.45f);
		}
		else
		{
			// Otherwise, time runs again only after death or the end of the game. The saved scroll
			// speed is restored for a started run unless the stage or level-end control is active.
			if (GameController.Instance.Player.GetComponent<PlayerControl>().playerDead || GameController.Instance.gameEnded)
			{
				Time.timeScale = 1f;
			}
			PlayerControl currentControl = GameController.Instance.stateSwitcher.GetCurrentControl();
			if (GameController.Instance.GetGameStarted() && !(currentControl is PlayerControl_Stage) && !(currentControl is PlayerControl_LevelEnd))
			{
				GameController.Instance.ScrollController.SetScrollSpeed(this.GetPrevScrollSpeed(), false, false);
			}
		}
		GameController.Instance.PopTrackedView();
		this.title.gameObject.SetActive(false);
		// The state returns to Game only when the run continues. With the score screen up it
		// becomes GameOver; otherwise it is left as it is.
		if (!this.restarting && GameController.Instance.GetGameStarted() && !PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
		{
			AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 1f, 0.5f, 0f);
			GameController.Instance.SetState(GameController.GameState.Game);
		}
		else if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
		{
			GameController.Instance.SetState(GameController.GameState.GameOver);
		}
		// A main menu behind this panel is unhidden and its gamepad navigation is rebuilt. Outside
		// a run it is unhidden even when it is not active in the hierarchy.
		if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.MainMenu.UnHide();
			PanelsController.Instance.MainMenu.RefreshGPNavigation();
		}
		if (!GameController.Instance.GetGameStarted())
		{
			PanelsController.Instance.MainMenu.UnHide();
		}
		this.CloseSidebars();
	}

	/// <summary>
	/// Fills up to three mission slots, SpriteBG_Mission1 to SpriteBG_Mission3, from the active
	/// mission list; a null entry leaves its slot untouched.
	/// </summary>
	private void InitMissions()
	{
		List<Mission> activeMissions = MissionController.instance.GetActiveMissions();
		for (int i = 0; i < 3; i++)
		{
			if (activeMissions[i] != null)
			{
				base.transform.Find("Widget_LevelMissions").gameObject.SetActive(true);
				Transform missionSlot = base.transform.Find("Widget_LevelMissions/SpriteBG_Mission" + (i + 1));
				missionSlot.Find("Description").GetComponent<UILabel>().text = activeMissions[i].GetName();
				// Progress is a percentage, so 45 becomes a fill of 0.45.
				missionSlot.Find("FixedMission/FillStar").GetComponent<UISprite>().fillAmount = ((!activeMissions[i].IsComplete()) ? (activeMissions[i].GetProgress() / 100f) : 100f);
				missionSlot.Find("IconBG/Icon").GetComponent<UISprite>().spriteName = activeMissions[i].GetIconName();
				missionSlot.Find("IconBG/Number").GetComponent<UILabel>().text = activeMissions[i].GetIconDescription();
				// The Star marker shows when the level data marks mission i as unavailable, which
				// is the state SkipTutorial sets for every mission.
				if (!GameController.Instance.GetCurrentLevelData().missions[i].priority.availability)
				{
					missionSlot.Find("FixedMission/Star").gameObject.SetActive(true);
				}
				else
				{
					missionSlot.Find("FixedMission/Star").gameObject.SetActive(false);
				}
			}
		}
	}

	public override void Back()
	{
		// Back only resumes once the panel is Opened, so it is ignored while the panel is mid-transition.
		if (base.currentState == States.Opened)
		{
			this.Button_Continue();
		}
	}

	/// <summary>
	/// Closes the pause panel, then chooses what comes back: the in-game HUD during a run or
	/// tutorial with no score screen, the menu HUD when neither a run nor a tutorial is going, and
	/// nothing when a started run's score screen is up.
	/// </summary>
	public void Button_Continue()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.PausePanel);
		if (!PanelsController.Instance.LevelScore.gameObject.activeInHierarchy && (GameController.Instance.IsTutorialRun() || GameController.Instance.GetGameStarted()))
		{
			PanelsController.Instance.HudPanel.Activate();
			PanelsController.Instance.HudPanel.Enable();
		}
		else if (!GameController.Instance.GetGameStarted() && !GameController.Instance.IsTutorialRun())
		{
			PanelsController.Instance.OpenPanel(PanelsController.Instance.MenuHUD, false, 0f);
			PanelsController.Instance.MenuHUD.SetMenuHud(true, string.Empty, true, false, false, false, false, false, true);
		}
		// A tutorial overlay hidden by the pause is shown again.
		if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.Tutorial.UnHide();
		}
		if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.MainMenu.RefreshGPNavigation();
		}
	}

	/// <summary>
	/// Cancels any resume countdown first. In a normal level, the run is stopped in place and the
	/// screen fades to black. In an endless level, time resumes, the state becomes GameOver and the
	/// score panel opens.
	/// </summary>
	public void Button_MainMenu()
	{
		UIEffectsController.Instance.CancelCountdown();
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.PausePanel);
		if (!GameController.Instance.IsEndlessLevel())
		{
			GameController.Instance.ScrollController.SetScrollSpeed(0f, false, true);
			GameController.Instance.stateSwitcher.GetCurrentControl().FreezeVelocity(true, true);
			PanelsController.Instance.MenuHUD.DisableHud();
			PanelsController.Instance.LoadFadeToBlack();
		}
		else
		{
			Time.timeScale = 1f;
			GameController.Instance.SetState(GameController.GameState.GameOver);
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Score, true, 0f);
			GameController.Instance.Player.GetComponent<StateSwitcher>().StopRun();
		}
	}

	public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
	{
		// Play and Confirm resume the game. The other buttons play the click sound here, because
		// Button_Continue plays its own.
		base.OnNavButtonClicked(buttonType);
		switch (buttonType)
		{
		case NavButtons.ButtonType.Options:
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0f);
			break;
		case NavButtons.ButtonType.Map:
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			this.GoMap();
			break;
		case NavButtons.ButtonType.Backstage:
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			this.GoBackstage();
			break;
		case NavButtons.ButtonType.GiveUp:
			GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
			this.GiveUp();
			break;
		case NavButtons.ButtonType.Play:
			this.Button_Continue();
			break;
		case NavButtons.ButtonType.Confirm:
			this.Button_Continue();
			break;
		}
	}

	/// <summary>
	/// Returns one of three layouts: Options and Confirm over a score screen; Options, GiveUp and
	/// Play during a run or after a completed mini-game; and Options, Map, Backstage and Confirm
	/// otherwise. RefreshGPNavigation tests the same conditions in the same order.
	/// </summary>
	public override NavButtons.ButtonType[] GetNavBarButtons()
	{
		if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy || PanelsController.Instance.Score.gameObject.activeInHierarchy)
		{
			return new NavButtons.ButtonType[] { NavButtons.ButtonType.Options, NavButtons.ButtonType.Confirm };
		}
		if (GameController.Instance.miniGameCompleted || GameController.Instance.GetGameStarted())
		{
			return new NavButtons.ButtonType[]
			{
				NavButtons.ButtonType.Options,
				NavButtons.ButtonType.GiveUp,
				NavButtons.ButtonType.Play
			};
		}
		return new NavButtons.ButtonType[]
		{
			NavButtons.ButtonType.Options,
			NavButtons.ButtonType.Map,
			NavButtons.ButtonType.Backstage,
			NavButtons.ButtonType.Confirm
		};
	}

	/// <summary>
	/// Links the visible nav buttons into a left-right chain for gamepad focus, with leftBar[0] at
	/// the left end, rightBar[1] at the right end and the rightmost button selected by default.
	/// During a run the chain is leftBar[0], navButtons[1], [4], [7], rightBar[1], with [7]
	/// selected.
	/// </summary>
	public override void RefreshGPNavigation()
	{
		if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy || PanelsController.Instance.Score.gameObject.activeInHierarchy)
		{
			base.DefaultSelectedButton = this.navButtons[8];
			this.navButtons[8].LEFT = this.navButtons[4];
			this.navButtons[8].RIGHT = this.rightBar[1];
			this.navButtons[4].LEFT = this.leftBar[0];
			this.navButtons[4].RIGHT = this.navButtons[8];
			this.SetGPLeftBar(this.navButtons[4]);
			this.SetGPRightBar(this.navButtons[8]);
		}
		else if (GameController.Instance.miniGameCompleted || GameController.Instance.GetGameStarted())
		{
			base.DefaultSelectedButton = this.navButtons[7];
			this.navButtons[7].LEFT = this.navButtons[4];
			this.navButtons[7].RIGHT = this.rightBar[1];
			this.navButtons[4].LEFT = this.navButtons[1];
			this.navButtons[4].RIGHT = this.navButtons[7];
			this.navButtons[1].LEFT = this.leftBar[0];
			this.navButtons[1].RIGHT = this.navButtons[4];
			this.SetGPLeftBar(this.navButtons[1]);
			this.SetGPRightBar(this.navButtons[7]);
		}
		else
		{
			base.DefaultSelectedButton = this.navButtons[8];
			this.navButtons[8].LEFT = this.navButtons[6];
			this.navButtons[8].RIGHT = this.rightBar[1];
			this.navButtons[6].LEFT = this.navButtons[5];
			this.navButtons[6].RIGHT = this.navButtons[8];
			this.navButtons[5].LEFT = this.navButtons[4];
			this.navButtons[5].RIGHT = this.navButtons[6];
			this.navButtons[4].LEFT = this.leftBar[0];
			this.navButtons[4].RIGHT = this.navButtons[5];
			this.SetGPLeftBar(this.navButtons[4]);
			this.SetGPRightBar(this.navButtons[8]);
		}
		this.GPSelectDefaultElement();
	}

	/// <summary>
	/// Counts the tutorial level as played and completed. It returns at once if the level was
	/// already played, so a second skip changes nothing. Otherwise it completes the level, unlocks
	/// the next one, marks every mission unavailable and passes three true flags to CompleteLevel.
	/// </summary>
	private void SkipTutorial()
	{
		int code = GameController.Instance.CurrentLevel.code;
		LevelSaveData levelData = GameController.Instance.GetLevelData(code);
		if (levelData.levelPlayed)
		{
			return;
		}
		GameController.Instance.LevelCompleted();
		GameController.Instance.DoUnlockNextLevel(code);
		for (int i = 0; i < levelData.missions.Count; i++)
		{
			levelData.missions[i].priority.availability = false;
		}
		levelData.levelPlayed = true;
		GameController.Instance.CompleteLevel(code, new bool[]
		{
			true,
			true,
			true
		}, true);
	}

	/// <summary>
	/// Resumes scrolling at the saved speed, passing lerpPrevScrollspeed as the second argument.
	/// </summary>
	public void ContinueScrolling()
	{
		GameController.Instance.ScrollController.SetScrollSpeed(this.GetPrevScrollSpeed(), this.lerpPrevScrollspeed, true);
	}

	/// <summary>
	/// Raises any saved speed strictly between 0 and 8 to 8 and stores the raised value. For
	/// example, 5 becomes 8, while 0, -1 and 12 are returned unchanged.
	/// </summary>
	public float GetPrevScrollSpeed()
	{
		if (this.prevScrollSpeed < 8f && this.prevScrollSpeed > 0f)
		{
			this.prevScrollSpeed = 8f;
		}
		return this.prevScrollSpeed;
	}
}
