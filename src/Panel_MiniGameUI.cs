/*
 * Drives the mini-game overlay: an info hint, a power-up pickup pop-up, a coin and heart counter,
 * a pause/settings HUD button and an end-of-round result screen. Awake caches the counter's
 * labels, and Start then fills them from GameController, so Start depends on Awake having run.
 * Button_Pause and Button_Continue toggle the pause button, the coin counter and the options panel
 * in opposite directions, and tell MiniGameController to pause or continue. ShowResult activates
 * Result before calling RefreshHUDButton, because that method's choices depend on whether Result
 * is active in the hierarchy. State is shared with MiniGameController through its game state, its
 * started flag and its collected power-up flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_MiniGameUI : Panel
{
	[SerializeField]
	private List<UITweener> ResultTweens;

	[SerializeField]
	private UIButton HUDButton;

	[SerializeField]
	private GameObject PowerUp;

	[SerializeField]
	public GameObject Result;

	[SerializeField]
	private GameObject Pause;

	[SerializeField]
	private GameObject btn_Continue;

	[SerializeField]
	private GameObject btn_Pause;

	[SerializeField]
	private GameObject collected1;

	[SerializeField]
	private GameObject collected2;

	[SerializeField]
	private GameObject oneLayer;

	[SerializeField]
	private GameObject twoLayer;

	[SerializeField]
	private UILabel percentage;

	[SerializeField]
	private UILabel info;

	[SerializeField]
	private GameObject coinCounter;

	private UILabel heartsLabel;

	public UILabel coinsLabel;

	private UIButton coinCounterSprite;

	[SerializeField]
	private List<UITweener> collectTweens;

	private void Awake()
	{
		// The labels are found by child name under coinCounter. If the prefab's "Label_Heart" or
		// "Label" children are renamed, FindChild returns null and the GetComponent calls throw.
		heartsLabel = coinCounter.transform.FindChild("Label_Heart").GetComponent<UILabel>();
		coinsLabel = coinCounter.transform.FindChild("Label").GetComponent<UILabel>();
		coinCounterSprite = coinCounter.GetComponent<UIButton>();
	}

	private void Start()
	{
		Result.SetActive(false);
		PowerUp.SetActive(false);
		info.gameObject.SetActive(true);
		// A joystick id above -1 means a gamepad is in use, so the hint shows the gamepad wording;
		// otherwise it shows the touch wording.
		if (InputController.ActiveJoystickID > -1)
		{
			info.text = galrerel.Language.Get("T_MINIGAME_GAMEPAD");
		}
		else
		{
			info.text = galrerel.Language.Get("T_MINIGAME_TOUCH");
		}
		heartsLabel.text = GameController.Instance.GetHearts().ToString();
		coinsLabel.text = GameController.Instance.GetPlayerCoins().ToString();
		coinCounter.SetActive(true);
		SetCoinCounter(true);
	}

	public override void Back()
	{
		// While the result screen is hidden, back acts as pause. Once the result screen is shown,
		// back quits only after game over and otherwise does nothing.
		if (!Result.activeInHierarchy)
		{
			Button_Pause();
		}
		else if (MiniGameController.Instance.gameState == MiniGameController.GameState.GameOver)
		{
			MiniGameController.Instance.Button_Quit();
		}
	}

	public void OnEnable()
	{
	}

	/// <summary>
	/// Shows the pop-up sprite for the collected power-up and replays the collect tweens. Any
	/// power-up other than Magnet or DoubleCoin gets an empty sprite name.
	/// </summary>
	public void Collected(StateSwitcher.PowerUps collectedPU)
	{
		string collectSprite;
		if (collectedPU == StateSwitcher.PowerUps.Magnet)
		{
			collectSprite = "spr_CollectMagnet";
		}
		else if (collectedPU == StateSwitcher.PowerUps.DoubleCoin)
		{
			collectSprite = "spr_CollectDoubleCoinl";
		}
		else
		{
			collectSprite = string.Empty;
		}
		PowerUp.SetActive(true);
		PowerUp.GetComponent<UISprite>().spriteName = collectSprite;
		StartTweens(collectTweens);
	}

	/// <summary>
	/// layer selects which layer object is shown: 1 shows oneLayer, 2 shows twoLayer, and the
	/// default 0 hides both.
	/// </summary>
	public void ShowResult(int layer = 0)
	{
		AudioController.Instance.PlaySound(SoundClip.MissionAccomplished, null, 0f, -1f);
		AudioController.Instance.FadeSound(MiniGameController.Instance.patternManager.GetLeadGuitar(), 0f, 0.5f);
		// Music resumes only when the sound volume is above 0.005, so a muted or near-silent
		// setting keeps it stopped.
		if (AudioController.Instance.GetSoundVolume() > 0.005f)
		{
			GameController.Instance.AudioController.ResumeMusic();
		}
		// The shop and options panels are closed so they do not stay open over the result screen.
		if (PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
		}
		if (PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
		}
		// The continue button becomes the gamepad default and is selected before Result appears.
		DefaultSelectedButton = btn_Continue.GetComponent<GPSelectableElement>();
		DefaultSelectedButton.gameObject.SetActive(true);
		coinCounter.SetActive(true);
		SetCoinCounter(true);
		GPSelectDefaultElement();
		// This must come before RefreshHUDButton, which hides the HUD button and shows
		// btn_Continue only when Result is active.
		Result.SetActive(true);
		oneLayer.SetActive(layer == 1);
		twoLayer.SetActive(layer == 2);
		// With both power-ups collected, the two-bubble collected2 is used. With one, collected1
		// shows that power-up's sprite. With none, both stay hidden.
		if (MiniGameController.Instance.magnetCollected && MiniGameController.Instance.doubleCoinCollected)
		{
			collected1.SetActive(false);
			collected2.SetActive(true);
		}
		else
		{
			collected1.SetActive(MiniGameController.Instance.magnetCollected || MiniGameController.Instance.doubleCoinCollected);
			collected2.SetActive(false);
			if (MiniGameController.Instance.magnetCollected)
			{
				collected1.transform.FindChild("Bubble1/Sprite").GetComponent<UISprite>().spriteName = "spr_CollectMagnet";
			}
			else if (MiniGameController.Instance.doubleCoinCollected)
			{
				collected1.transform.FindChild("Bubble1/Sprite").GetComponent<UISprite>().spriteName = "spr_CollectDoubleCoinl";
			}
		}
		// The percentage is rounded to a whole number, so 66.7 becomes "67%".
		percentage.text = Mathf.RoundToInt(MiniGameController.Instance.GetPercentage()) + "%";
		StartTweens(ResultTweens);
		RefreshHUDButton(true);
	}

	public void StartTweens(List<UITweener> tweens)
	{
		foreach (UITweener tween in tweens)
		{
			// Resetting first makes each call replay from the start, even if the tween has already
			// finished.
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public void Button_Pause()
	{
		// Pausing is ignored while the introduction panel is up or while MiniGameController blocks
		// input.
		if (PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy)
		{
			return;
		}
		if (MiniGameController.Instance.blockInput)
		{
			return;
		}
		DisableInfo();
		btn_Pause.SetActive(false);
		coinCounter.SetActive(false);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0f);
		PanelsController.Instance.SetOverlay(true, 0);
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		MiniGameController.Instance.PauseGame();
	}

	public void Button_Continue()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		// After game over, continue quits instead of resuming.
		if (MiniGameController.Instance.GetGameStarted() && MiniGameController.Instance.gameState == MiniGameController.GameState.GameOver)
		{
			MiniGameController.Instance.Button_Quit();
			return;
		}
		PanelsController.Instance.SetOverlay(false, -1);
		// Before the round has started, the info hint is shown again because pausing hid it.
		if (!MiniGameController.Instance.GetGameStarted())
		{
			ShowInfo();
		}
		if (PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
		}
		if (PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
		}
		// Clears the gamepad focus so no element of the closed menus stays selected.
		PanelsController.Instance.GamepadController.activeElement = null;
		btn_Pause.SetActive(true);
		coinCounter.SetActive(true);
		MiniGameController.Instance.ContinueGame();
	}

	public void RefreshHUDButton(bool active = true)
	{
		// The HUD button shows pause sprites only while a round is running and not over. Before
		// the start or after game over, it shows settings sprites.
		if (MiniGameController.Instance.GetGameStarted() && MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver)
		{
			HUDButton.normalSprite = "spr_ButtonPause01";
			HUDButton.hoverSprite = "spr_ButtonPausePressed01";
			HUDButton.pressedSprite = "spr_ButtonPausePressed01";
		}
		else
		{
			HUDButton.normalSprite = "spr_ButtonSettings01";
			HUDButton.hoverSprite = "spr_ButtonSettingsPressed01";
			HUDButton.pressedSprite = "spr_ButtonSettingsPressed01";
		}
		// The HUD button and btn_Continue are never both shown. With active true, the result
		// screen decides which one appears; with active false, both are hidden.
		HUDButton.gameObject.SetActive(active && !Result.activeInHierarchy);
		if (active && Result.activeInHierarchy)
		{
			btn_Continue.SetActive(true);
			PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
		}
		else
		{
			btn_Continue.SetActive(false);
		}
	}

	public void SetCoinCounter(bool clickable)
	{
		BoxCollider coinCollider = coinCounter.GetComponent<BoxCollider>();
		// If the InApp or Offers panel is open and the collider is already off, the counter is
		// left as it is. This keeps a non-clickable state set for the shop from being undone.
		if ((PanelsController.Instance.InApp.gameObject.activeInHierarchy || (PanelsController.Instance.Offers != null && PanelsController.Instance.Offers.gameObject.activeInHierarchy)) && coinCollider != null && !coinCollider.enabled)
		{
			return;
		}
		// Non-clickable uses the shop sprite, a right anchor offset of 80 and a disabled collider.
		// Clickable restores the collider, the standard sprite and an offset of -10.
		if (!clickable)
		{
			coinCounterSprite.normalSprite = "spr_CounterVinylTotalShop03";
			coinCounter.GetComponent<UIRect>().rightAnchor.absolute_wrapper = 80;
			if (coinCollider != null)
			{
				coinCollider.enabled = false;
			}
		}
		else
		{
			if (coinCollider != null)
			{
				coinCollider.enabled = true;
			}
			coinCounterSprite.normalSprite = "spr_CounterVinylTotalShopStandard02";
			coinCounter.GetComponent<UIRect>().rightAnchor.absolute_wrapper = -10;
		}
		// Gamepad icon targets are refreshed so they follow the collider change; this step is
		// skipped when no GPIconController exists.
		if (GPIconController.Instance != null)
		{
			GPIconController.Instance.RefreshTargets();
		}
	}

	public void DisableInfo()
	{
		info.gameObject.SetActive(false);
	}

	public void ShowInfo()
	{
		info.gameObject.SetActive(true);
	}
}
