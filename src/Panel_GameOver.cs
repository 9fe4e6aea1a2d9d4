/*
 * Plays the game-over tally: a time bar fills to show how much of the level was used, the run's
 * coins count up with up to five coins flying to the coin bar, and then the three exit buttons
 * appear. The state field drives Update: Wait and End do nothing, while Time and Coins both
 * advance the coin count and the bar. Once finished is set, only the rotating shine keeps moving.
 * InScreen starts the tally by moving to Time, and the state becomes Coins when the bar reaches
 * its target. SpawnButtons ends the tally, and Skip jumps the bar and the coin label to their
 * final values.
 */
using UnityEngine;

public class Panel_GameOver : Panel
{

	[SerializeField] Transform ButtonBackstage,ButtonRestart, ButtonWorldmap, Shine, coinbar;

	UIProgressBar timeBar;
	UILabel timeLabel,coinLabel;
	string levelDuration;

	/// <summary>
	/// fcoins counts down from coins as a float so the label can rise smoothly; levelTime and
	/// remainingTime are read from GameController in Init.
	/// </summary>
	float levelTime, remainingTime, fcoins;
    int coins;

	bool finished;

	/// <summary>
	/// coinAmount is the step between flying coins and nextAmount the next threshold; a coinAmount
	/// of -1 stops further flying coins.
	/// </summary>
	int coinAmount,nextAmount;



	public enum states
	{
		Wait,
		Coins,
		Time,
		Skip,
		End
	}
	public states state;


	// Use this for initialization
	void Start () 
	{



	}

