using UnityEngine;

/// <summary>
/// The menu top bar: title, coin and heart counters ("HUD_Coin Counter" holds coinCounterLabel and
/// its sibling "Label_Heart") and the Options, Play, Backstage and Back buttons that SetMenuHud
/// shows per panel. Its buttons lead to the rooms through GameController.
/// </summary>
public class Panel_MenuHUD : Panel
{
	public UILabel coinCounterLabel;
	public UIButton WholeScreenButton;

	[SerializeField] private UILabel title;
	[SerializeField] private UIButton coinCounter;
	[SerializeField] private GameObject optionsButton;
	[SerializeField] private GameObject playButton;
	[SerializeField] private GameObject backstageButton;
	[SerializeField] private GameObject backButton;
	[SerializeField] private ShowBuyableCount buyableCounter;

	private UILabel heartCounterLabel;
	// In the pre-run menu the options slot opens the pause panel, which lists the level's missions.
	private bool useMissionsButton;
	private bool shopOpen;
	private bool counting;
	private float shownCoins;
	private float countSpeed;

	private void Update()
	{
		if (!counting)
			return;
		int coins = GameController.Instance.GetPlayerCoins();
		shownCoins = shownCoins < coins ? Mathf.Min(shownCoins + countSpeed * Time.deltaTime, coins) : coins;
		coinCounterLabel.text = Mathf.RoundToInt(shownCoins).ToString();
		counting = shownCoins != coins;
	}

	protected override void SDLPanel_OnOpen()
	{
		UpdateCoinLabel();
		UpdateHeartLabel();
	}

	public override void Back()
	{
		// The menu HUD is the root of the world map, so Back there asks to quit.
		PanelsController.Instance.OpenPanel(PanelsController.Instance.QuitPanel);
	}

	public void SetMenuHud(bool visible, string title, bool options, bool play, bool backstage, bool back, bool disableHud, bool disableCoinCounter, bool useMissionsButton)
	{
		gameObject.SetActive(visible);
		SetTitle(title);
		optionsButton.SetActive(options);
		playButton.SetActive(play);
		backstageButton.SetActive(backstage);
		backButton.SetActive(back);
		coinCounter.gameObject.SetActive(!disableCoinCounter);
		this.useMissionsButton = useMissionsButton;
		if (disableHud)
			DisableHud();
		else
			EnableHud();
		UpdateCoinLabel();
		UpdateHeartLabel();
	}

	public void SetTitle(string title)
	{
		this.title.text = title;
	}

	/// <summary>
	/// Leaves the counters visible (rewards fly to them) but stops every button of the bar.
	/// </summary>
	public void DisableHud()
	{
		CancelInvoke("DisableHud");
		SetCollidersEnabled(false);
	}

	public void EnableHud()
	{
		SetCollidersEnabled(true);
	}

	private void SetCollidersEnabled(bool enabled)
	{
		foreach (Collider collider in GetComponentsInChildren<Collider>())
		{
			collider.enabled = enabled;
		}
	}

	public void EnableBackButton(bool enable)
	{
		backButton.SetActive(enable);
	}

	public void EnableOptionsButton(bool enable)
	{
		optionsButton.SetActive(enable);
	}

	/// <summary>
	/// Score screens set the slot back from the missions button to the options button.
	/// </summary>
	public void SetOptionsButton(bool options)
	{
		useMissionsButton = !options;
	}

	public GPSelectableElement GetBackButton()
	{
		return backButton.GetComponent<GPSelectableElement>();
	}

