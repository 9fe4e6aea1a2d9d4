/*
 * Runs the revive popup that appears when a run ends. On open it resets itself, puts the game into
 * the GameOver state and shows the remaining level time. Each frame it counts down a four-second
 * window while pulsing the revive button in a double heartbeat. If the window runs out, or Back is
 * pressed, it closes and opens the level score panel or, in endless mode, the score panel.
 * Button_Revive either spends a heart and starts the button's exit tweens, or, with no hearts,
 * sends the player to the hearts offer. Revive, when called, performs the revive and returns the
 * game to the Game state.
 */
using UnityEngine;
using System;

public class Panel_Revive : Panel {

    /// <summary>
    /// True while a pulse is animating; set once heartAlarm runs out and cleared when the double
    /// beat ends.
    /// </summary>
    private bool		heartbeat;
    /// <summary>
    /// Marks the second, smaller bump of each double beat, so the heartbeat sound plays only on the
    /// first bump.
    /// </summary>
    private bool        secondBeat;
    /// <summary>
    /// Scale change per second applied to the button: +1 while growing, -1 while shrinking.
    /// </summary>
    private float		sizeFactor;
    private float		maximumSize;
    /// <summary>
    /// Seconds left before the next beat starts: 0.667 after Init, then 0.65 between beats.
    /// </summary>
    private float		heartAlarm;
    public bool         hasclicked;
    private SpriteRenderer heartRenderer;
    private float		popupDuration;
    /// <summary>
    /// Counts down from popupDuration + 1; when it reaches zero the panel closes to the score
    /// screen.
    /// </summary>
    private float		popupAlarm;
    private Transform   reviveButton;
    private float		relativeScale;
    private bool        reviveStarted;

    public int TimesRevived;
    public int MaxRevives;

    private string levelDuration;
    private float levelTime;

    private float runDuration;

    [SerializeField]
    private UIProgressBar reviveBar;

    private UISprite fillBar;

    private UILabel timeLabel;