	void Init ()
	{
		this.finished = false;	

		state = states.Wait;

        coins = GameController.Instance.GetPlayerGameCoins();
		fcoins = coins;
        // Integer division by 5: 23 coins give a step of 4 and thresholds 4, 8, 12, 16 and 20,
        // which fly FlyCoin1 to FlyCoin5.
        coinAmount = Mathf.FloorToInt(coins / 5);
        nextAmount = coinAmount;

		

		levelTime = GameController.Instance.GetLevelTime ();
		remainingTime = GameController.Instance.GetRemainLevelTime ();

		timeBar = transform.FindChild ("Progressbar").GetComponent<UIProgressBar> ();
		timeBar.value = 0.0f;

		System.TimeSpan t = System.TimeSpan.FromSeconds (levelTime);
		// The full level length is shown first as minutes and seconds, e.g. 95 s shows 01:35.
		levelDuration = string.Format ("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
		timeLabel = transform.FindChild ("Progressbar").FindChild ("Progress").GetComponent<UILabel> ();
		timeLabel.text =levelDuration;

		coinLabel = transform.FindChild ("Coins").FindChild ("Label").GetComponent<UILabel> ();
		coinLabel.text ="0";

		PanelsController.Instance.MenuHUD.SetOptionsButton (true);


	}

	// Update is called once per frame
	void Update ()
	{
		// The shine turns 10 degrees per second even after the tally has finished.
		Shine.Rotate (Vector3.forward * Time.deltaTime * 10.0f);

		if (finished || state == states.Wait || state == states.End)
			return;

		if (state == states.Coins || state == states.Time)
        {
            if (fcoins > 0f && coins > 0)
            {
                if (coins <= 15)
                    fcoins -= Mathf.Max(coins * Time.deltaTime, 30f * Time.deltaTime);
                else
                    fcoins -= coins * Time.deltaTime;
                fcoins = Mathf.Max(fcoins, 0f);

                // Rounding fcoins up keeps the shown count below the total until fcoins reaches
                // exactly 0.
                int counterCoins = coins - Mathf.CeilToInt(fcoins);
                coinLabel.text = counterCoins.ToString();

                // With 1 to 4 coins the step and the threshold are 0, so FlyCoin1 flies on the
                // first frame and the step becomes -1. A step of 1 also flies just one coin. An
                // index of 6 or more plays no flying coin.
                if (counterCoins >= nextAmount && coinAmount > -1)
                {
                
                
                    int index = 1;
                    if(coinAmount > 0)
                        index = Mathf.FloorToInt(nextAmount/coinAmount);
                    if (index < 6)
                    {

                        AudioController.Instance.PlaySound(SoundClip.CoinCollect);

                        transform.FindChild("Coins").FindChild("FlyCoin" + index).localScale = Vector3.one;
                        TweenPosition tween = transform.FindChild("Coins").FindChild("FlyCoin" + index).GetComponent<TweenPosition>();
                        tween.from = transform.FindChild("Coins").FindChild("Icon").position;
                        tween.to = coinbar.position;
                        tween.duration = 0.5f;
                        tween.worldSpace = true;
                        tween.ResetToBeginning();
                        tween.PlayForward();
                        TweenScale scale = transform.FindChild("Coins").FindChild("FlyCoin" + index).GetComponent<TweenScale>();
                        scale.from = Vector3.one;
                        scale.to = Vector3.zero;
                        scale.delay = 0.2f;
                        scale.duration = tween.duration - scale.delay;
                        scale.ResetToBeginning();
                        scale.PlayForward();
                    }
                    if (coinAmount > 1)
                        nextAmount += coinAmount;
                    else
                        coinAmount = -1;
                    UpdateCoinLabel();

                }
            }else if (coins == 0 && state == states.Coins && !IsInvoking("SpawnButtons"))
            {
                // With zero coins there is nothing to count. Once the time bar is done, SpawnButtons
                // is invoked a single time.
                Invoke("SpawnButtons", 0.25f);
            }

            // The target is the used share of the level, 1 - remaining / levelTime, and the bar
            // grows by 0.02 × levelTime per second. For 90 s with 30 s left, the target is 0.667
            // and is reached in about 0.37 s. The label shows the time left at the bar's position
            // and stops updating once it would drop below remainingTime.
            if (timeBar.value < 1f - (remainingTime) / levelTime)
            {
                timeBar.value += Time.deltaTime * 0.02f * levelTime;
                if (Mathf.CeilToInt(levelTime - levelTime * timeBar.value) >= remainingTime)
                {
                    System.TimeSpan t = System.TimeSpan.FromSeconds(Mathf.CeilToInt(levelTime - levelTime * timeBar.value));
                    timeLabel.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
                }
            }
            else
            {
                // Once the bar reaches its target, CountCoins sets Coins; this branch runs again
                // on each later frame in that state.
                state = states.Wait;
                CountCoins();
            }
        }


	}
    /// <summary>
    /// Back input is ignored on this panel.
    /// </summary>
    public override void Back()
    {
        //Do nothing	
    }
    #region panel methods
    protected override void SDLPanel_OnOpen ()
	{

        Init();
		GameController.Instance.SetState (GameController.GameState.GameOver);

		// The HUD is closed only when the game scene is loaded; the exit buttons stay hidden until
		// SpawnButtons shows them.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game) {
			PanelsController.Instance.ClosePanel (PanelsController.Instance.HudPanel);
		}
		ButtonBackstage.gameObject.SetActive (false);
		ButtonWorldmap.gameObject.SetActive (false);
		ButtonRestart.gameObject.SetActive (false);
	}


	protected override void SDLPanel_OnClose ()
	{
		
	}
	#endregion

	/// <summary>
	/// Shows the three buttons, replays their scale tweens after 0.3 s and selects Restart for
	/// gamepad input. Setting End and finished stops the tally in Update.
	/// </summary>
	public void SpawnButtons()
	{


		ButtonBackstage.gameObject.SetActive (true);
		ButtonRestart.gameObject.SetActive (true);
		ButtonWorldmap.gameObject.SetActive (true);

		TweenScale tween1 = ButtonBackstage.GetComponent<TweenScale> ();
		TweenScale tween2 = ButtonRestart.GetComponent<TweenScale> ();
		TweenScale tween3 = ButtonWorldmap.GetComponent<TweenScale> ();

		tween1.ResetToBeginning ();
		tween2.ResetToBeginning ();
		tween3.ResetToBeginning ();

		tween1.delay = 0.0f;
		tween2.delay = 0.0f;
		tween3.delay = 0.0f;

		tween1.Invoke ("PlayForward", 0.3f);
		tween2.Invoke ("PlayForward", 0.3f);
		tween3.Invoke ("PlayForward", 0.3f);

		Invoke ("ShowMissions", 0.3f);

		DefaultSelectedButton = ButtonRestart.GetComponent<GPSelectableElement>();
		PanelsController.Instance.GamepadController.SelectElement(ButtonRestart.GetComponent<GPSelectableElement>());


		state = states.End;
		finished = true;

	}