	public void PlayOpeningTweens()
	{
		foreach (UITweener tween in PanelOpeningTweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public void UpdateBuyableCounter()
	{
		if (buyableCounter != null)
			buyableCounter.UpdateCount();
	}

	/// <summary>
	/// Called as the shop opens and again as it closes: the coin counter, a shortcut to the shop,
	/// can't be pressed while the shop is open.
	/// </summary>
	public void SwitchCoinLabel()
	{
		shopOpen = !shopOpen;
		coinCounter.isEnabled = !shopOpen;
		UpdateCoinLabel();
		UpdateHeartLabel();
	}

	#region COUNTERS

	public void UpdateCoinLabel()
	{
		CancelInvoke("UpdateCoinLabel");
		counting = false;
		coinCounterLabel.text = GameController.Instance.GetPlayerCoins().ToString();
	}

	public void UpdateCoinLabelDelay(float delay)
	{
		Invoke("UpdateCoinLabel", delay);
	}

	/// <summary>
	/// The coin label counts from fromCoins up to the player's coins in one second.
	/// </summary>
	public void StartCounting(int fromCoins)
	{
		CancelInvoke("UpdateCoinLabel");
		shownCoins = fromCoins;
		countSpeed = Mathf.Max(1, GameController.Instance.GetPlayerCoins() - fromCoins);
		coinCounterLabel.text = fromCoins.ToString();
		counting = true;
	}

	public void FinishCounting()
	{
		UpdateCoinLabel();
	}

	/// <summary>
	/// A restart or leaving the score screen drops the count of the last run's coins still running.
	/// </summary>
	public void ResetLastRunCheck()
	{
		CancelInvoke("UpdateCoinLabel");
		counting = false;
	}

	public void UpdateHeartLabel(bool punch = false)
	{
		if (heartCounterLabel == null)
			heartCounterLabel = coinCounterLabel.transform.parent.Find("Label_Heart").GetComponent<UILabel>();
		heartCounterLabel.text = GameController.Instance.GetHearts().ToString();
		TweenScale tween = heartCounterLabel.GetComponent<TweenScale>();
		if (punch && tween != null)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	#endregion

	#region BUTTON METHODS

	/// <summary>
	/// In the level scene the run starts: the menus give way to the in-game HUD and the player leaves
	/// the stage. Elsewhere the current level is loaded.
	/// </summary>
	public void Button_Play(bool playSound = true)
	{
		if (playSound)
			AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		if (GameController.Instance.sceneLoaded != GameController.Scenes.Game)
		{
			GameController.Instance.LoadGameRoom();
			return;
		}
		// The run waits for the analytics answer (PlayerControl_Stage.StartRunning), so the menus stay.
		if (GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled == -1)
			return;
		PanelsController.Instance.ClosePanel(PanelsController.Instance.MainMenu);
		PanelsController.Instance.ClosePanel(this);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.HudPanel);
		PlayerControl_Stage stage = GameController.Instance.stateSwitcher.GetCurrentControl() as PlayerControl_Stage;
		if (stage != null)
			stage.StartRunning();
	}

	/// <summary>
	/// The backstage nav bar's Play and Restart, which play their click themselves.
	/// </summary>
	public void Button_Play1()
	{
		Button_Play(false);
	}

	public void Button_WorldMap()
	{
		GameController.Instance.LoadWorldRoom();
	}

	/// <summary>
	/// On the map the bus drives to the selected level's backstage; elsewhere the backstage opens.
	/// </summary>
	public void Button_Backstage()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
			WorldMapController.Instance.Button_GoToLevelBackstage();
		else
			GameController.Instance.LoadMenuRoom(false);
	}

	/// <summary>
	/// The run was paid for by the caller; the screen fades to black, then the mini-game scene loads.
	/// </summary>
	public void Button_MiniGame()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		DisableHud();
		PanelsController.Instance.LoadMinigameFadeToBlack();
		GameController.Instance.Invoke("LoadMiniGameRoom", 0.5f);
	}

	public void Button_InApp()
	{
		if (PanelsController.Instance.InApp.gameObject.activeInHierarchy)
			return;
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp);
	}

	/// <summary>
	/// The top panel's Back; a shop that faded in over a panel (FadeToPanel deactivates it) fades
	/// out again, so that panel is shown once more.
	/// </summary>
	public void Button_Back()
	{
		PanelsController panels = PanelsController.Instance;
		Panel shop = panels.getTopPanel();
		panels.TriggerBack();
		Panel below = panels.getTopPanel();
		if ((shop == panels.InApp || shop == panels.Offers) && below != null && !below.gameObject.activeSelf)
			panels.FadeClosePanel(shop, Color.black);
	}

	public void Button_Options()
	{
		if (PanelsController.Instance.IsFading())
			return;
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.OpenPanel(useMissionsButton ? PanelsController.Instance.PausePanel : PanelsController.Instance.OptionsInMenu);
	}

	#endregion
}
