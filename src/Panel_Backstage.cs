/*
 * Runs the backstage menu room. The buttons leave it for another panel, and OpenBackStageFrom
 * brings it back; each direction plays the tween list kept for that destination. Leaving sets
 * panelState to Leaving, resolves the destination panel, plays the tweens with the flag true and
 * starts a black fade. Arriving sets Arriving, clears the destination and plays the same list with
 * the flag false. TransitionFinished re-enables the panel only for the transition started last and
 * never while leaving, so currentTweenTransitionTarget and panelState must be set before the
 * tweens run. The panel also handles a one-time layout shrink, a leave-to-map popup and gamepad
 * links.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Backstage : Panel
{
/// <summary>
/// Only Leaving is ever tested; Arriving and Idle both let TransitionFinished go ahead.
/// </summary>
public enum PanelState
{
    Idle,
    Arriving,
    Leaving,
};

public enum TransitionDirection
{
  To, From
};

public enum TransitionTarget
{
  Mainmenu,
  Consumables,
  Halloffame,
  Customization,
  Upgrade,
  Inapp
}

    /// <summary>
    /// One tween list per destination, picked in PlayTransitionTweens; an empty list skips the
    /// tweens and goes straight to TransitionFinished.
    /// </summary>
    [SerializeField] private List<UITweener> Transition_Mainmenu;
    [SerializeField] private List<UITweener> Transition_Consumables;
    [SerializeField] private List<UITweener> Transition_Halloffame;
    [SerializeField] private List<UITweener> Transition_Customization;
    [SerializeField] private List<UITweener> Transition_Upgrade;
    [SerializeField] private List<UITweener> Transition_Inapp;
    [SerializeField] private ShowBuyableCount[] counters;

    private PanelState panelState = PanelState.Idle;
    /// <summary>
    /// Panel that FadeToPanel switches to when leaving; it is null while arriving.
    /// </summary>
    private Panel transitionTarget;

    /// <summary>
    /// Each enum value held as an instance field; PlayTransitionTweens compares against
    /// tweenTransitionTarget_MainMenu to choose a close-fade instead of a fade to another panel.
    /// </summary>
    public readonly TransitionTarget tweenTransitionTarget_MainMenu = TransitionTarget.Mainmenu;
    public readonly TransitionTarget tweenTransitionTarget_Consumables = TransitionTarget.Consumables;
    public readonly TransitionTarget tweenTransitionTarget_Halloffame = TransitionTarget.Halloffame;
    public readonly TransitionTarget tweenTransitionTarget_Customization = TransitionTarget.Customization;
    public readonly TransitionTarget tweenTransitionTarget_Upgrade = TransitionTarget.Upgrade;
    public readonly TransitionTarget tweenTransitionTarget_Inapp = TransitionTarget.Inapp;
    /// <summary>
    /// Transition started most recently. TransitionFinished ignores any other value, so a late
    /// finish from an earlier transition does nothing.
    /// </summary>
    private TransitionTarget currentTweenTransitionTarget;
    [SerializeField] public BackstagePlayer bstagePlayer;
    /// <summary>
    /// Animator on the Player_Rig child of bstagePlayer, looked up in Start; LeaveBackstageTo fires
    /// its Reset trigger.
    /// </summary>
    private Animator backstagePlayer;
    private Camera gameCam;
    private bool lerpViewport;
    /// <summary>
    /// Set once AdjustMenu has run, because its anchor offsets add up on every call.
    /// </summary>
    private bool menuAdjusted;

    void Start()
    {
        backstagePlayer = bstagePlayer.transform.Find("Player_Rig").GetComponent<Animator>();
    }

    public void UpdateCounters()
    {
        // Passes -1 to every buyable counter; ShowBuyableCount decides what -1 means. This runs
        // each time the panel is enabled.
        foreach(var counter in counters)
        {
            counter.SetCount(-1);
        }
    }

    // initiate the tween transitions
    public void PlayTransitionTweens(TransitionTarget transition, TransitionDirection transitionDirection)
    {
        // Turns off the UIAnchor on the backstage player at the start of every transition; nothing
        // in this class turns it back on.
        transform.Find("Panel_Room/Room/BackstagePlayer").GetComponent<UIAnchor>().enabled = false;
        // Only leaving (To) passes true to PlayTweens and starts a fade; arriving passes false and
        // starts no fade.
        bool anim = transitionDirection == TransitionDirection.To;
        List<UITweener> currentSequence = null;

        currentTweenTransitionTarget = transition;
        switch (transition)
        {
            case TransitionTarget.Mainmenu:
                currentSequence = Transition_Mainmenu;
                break;
            case TransitionTarget.Consumables:
                currentSequence = Transition_Consumables;
                break;
            case TransitionTarget.Halloffame:
                currentSequence = Transition_Halloffame;
                break;
            case TransitionTarget.Customization:
                currentSequence = Transition_Customization;
                break;
            case TransitionTarget.Upgrade:
                currentSequence = Transition_Upgrade;
                break;
            case TransitionTarget.Inapp:
                currentSequence = Transition_Inapp;
                break;
        }

        // Special case: when there are no tweens in the list, call the animation finished directly
        if (currentSequence.Count == 0)
        {
            // An empty tween list would never fire a finish event, so the panel is re-enabled here
            // directly. The current transition is passed so the target check in TransitionFinished
            // matches.
            TransitionFinished(transition);
            return;
        }

        PlayTweens(currentSequence, anim);
        if (anim)
        {
            // Mainmenu closes this panel with a black fade; any other destination fades to
            // transitionTarget, which LeaveBackstageTo must set before calling here.
            if(transition == tweenTransitionTarget_MainMenu)
            {
                PanelsController.Instance.FadeClosePanel(this, Color.black, 0f);
            }
            else
            {
                PanelsController.Instance.FadeToPanel(this, transitionTarget, Color.black, true, 0f);
            }
        }
    }

    // getter shorthand for the panel from enum value
    private Panel GetPanelForTransitionEnum(TransitionTarget transition)
    {
        // Maps each destination to its panel on PanelsController; an unlisted value falls back to
        // the Intro panel.
        switch(transition)
        {
            case TransitionTarget.Mainmenu:
                return PanelsController.Instance.MainMenu;
            case TransitionTarget.Consumables:
                return PanelsController.Instance.Consumables;
            case TransitionTarget.Halloffame:
                return PanelsController.Instance.HallOfFame;
            case TransitionTarget.Customization:
                return PanelsController.Instance.Customization;
            case TransitionTarget.Upgrade:
                return PanelsController.Instance.Upgrade;
            case TransitionTarget.Inapp:
                return PanelsController.Instance.InApp;
            default:
                return PanelsController.Instance.Intro;
        }
    }

    /// <summary>
    /// Ends a transition by resetting every child UIButton to Normal, marking the panel Idle and
    /// enabling it. The call is ignored when the finished target is not the one started last, and
    /// while leaving, so a leaving panel stays disabled.
    /// </summary>
    public void TransitionFinished(TransitionTarget tweenTransitionTarget)
    {
        // forget last transition if not the one that finished
        if (currentTweenTransitionTarget != tweenTransitionTarget)
            return;

        // return if we are alerady transitioning
        if (panelState == PanelState.Leaving)
        {
            return;
        }

        // Clears any hover or pressed look left on the buttons before the panel takes input again.
        var buttons = GetComponentsInChildren<UIButton>();
        foreach (var b in buttons)
        {
            b.state = UIButtonColor.State.Normal;
        }

        panelState = PanelState.Idle;
        Enable();
    }

    /// <summary>
    /// Brings the room back from another screen. The panel is disabled first and stays disabled
    /// until TransitionFinished runs for fromWhere. transitionTarget is cleared because arriving
    /// needs no destination panel.
    /// </summary>
    public void OpenBackStageFrom(TransitionTarget fromWhere)
    {
        SetSideBarsClosed();

        GameController.Instance.TrackView("BACKSTAGE");
        Disable();
        this.gameObject.SetActive(true);
        GameController.Instance.SetState(GameController.GameState.Menu);
        
        panelState = PanelState.Arriving;
        bstagePlayer.Reposition();
        transitionTarget = null;
        // Played in the From direction, so no fade starts; if fromWhere has an empty tween list,
        // the panel is enabled at once.
        PlayTransitionTweens(fromWhere, TransitionDirection.From);
        bstagePlayer.PlayIntroAnim(0.5f);
    }

    private void LeaveBackstageTo(TransitionTarget toWhere)
    {
        // A second press while a fade is running is dropped here, before any state changes.
        if (PanelsController.Instance.IsFading())
            return;
        CloseSidebars();
        PanelsController.Instance.MenuHUD.DisableHud();
        Disable();

        // Leaving makes TransitionFinished ignore this transition, so the panel stays disabled
        // until the fade takes it away.
        panelState = PanelState.Leaving;
        // Resolved before PlayTransitionTweens, which hands transitionTarget to FadeToPanel.
        transitionTarget = GetPanelForTransitionEnum(toWhere);
        PlayTransitionTweens(toWhere, TransitionDirection.To);

        // Stops each of the listed character sounds so none carries over into the destination
        // screen.
        AudioController.Instance.StopSound(SoundClip.Eat);
        AudioController.Instance.StopSound(SoundClip.Drink);
        AudioController.Instance.StopSound(SoundClip.Drumstick);
        AudioController.Instance.StopSound(SoundClip.LaughFemale);
        AudioController.Instance.StopSound(SoundClip.LaughMale);
        AudioController.Instance.StopSound(SoundClip.PhoneFemale);
        AudioController.Instance.StopSound(SoundClip.PhoneMale);
        AudioController.Instance.StopSound(SoundClip.WhistleFemale);
        AudioController.Instance.StopSound(SoundClip.WhistleMale);

        // Fires the rig animator's Reset trigger as the room is left.
        backstagePlayer.SetTrigger("Reset");
    }

    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
        this.gameObject.SetActive(false);
    }

    protected override void SDLPanel_OnOpen()
    {
        // Reposition is invoked by name 0.1 s later, and the intro animation also gets 0.1,
        // compared with 0.5 in OpenBackStageFrom.
        bstagePlayer.Invoke("Reposition",0.1f);
        bstagePlayer.PlayIntroAnim(0.1f);
        AdjustMenu();
    }

    protected override void SDLPanel_OnEnable()
    {
        UpdateCounters();
        OpenSideBars();
    }
    
	private void AdjustMenu()
	{
        // Applies only with the adjusted-menu layout, and only once. It scales four room elements
        // to 80% and moves both bar anchors by -225.
        if (!GameController.Instance.UseAdjustedMenu() || menuAdjusted)
            return;
        menuAdjusted = true;
        
        float scale = 0.8f;
        
        var level_selection = transform.Find("Panel_Room/Button_LevelSelection");
		level_selection.localScale = Vector3.one * scale;

        var customization = transform.Find("Panel_Room/Button_Customization/Customization");
        customization.localScale = Vector3.one * scale;

        var halloffame = transform.Find("Panel_Room/Button_HallOfFame/HallOfFame");
        halloffame.localScale = Vector3.one * scale;

        var upgrade = transform.Find("Panel_Room/Button_Upgrade/Upgrade");
        upgrade.localScale = Vector3.one * scale;

        var bar = transform.Find("Panel_Room/Bar");
        // These offsets accumulate, so they are applied only once.
        bar.GetComponent<UISprite>().leftAnchor.absolute_wrapper -= 225;
        bar.GetComponent<UISprite>().rightAnchor.absolute_wrapper -= 225;

	}

    public override void Back()
    {
        // Opens the shared popup and gives it PopupResult as the callback, with the localized
        // T_LEAVE_TO_MAP text.
        PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp, true, 0f);
        Panel_Popup p = (Panel_Popup)PanelsController.Instance.PopUp;
        p.Init(PopupResult, galrerel.Language.Get("T_LEAVE_TO_MAP"));
    }

    //popup result
    public void PopupResult(bool result)
    {
        // The tracked view is popped whatever the answer; only a confirming result loads the world
        // room.
        GameController.Instance.PopTrackedView();
        //back to map
        if (result)
        {
            
            GameController.Instance.LoadWorldRoom();
        }
    }

    protected override void SDLPanel_OnOpenAndActive()
    { }

    protected override void SDLPanel_OnDisable()
    {
        CloseSidebars();
    }

    /// <summary>
    /// Opens level selection on top without the leave transition, so panelState does not change.
    /// </summary>
    public void Button_LevelSelection()
    {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelSelection, true, 0f);
        CloseSidebars();
    }

    public void Button_HallOfFame()
    {
        // Each destination button plays a click and passes its target to LeaveBackstageTo;
        // Button_Back heads to the main menu.
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        LeaveBackstageTo(TransitionTarget.Halloffame);
    }

    public void Button_Back()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        LeaveBackstageTo(TransitionTarget.Mainmenu);
    }

    public void Button_Consumables()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        LeaveBackstageTo(TransitionTarget.Consumables);
    }

    public void Button_Customization()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        LeaveBackstageTo(TransitionTarget.Customization);
    }

    public void Button_InApp()
    {
        // Only closes the sidebars; this button starts no transition, so Transition_Inapp is not
        // reached from here.
        CloseSidebars();
    }

    public void Button_Upgrade()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        LeaveBackstageTo(TransitionTarget.Upgrade);
    }

    public void Button_Play()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        // Clears all panels, switches to Game state and opens the HUD. It sets timeScale back to 1
        // so a changed time scale does not carry into play.
        PanelsController.Instance.ClearPanels();
        GameController.Instance.SetState(GameController.GameState.Game);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.HudPanel, true, 0f);
        Time.timeScale = 1f;
        CloseSidebars();
    }

    public void Button_Options()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0f);
        CloseSidebars();
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        base.OnNavButtonClicked(buttonType);
        // Restart and Play share one handler; GetNavBarButtons offers Restart when the last scene
        // was the game and Play otherwise.
        switch (buttonType)
        {
            case NavButtons.ButtonType.Map:
                GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
                PanelsController.Instance.MenuHUD.Button_WorldMap();
                break;
            case NavButtons.ButtonType.Restart:
            case NavButtons.ButtonType.Play:
                GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
                PanelsController.Instance.MenuHUD.Button_Play1();
                break;
        }
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        if (GameController.Instance.lastScene == GameController.Scenes.Game)
        {
            return new NavButtons.ButtonType[] { NavButtons.ButtonType.Map, NavButtons.ButtonType.Restart };
        }
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Map, NavButtons.ButtonType.Play };
    }

    public override void RefreshGPNavigation()
    {
        // Points gamepad links at one nav button: index 2 after a game, index 7 otherwise. It sets
        // the DOWN link of the default button's UP and RIGHT neighbours and navButtons[6]'s RIGHT
        // link, then makes that button the default. The links are read through the old default, so
        // replacing DefaultSelectedButton must stay last.
        if (GameController.Instance.lastScene == GameController.Scenes.Game)
		{
			DefaultSelectedButton.UP.DOWN = navButtons[2];
			DefaultSelectedButton.RIGHT.DOWN = navButtons[2];
			navButtons[6].RIGHT = navButtons[2];
			navButtons[2].LEFT = navButtons[6];
			
			DefaultSelectedButton = navButtons[2];
		}
		else
		{
			DefaultSelectedButton.UP.DOWN = navButtons[7];
			DefaultSelectedButton.RIGHT.DOWN = navButtons[7];
			navButtons[6].RIGHT = navButtons[7];
			navButtons[7].LEFT = navButtons[6];

			DefaultSelectedButton = navButtons[7];
		}
	}
}
