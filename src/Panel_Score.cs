/*
 * Drives the end-of-run score screen as a chain of ScoreState steps. Opening stops scrolling,
 * stores the old highscore, starts confetti and picks a count-up time from the run distance.
 * Update then advances from Intro to CountMeters and animates the meter label along a curve,
 * showing the new-highscore banner once the count passes the old record. Setstate runs each
 * state's entry action once: ReplaceHighscore animates the plates, CountCoins flies coin sprites
 * to the coin bar, Reward opens the mission score panel, and Finished opens the sidebars and
 * gamepad navigation. The panel's own buttons act only in Finished, and Back skips the count or
 * restarts.
 */
using CoreFramework;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Panel_Score : Panel
{
    #region Variables

    [SerializeField]
    UITweener CountUpMetersTween;
    [SerializeField]
    UITweener IdleMeters;

    /// <summary>
    /// Read in OnOpen before SetPlayerHighscore(-1) runs, so it holds the record from before this
    /// run.
    /// </summary>
    float oldHighscore;

    float endDistance;
    /// <summary>
    /// Elapsed count-up time; OnOpen sets it to -0.5, which delays the count by half a second.
    /// </summary>
    float counter;
    float time;

    /// <summary>
    /// True from OnOpen until SpawnButtons; OnEnable reopens the sidebars only when it is false.
    /// </summary>
    public bool isPlaying;

	UILabel MetersLabel;

    /// <summary>
    /// Ensures CrackHighscore runs once per showing; cleared in OnClose.
    /// </summary>
    bool hasCrackedHighscore;

	bool soundStarted;

    /// <summary>
    /// The last meter value shown, so a tick sound plays only when the number changes.
    /// </summary>
    int oldIntdistance = 0;

    /// <summary>
    /// Throttles tick sounds to at most one every 0.1 s.
    /// </summary>
    float lastTimeCountSoundTriggered = 0f;

    [SerializeField]
    private ShowBuyableCount backstageCounter;
    
    [SerializeField]
    private GPSelectableElement middleButton;

	GameObject ConfettiEmitter;

    #endregion

    #region Replace Highscore

    Transform HighscorePlateNew;
    [SerializeField]
    List<UITweener> HighscorePlateNewTweens;

    Transform HighscorePlateOld;
    [SerializeField]
    List<UITweener> HighscorePlateOldTweens;

    bool skippedHighscore = false;

    Transform newHighscore;

    [SerializeField]
    UITweener newHighscoreLabelIntro;
    [SerializeField]
    UITweener newHighscoreLabelIdle;

    [SerializeField]
    AnimationCurve curve;

    #endregion

    #region Buttons

    [SerializeField]
    UITweener RestartbuttonTween;

    [SerializeField]
    UITweener BackstagebuttonTween;

    #endregion

    public ScoreState scoreState;

    //UI

    UILabel collectedCoins;

	[SerializeField] public Transform coinbar;

    /// <summary>
    /// Runs only while the panel is open. On the first open frame it selects the default gamepad
    /// button and starts the meter count.
    /// </summary>
    void Update()
    {
        if (currentState != States.Opened)
            return;
        if (currentState == States.Opened  && scoreState == ScoreState.Intro)
        {
            PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
            PanelsController.Instance.GamepadController.RefreshHighlight();
            Setstate(ScoreState.CountMeters);
        }

        switch (scoreState)
        {
            case ScoreState.CountMeters:
                Update_CountMeters();
                break;
        }
    }

    #region Utils

    /// <summary>
    /// Setting the current state again does nothing, so each state's entry action runs once per
    /// change.
    /// </summary>
    public void Setstate(ScoreState state)
    {
        if (scoreState != state)
        {
            scoreState = state;
        }
        else
            return;

        switch (scoreState)
        {
            case ScoreState.CountMeters:
                StartCountingMeters ();
                break;
            case ScoreState.ReplaceHighscore:
                ReplaceHighscoreSign ();
                break;
            case ScoreState.CountCoins:
                StartCoroutine(StartReleaseCoins (collectedCoins.text));
                break;
            case ScoreState.Reward:
                PanelsController.Instance.OpenPanel( PanelsController.Instance.EndlessMissionScorePanel );
                break;
            case ScoreState.Finished:
                SpawnButtons();
                break;
        }
    }

    /// <summary>
    /// Waits 0.3 s, lets the coins fly, then pauses 1.5 s before Reward. For example, 3 coins take
    /// 0.3 + 0.6 + 1.5 = 2.4 s. A label of "0" goes straight to Reward.
    /// </summary>
    public IEnumerator StartReleaseCoins(string count)
    {
        if (count == "0")
        {
            Setstate(ScoreState.Reward);
        }
        else
        {
            collectedCoins.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
            collectedCoins.transform.parent.GetComponent<TweenScale>().PlayForward();
            Invoke("StartCountingCoins", 0.5f);
            yield return new WaitForSeconds(0.3f);
            float wait = ReleaseCoins(int.Parse(collectedCoins.text));
            yield return new WaitForSeconds(wait);
            yield return new WaitForSeconds(1.5f);
            Setstate(ScoreState.Reward);
        }
    }

    /// <summary>
    /// Above 100 coins it animates FlyCoin1–5 with 0.03 s spacing; otherwise up to FlyCoin12 with
    /// 0.06 s spacing. It returns 0.2 s per coin, capped at 1 s. For example, a count of 3 gives
    /// delays of 0.26, 0.32 and 0.38 s and returns 0.6.
    /// </summary>
    float ReleaseCoins(int count)
    {
		int c = 1;
		float factor = (count > 100) ? 0.03f : 0.06f;
		while (c < Mathf.Min(count+1, (count > 100)?6:13))
		{
			Transform coin = collectedCoins.transform.parent.FindChild("FlyCoin" + c);
			coin.localScale = Vector3.one;
			TweenPosition move = coin.GetComponent<TweenPosition>();
			// Each coin flies in world space from the coin icon to the coin bar while shrinking
			// from 1.5 to 0.
			move.from = collectedCoins.transform.parent.FindChild("Icon").position;
			move.to = coinbar.position;
			move.duration = 0.5f;
            move.delay = 0.2f + (c * factor);
			move.worldSpace = true;
			move.ResetToBeginning();
            move.PlayForward();

			TweenScale scale = coin.GetComponent<TweenScale>();
			scale.from = Vector3.one * 1.5f;
			scale.to = Vector3.zero;
            scale.delay = 0.2f + (c * factor);
			scale.duration = move.duration;
			scale.ResetToBeginning();
            scale.PlayForward();

			c++;
		}

		Invoke("UpdateCoinLabel",(count > 100)?0.6f:0.5f);

		return Mathf.Min(0.2f * count, 1f);
	}

	void UpdateCoinLabel()
	{
		// Drops any other pending invoke of itself, so the label updates once.
		CancelInvoke("UpdateCoinLabel");
		PanelsController.Instance.MenuHUD.transform.GetComponent<Panel_MenuHUD>().UpdateCoinLabel();
	}

    #endregion

    #region CountMeters

    void StartCountingMeters()
    {
        skippedHighscore = false;
        CountUpMetersTween.PlayForward();
        lastTimeCountSoundTriggered = Time.time;
    }

    /// <summary>
    /// At the end of the count time it hands off to FinishedCountingMeters, which writes the exact
    /// distance. Until then the curve maps the progress (0 to 1) to a share of endDistance.
    /// </summary>
    void Update_CountMeters()
    {
        if (counter < time)
        {
            counter = counter + Time.deltaTime;
			if (counter >= time)
			{
				FinishedCountingMeters();
				return;
			}
			if (CountUpMetersTween.enabled == false)
			{
				CountUpMetersTween.enabled = true;
			}
			int shownMeters = Mathf.RoundToInt(curve.Evaluate(counter / time) * endDistance);
            if (!soundStarted)
            {
                soundStarted = true;
            }

            // A tick needs both a changed value and at least 0.1 s since the last tick.
            if ((Time.time - lastTimeCountSoundTriggered > 0.1f) && shownMeters != oldIntdistance)
            {
                lastTimeCountSoundTriggered = Time.time;
                AudioController.Instance.PlaySound(SoundClip.CounterIncrease);
            }
            MetersLabel.text = shownMeters + "m";
            oldIntdistance = shownMeters;

			// The banner fires the first frame the shown count passes the old record.
			if (shownMeters > oldHighscore)
			{
			    if (hasCrackedHighscore)
			        return;
				CrackHighscore();
			}
		}
	}
    
	void CrackHighscore()
	{
	    hasCrackedHighscore = true;
	    this.newHighscore.gameObject.SetActive(true);
	    AudioController.Instance.PlaySound(SoundClip.CrowdCheer);
	    AudioController.Instance.FadeSound(SoundClip.CrowdAtmo, 0.75f, 0.4f);
	    newHighscoreLabelIntro.PlayForward();
        newHighscoreLabelIdle.PlayForward();
    }

    /// <summary>
    /// Also reached from Skip. It snaps the tween to its end, shows the exact distance, cracks the
    /// record if the count never reached it, and sets counter to time so Update stops counting.
    /// </summary>
    void FinishedCountingMeters()
    {
        CountUpMetersTween.tweenFactor = 1;
		CountUpMetersTween.enabled = false;

		IdleMeters.PlayForward();
        MetersLabel.text = endDistance + "m";

        if (!hasCrackedHighscore && endDistance > oldHighscore)
		    CrackHighscore();

        AudioController.Instance.PlaySound(SoundClip.CounterEnd);
        counter = time;
        Setstate( ScoreState.ReplaceHighscore);
    }

    #endregion

    #region ReplaceHighscore

    /// <summary>
    /// With a new record the plate swap starts after 0.1 s; otherwise it moves straight on to coin
    /// counting with a cheer.
    /// </summary>
    void ReplaceHighscoreSign()
    {
        if (endDistance > oldHighscore)
        {
            Invoke("AnimateHighscore", 0.1f);
        }
        else
        {
            FinishedReplacingHighscoreSign();
            AudioController.Instance.PlaySound(SoundClip.CrowdCheer);
        }
    }

    void AnimateHighscore()
    {
        CancelInvoke("AnimateHighscore");
        hasCrackedHighscore = true;
        HighscorePlateNew.gameObject.SetActive(true);
        PlayTweens(HighscorePlateNewTweens, true);
        PlayTweens(HighscorePlateOldTweens, true);
        AudioController.Instance.PlaySound(SoundClip.HighscoreMedal, null, 0.35f);
    }

    /// <summary>
    /// Works only once, and only while the old-plate tween factor is below 0.2. It jumps the new
    /// plates to the end and the old ones to 0.2, then replays the medal sound at 0.2.
    /// </summary>
    void SkipHighscore()
    {
        if (endDistance > oldHighscore && !skippedHighscore)
        {
            

            if (HighscorePlateOldTweens[0].tweenFactor < .2f)
            {
                PlayTweens(HighscorePlateNewTweens, true);
                PlayTweens(HighscorePlateOldTweens, true);
                skippedHighscore = true;
                foreach (UITweener t in HighscorePlateNewTweens)
                {
                    t.tweenFactor = 1f;
                }
                foreach (UITweener t in HighscorePlateOldTweens)
                {
                    t.tweenFactor = 0.2f;
                }
                AudioController.Instance.StopSound(SoundClip.HighscoreMedal);
                AudioController.Instance.PlaySound(SoundClip.HighscoreMedal, null, 0.2f);
            }
        }
    }

    /// <summary>
    /// The guard ignores calls that arrive outside ReplaceHighscore, so late or repeated calls
    /// cannot advance the chain twice.
    /// </summary>
    public void FinishedReplacingHighscoreSign()
    {
        if (scoreState != ScoreState.ReplaceHighscore)
            return;
        Setstate(ScoreState.CountCoins);
    }
    #endregion

    #region Score

	void StartCountingCoins()
	{
		CancelInvoke("StartCountingCoins");
		PanelsController.Instance.MenuHUD.transform.GetComponent<Panel_MenuHUD>().UpdateCoinLabel();
	}

	public void FinishedCountingCoins()
	{
		if (scoreState != ScoreState.CountCoins)
			return;
		
		Setstate(ScoreState.Reward);
	}
	
	void CheckForRewards()
	{
		CancelInvoke("CheckForRewards");
	}

	/// <summary>
	/// Advances to Finished only from Reward; calls made in any other state are dropped.
	/// </summary>
	public void FinishedRewards()
	{
		CancelInvoke("FinishedRewards");
		
		if (scoreState != ScoreState.Reward)
			return;

		Setstate(ScoreState.Finished);
	}

	/// <summary>
	/// Ends the sequence: opens the sidebars, fades the atmosphere bus and music up over 2 s, and
	/// marks playback done.
	/// </summary>
	public void SpawnButtons()
	{
		if (scoreState != ScoreState.Finished)
			return;
		
        PanelsController.Instance.Score.OpenSideBars();
        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1, 2f, 0f);
        AudioController.Instance.FadeMusic(1f, 2f);
        isPlaying = false;
        RefreshGPNavigation();
	}

	/// <summary>
	/// Reports the run's distance as a 50 m bucket, e.g. 237 m becomes "200-250m", with the level's
	/// name.
	/// </summary>
	void TrackLevel()
	{
		int interval = 50; // range interval
		// round meters down to the interval
		int distance = (GameController.Instance.ScrollController.GetMeters() / interval) * interval;
		string range = distance.ToString() + "-" + (distance + interval).ToString();

		// track achieved range at end of level
		string level = DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode).name;
		GameController.Instance.TrackEvent("LEVEL_RESULT", level, range + "m");
    }

	#endregion

    /// <summary>
    /// When the panel is re-enabled after the sequence has finished, it restores the sidebars and
    /// the last gamepad selection.
    /// </summary>
    protected override void SDLPanel_OnEnable()
    {
        if (scoreState == ScoreState.Finished)
        {
            if (!isPlaying)
            {
                OpenSideBars();
                GPSelectLastElement();
            }
        }
    }

    protected override void SDLPanel_OnDisable()
	{
        CloseSidebars();
    }

    /// <summary>
    /// Sets up a fresh showing. The old highscore must be read before SetPlayerHighscore(-1) stores
    /// this run. Mission end is wrapped in a try, so an exception there is only logged and the rest
    /// of the setup continues.
    /// </summary>
    protected override void SDLPanel_OnOpen()
    {
        if (GameController.Instance.ScrollController.GetScrollSpeed() != 0)
            GameController.Instance.ScrollController.SetScrollSpeed(0f, true, true);

        isPlaying = true;
        GameController.Instance.TrackView("SCORE");
        GameController.Instance.Player.GetComponent<PlayerControl_Default>().FallDown(false);
        SetSideBarsClosed();
        ConfettiEmitter = AssetLoaderSDL.Instance.GetAsset(1012);
		ConfettiEmitter.transform.position = new Vector3(Camera.main.transform.position.x,10,-0.5f);
		ConfettiEmitter.GetComponent<ParticleSystem>().Play();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.Deactivate();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);
        CountUpMetersTween.ResetToBeginning();
        ResetTweens(HighscorePlateNewTweens);
        ResetTweens(HighscorePlateOldTweens);
        newHighscoreLabelIdle.ResetToBeginning();
        newHighscoreLabelIntro.ResetToBeginning();
        Setstate(ScoreState.Intro);
        soundStarted = false;
		GameController.Instance.SetState(GameController.GameState.GameOver);
		GameController.Instance.showMissionResults = false;
		oldHighscore = GameController.Instance.GetPlayerHighscore(-1);
		GameController.Instance.SetPlayerHighscore(-1);

        try
        {
            MissionController.instance.GameEnded();
        }
       	catch(Exception e)
       	{
       		Debug.LogException(e);
       	}

        HOFController.instance.GameEnded();

        counter = - .5f;

        TrackLevel();

        endDistance = GameController.Instance.ScrollController.GetMeters();
        // The count takes longer for longer runs and is capped at 4 s. For example, 0 m gives 1 s,
        // 340 m gives 2.5 s, and 1700 m would give 5.5 s, so it is capped at 4.
        time = Mathf.Lerp(1f, 10f, (-1f) / ((endDistance / 1700f) + 1f) + 1f);
        time = Mathf.Min(time, 4f);
        MetersLabel = transform.Find("Background/Actual Distance").GetComponent<UILabel>();
        MetersLabel.text = 0 + "m";

		HighscorePlateOld = transform.Find("Background/PlateOld_Angle/PlateOld");
		HighscorePlateOld.transform.Find("Result_Slot/Label").GetComponent<UILabel>().text = oldHighscore + "m";
		HighscorePlateNew = transform.Find("Background/PlateNew");
		HighscorePlateNew.transform.Find("Result_Slot/Label").GetComponent<UILabel>().text = endDistance + "m";
		// The new plate stays hidden until AnimateHighscore shows it.
		HighscorePlateNew.gameObject.SetActive(false);
		
		newHighscore = transform.Find("Background/NewHighScore");
        newHighscore.gameObject.SetActive(false);
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        SetSideBarsClosed();
   
        // StartReleaseCoins later parses this label's text as the coin count.
        collectedCoins = transform.Find("Background/Coins/Label").GetComponent<UILabel>();
        collectedCoins.text = GameController.Instance.GetPlayerGameCoins().ToString();
	}

    /// <summary>
    /// Releases the confetti and rewinds the highscore flag, banner and plate tweens so that the
    /// next OnOpen starts clean.
    /// </summary>
    protected override void SDLPanel_OnClose()
    {
        AssetLoaderSDL.Instance.RemoveAsset(ConfettiEmitter, true);

        hasCrackedHighscore = false;
        ConfettiEmitter.GetComponent<ParticleSystem>().Clear();
        ConfettiEmitter.gameObject.SetActive(false);

		if (GetComponentInChildren<ScoreScreenParticleController>() != null)
		{
			GetComponentInChildren<ScoreScreenParticleController>().Reset();
		}

        newHighscoreLabelIntro.ResetToBeginning();
        newHighscoreLabelIdle.ResetToBeginning();

        foreach (UITweener t in HighscorePlateNewTweens)
        {
            t.ResetToBeginning();
        }

        CloseSidebars();

        foreach (UITweener t in HighscorePlateOldTweens)
        {
            t.ResetToBeginning();
        }
    }

    #region UI

    /// <summary>
    /// Only acts during CountMeters: it cancels a pending StartCountingCoins and jumps to the end
    /// of the count.
    /// </summary>
    public void Skip()
    {
        switch (scoreState)
        {
            case ScoreState.CountMeters:
                CancelInvoke("StartCountingCoins");
                FinishedCountingMeters();
                break;
        }
    }

    /// <summary>
    /// Restarts once finished; before that it tries to skip the count.
    /// </summary>
    public override void Back()
    {
        if (scoreState == ScoreState.Finished)
        {
            Button_Restart();
        }
        else
        {
            Skip();
        }
    }

    public void Button_Confirm()
    {
        if (scoreState != ScoreState.Finished)
            return;
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.SetFadeMusic(false);
        GameController.Instance.LoadMenuRoom(false);
    }

    /// <summary>
    /// From the world map it loads the menu room; from anywhere else it loads the world map.
    /// </summary>
    public void Button_Backstage()
    {
        if (scoreState != ScoreState.Finished)
            return;
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Score);

        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
        {
            GameController.Instance.LoadMenuRoom(false);
        }
        else
        {
            GameController.Instance.LoadWorldRoom();
        }
    }

    /// <summary>
    /// Restart goes through Button_Restart's Finished check, while Backstage and Map load their
    /// rooms without checking the state.
    /// </summary>
    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        base.OnNavButtonClicked(buttonType);

        switch (buttonType)
        {
            case NavButtons.ButtonType.Restart:
                Button_Restart();
                break;
            case NavButtons.ButtonType.Backstage:
                GameController.Instance.LoadMenuRoom(false);
                break;
            case NavButtons.ButtonType.Map:
                GameController.Instance.LoadWorldRoom();
                break;
        }
    }

    public void Button_Restart()
    {
        if (scoreState != ScoreState.Finished)
            return;
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.MenuHUD.DisableHud();
		PanelsController.Instance.LoadFadeToBlack();
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Backstage, NavButtons.ButtonType.Restart, NavButtons.ButtonType.Map};
    }

    /// <summary>
    /// Links the gamepad side bars to the middle button's left and right neighbours.
    /// </summary>
    public override void RefreshGPNavigation()
    {
        base.CancelInvoke("RefreshGPNavigation");
        SetGPLeftBar(middleButton.LEFT);
        SetGPRightBar(middleButton.RIGHT);
    }

    #endregion

    #region enums

    /// <summary>
    /// The steps in the order the panel moves through them.
    /// </summary>
    public enum ScoreState
    {
        Intro,
        CountMeters,
        ReplaceHighscore,
        CountCoins,
        Reward,
        Finished
    }

    #endregion
}
