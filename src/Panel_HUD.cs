/*
 * In-game HUD panel that, when opened, switches the game to the Game state, shows the options
 * button again, restores any active tutorial and shows the meters counter only on endless levels.
 * Its buttons open the pause panel (Back takes the same route), toggle slow motion, cycle or grant
 * powerups through the player's StateSwitcher, and start the mini-game. The StateSwitcher used for
 * powerups is looked up once in Start from the "Player" object, while the pause guard reads the
 * one held by GameController.
 */
using UnityEngine;

public class Panel_HUD : Panel {

    /// <summary>
    /// Set only in Start, and only when a "Player" object exists at that moment;
    /// Button_ChangePowerup and GetStone call through it.
    /// </summary>
    private StateSwitcher stateSwitcher;
    /// <summary>
    /// Starts false, so the first Button_Slowmo press slows time down.
    /// </summary>
    private bool slowMo;

	private void Start () {
        GameObject Player = GameObject.Find("Player");
        if (Player != null){ stateSwitcher = Player.GetComponent<StateSwitcher>(); }
	}
    protected override void SDLPanel_OnOpen()
    {
        // Shows the options button every time the HUD opens, undoing any earlier
        // HideOptions(true).
        HideOptions(false);
        GameController.Instance.SetState(GameController.GameState.Game);

        // Button_Options hides an active tutorial when it opens the pause panel, so reopening the
        // HUD un-hides it here.
        if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.Tutorial.UnHide();
        }

        // Hide the meters counter if the endless level is not active
        if (!GameController.Instance.IsEndlessLevel())
        {
            // Find the relevant GameObject and disable it so it doesn't get rendered
            GameObject metersCounter = transform.Find("Counter_Meters").gameObject;
            metersCounter.SetActive(false);
        }
        else
        {
            transform.Find("Counter_Meters").gameObject.SetActive(true);
        }
    }

    public override void Back()
    {
        // Back input opens the pause panel through the same guarded path as the options button.
        Button_Options();
    }

    public void HideOptions(bool hide)
    {
        transform.Find("Button_Options").gameObject.SetActive(!hide);
    }

    protected override void SDLPanel_OnEnable()
    {
        PanelsController.Instance.GamepadController.UnFocus();
    }

    public void Button_MainMenu()
    {
        GameController.Instance.Restart();
    }

    public void Button_Options()
    {
        // Each guard returns without a sound. The press is ignored while the HUD is inactive,
        // during a fade, while the introduction, analytics or in-app panel is showing, or while a
        // started game is under PlayerControl_Stage control.
        if (!gameObject.activeInHierarchy || PanelsController.Instance.IsFading())
        {
            return;
        }
        if (PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy ||
             PanelsController.Instance.Analytics.gameObject.activeInHierarchy)
        {
            return;
        }
        if (PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
        {
            return;
        }

        if (GameController.Instance.GetGameStarted())
        {
            if (GameController.Instance.stateSwitcher.GetCurrentControl() is PlayerControl_Stage)
            {
                return;
            }
        }
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);

		// Once the pause panel is open, an active tutorial or main menu is hidden behind it.
		PanelsController.Instance.OpenPanel(PanelsController.Instance.PausePanel);

        if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.Tutorial.Hide();
        }
        if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.MainMenu.Hide();
        }
    }

    public void Button_Slowmo()
    {
        // 0.15 runs the game at 15% speed; toggling off always writes 1, not whatever time scale
        // was set before.
        slowMo = !slowMo;

        if (slowMo)
        {
            Time.timeScale = 0.15f;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void Button_ChangePowerup()
    {
        stateSwitcher.NextPowerup();
    }

    public void GetStone()
    {
        stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Stone);
    }

    public void StartMiniGame()
    {
        // Ignored during a fade; otherwise the click sound plays and GameController switches to
        // the MiniGame state.
        if (PanelsController.Instance.IsFading())
        {
            return;
        }
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.SetState(GameController.GameState.MiniGame);
    }

    public void GPLeaveHUDPanel()
    {
        // Hands gamepad focus to the last child element of whichever panel is on top of the stack.
        PanelsController.Instance.getTopPanel().SelectLastChildElement();
    }
}