	public void InScreen()
	{
		// Starts the tally by moving from Wait to Time.
		StartCounting ();
	}


	void ShowMissions()
	{
	}

	void StartCounting()
	{
        AudioController.Instance.PlaySound(SoundClip.RopeSwing);
		state = states.Time;
	}

	void CountCoins ()
	{
		state = states.Coins;
	}

	void UpdateCoinLabel ()
	{
		PanelsController.Instance.MenuHUD.UpdateCoinLabel ();

	}

	public bool HasFinished()
	{
		return this.finished;
	}

	public void FinishedCounting()
	{
        // In the Skip state the buttons appear at once; otherwise they appear after 0.5 s.
        if (state != states.Skip)
        {
            Invoke("SpawnButtons", 0.5f);
        }
        else
            SpawnButtons();
            
        

    }

    #region GAMEPAD
    public void GPOnDown()
    {
        // Selects the main menu's play button if that menu is active, otherwise Restart on the
        // game-over panel if it is active.
        if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MainMenu.transform.Find("Button_Play").GetComponent<GPSelectableElement>());
        }
        else if (PanelsController.Instance.GameOver.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.GameOver.transform.Find("Button_Restart").GetComponent<GPSelectableElement>());
        }
    }
    public void GPOnLeft()
    {
        if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MainMenu.transform.Find("HUD_Button_Backstage").GetComponent<GPSelectableElement>());
        }
        else if (PanelsController.Instance.GameOver.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.GameOver.transform.Find("HUD_Button_Backstage").GetComponent<GPSelectableElement>());
        }
    }
    public void GPOnRight()
    {
               

    }
    #endregion

    /// <summary>
    /// Recursion advances Wait to Time to Coins, so one call from Wait ends in End with the bar and
    /// the coin label at their final values. The time label shows levelTime minus remainingTime
    /// rounded up; 90 and 25.4 give 65 s, shown as 01:05. It does not set finished or show the
    /// buttons.
    /// </summary>
    public void Skip()
	{
        switch(state)
        {
            case states.Wait:
                state = states.Time;
                Skip();
                break;
            case states.Time:
                timeBar.value = 1f - ((remainingTime) / levelTime);
                System.TimeSpan t = System.TimeSpan.FromSeconds(Mathf.CeilToInt(levelTime - remainingTime));
                timeLabel.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
                state = states.Coins;
                Skip();
                break;
            case states.Coins:
                coinLabel.text = coins.ToString();
                state = states.Skip;
                PanelsController.Instance.MenuHUD.FinishCounting();
                state = states.End;
                break;
        }


	}

	public void Button_Backstage()
	{
		// The current scene is stored before the menu room is loaded.
		GameController.Instance.lastScene = GameController.Instance.sceneLoaded;		
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.GameOver);
		GameController.Instance.LoadMenuRoom(false);
	}

	public void Button_Restart()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.GameOver);
		PanelsController.Instance.MenuHUD.DisableHud ();
        PanelsController.Instance.LoadFadeToBlack ();
    }

	public void Button_Worldmap()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.GameOver);
		// Resets the HUD's last-run check before fading out and loading the world room.
		PanelsController.Instance.MenuHUD.ResetLastRunCheck();
		PanelsController.Instance.MenuHUD.DisableHud ();
		PanelsController.Instance.LoadFadeToBlack ();
        GameController.Instance.LoadWorldRoom();
	}

}