    void Start()
    {
        TimesRevived = 0;
        // The upgrade value is rounded to a whole count, e.g. 2.4 becomes 2.
        MaxRevives = Mathf.RoundToInt(GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Revive));
    }

    public void Awake()
    {
        Init();
    }

    public void Init()
    {
        sizeFactor = 1.0f;
        maximumSize = 1.2f;
        heartAlarm = 0.6666667f;
        popupDuration = 3.0f;
        // The extra second gives a four-second window, and reviveBar starts above full for that
        // first second.
        popupAlarm = popupDuration + 1.0f;
        relativeScale = 1.0f;
        reviveButton = gameObject.transform.FindChild("Popup").FindChild("Button_Revive");
        // Init runs from Awake and from every Reset, so each showing puts the game back into
        // GameOver.
        GameController.Instance.SetState(GameController.GameState.GameOver);

        levelTime = GameController.Instance.GetLevelTime();
        // The added second shifts the display, e.g. 59.4 s remaining becomes 60.4 s and shows as
        // 01:00.
        runDuration = GameController.Instance.GetRemainLevelTime() + 1;
        TimeSpan time = TimeSpan.FromSeconds(runDuration);
        // TimeSpan.Minutes only covers 0–59, so any whole hours are not shown.
        levelDuration = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        fillBar = transform.FindChild("Popup/Counter_Time/FillBar").GetComponent<UISprite>();
        fillBar.fillAmount = 0f;
        timeLabel = transform.FindChild("Popup/Counter_Time/Progress").GetComponent<UILabel>();
		GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, popupDuration);

        SetLCounterTime();
    }

    /// <summary>
    /// Reruns Init, clears the beat and revive flags, and rewinds and disables the button tweens so
    /// that ExitPanel can replay them from the start.
    /// </summary>
    public void Reset()
    {
        Init();
        heartbeat = false;
        secondBeat = false;
        reviveStarted = false;
		transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenAlpha>().ResetToBeginning();
		transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenAlpha>().enabled = false;
		transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenScale>().ResetToBeginning();
		transform.FindChild("Popup").FindChild("Button_Revive").GetComponent<TweenScale>().enabled = false;
    }

    public void Update()
    {
        // Once a revive has started, the countdown and the pulse freeze until the panel is closed.
        if (!reviveStarted)
        {
            if (heartAlarm > 0.0f)
                heartAlarm -= 1.0f * Time.deltaTime;
            else
                heartbeat = true;
            if (popupAlarm > 0.0f && !reviveStarted)
                popupAlarm -= 1.0f * Time.deltaTime;
            else
            {
                heartbeat = false;
                GameController.Instance.showMissionResults = true;
                GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, 0.6f);
                PanelsController.Instance.ClosePanel(this);
                GameController.Instance.PopTrackedView();
                if (!GameController.Instance.IsEndlessLevel())
                {
                    PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore, true);
                }
                else
                {
                    PanelsController.Instance.OpenPanel(PanelsController.Instance.Score, true);
                }
            }
            maximumSize = 1.2f;
            // Falls from 4/3 at the start to 1 after one second and to 0 at timeout.
            reviveBar.value = (popupAlarm / popupDuration);
            // One cycle: the scale grows from 1 to 1.2 in about 0.2 s (with sound), shrinks to
            // 1.06, grows back to 1.2 as the silent second beat, then shrinks to 1 and waits 0.65
            // s.
            if (heartbeat)
            {
                // The double beat is finished, so reset everything and schedule the next one.
                if (relativeScale <= 1.0f && sizeFactor < 0.0f)
                {
                    heartbeat = false;
                    secondBeat = false;
                    relativeScale = 1.0f;
                    sizeFactor = 1.0f;
                    heartAlarm = 0.65f;
                }
                else if (relativeScale >= maximumSize && sizeFactor > 0.0f)
                {
                    sizeFactor = -1.0f;
                    if (!secondBeat)
                        GameController.Instance.AudioController.PlaySound(SoundClip.Heartbeat);
                }
                else if (relativeScale <= 1.06f && sizeFactor < 0.0f && !secondBeat)
                {
                    sizeFactor = 1.0f;
                    secondBeat = true;
                }
                else
                {
                    relativeScale += sizeFactor * Time.deltaTime;
                    // While the button is held it shows at 0.9, and the beat continues from that
                    // scale.
                    if (reviveButton.GetComponent< UIButton >().state == UIButtonColor.State.Pressed)
                        relativeScale = 0.9f;
                    reviveButton.localScale = new Vector3(relativeScale, relativeScale, relativeScale);
                }
            }
        }
    }

	/// <summary>
	/// Back in the game scene after this popup closes, restores the in-game HUD unless the level
	/// score panel has taken over.
	/// </summary>
	protected override void SDLPanel_OnClose ()
	{
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game)
		{
			if (!PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
			{
				PanelsController.Instance.MenuHUD.Deactivate();
				PanelsController.Instance.HudPanel.Activate();
				PanelsController.Instance.HudPanel.Enable();
			}
		}
	}

    protected override void SDLPanel_OnOpen()
    {
        hasclicked = false;

           // The view is tracked only if it differs from the last one, so reopening does not log
           // it twice.
           string view = "REVIVE_POPUP";
           if (GameController.Instance.GetLastView() != view)
               GameController.Instance.TrackView(view);

        Reset();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game)
            PanelsController.Instance.HudPanel.Deactivate();
    }

    /// <summary>
    /// Ignored once a revive has been clicked; otherwise it leaves for the matching score panel
    /// like a timeout.
    /// </summary>
    override public void Back()
    {
        if (hasclicked || reviveStarted)
            return;
        heartbeat = false;
        GameController.Instance.showMissionResults = true;
        PanelsController.Instance.ClosePanel(this);

        if (!GameController.Instance.IsEndlessLevel())
        {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore, true);
        }
        else
        {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Score, true);
        }
    }

    /// <summary>
    /// Plays the alpha and scale tweens that Reset rewound and disabled.
    /// </summary>
    public void ExitPanel()
    {
		reviveButton.GetComponent<TweenAlpha>().enabled = true;
		reviveButton.GetComponent<TweenScale>().enabled = true;
    }

    public void Button_Revive()
    {
        float maxDelay = 0.75f;
        // Clicks are rejected during the first 0.25 s of the window, while popupAlarm is still
        // above 3.75.
        if (hasclicked || (popupAlarm > (popupDuration + maxDelay)))
            return;
        // With no hearts, hasclicked stays false and the panel is swapped for the hearts offer.
        if (GameController.Instance.GetHearts() == 0)
        {
            AudioController.Instance.PlaySound(SoundClip.ButtonClick);
            PanelsController.Instance.ClosePanel(this);
            PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Hearts);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers, true);
        }
        else
        {
            hasclicked = true;
            GameController.Instance.DecrementHearts();
            PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
            GameController.Instance.TrackView("INGAME");
			GameController.Instance.CameraController.LerpVignetteAlpha(0.4f, 0.4f);
            // Stops Update's countdown, so the timeout cannot close the panel while the exit
            // tweens play.
            reviveStarted = true;
            ExitPanel();
        }
    }

    public void Revive()
    {
        GameController.Instance.DoRevive();
        TimesRevived++;
        
        PanelsController.Instance.ClosePanel(this);
        GameController.Instance.SetState(GameController.GameState.Game);
    }

    /// <summary>
    /// Endless levels hide the time counter. Otherwise the bar fills by elapsed share, e.g. with a
    /// 120 s level and a runDuration of 30 the fill is 0.75.
    /// </summary>
    public void SetLCounterTime()
    {
        if (GameController.Instance.IsEndlessLevel())
        {
            timeLabel.gameObject.SetActive(false);
        }
        else
        {
            timeLabel.text = levelDuration;
            fillBar.fillAmount = 1 - (runDuration / levelTime);
        }
    }
}
