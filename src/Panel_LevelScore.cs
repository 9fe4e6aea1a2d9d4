/*
 * Drives the end-of-level score screen. When the panel opens, Initialize records mission results
 * and the level outcome with GameController, picks the result message, closes the in-game HUD and
 * tutorial, and then starts the SolveStars coroutine. SolveStars plays its steps in order: coins
 * flying to the coin bar, the side bars, the three stars one after another, the result label and
 * optionally the video ad panel. While running is set, the buttons and gamepad handlers ignore
 * input, and the back button calls SolveStarsInstant, which stops the coroutine and jumps to the
 * same end state. The enabled state of the result label marks that the sequence has finished, and
 * the enable and disable hooks check it before reopening or closing the side bars.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_LevelScore : Panel {

    /// <summary>
    /// Target of the flying coins; if it is left unassigned in the inspector, Initialize falls back
    /// to the coin counter inside the menu HUD.
    /// </summary>
    [SerializeField]
    public Transform coinbar;

    // Stars
    private ScoreScreenStar[] stars; // Star Container containing three Stars
    private UILabel levelCompleted;
    private SideBar leftSidebar;
    private SideBar rightSidebar;

    private bool init = false;
    /// <summary>
    /// Set by SolveStars just before it releases the coins, so SolveStarsInstant does not release
    /// them a second time.
    /// </summary>
    private bool realisingStarted;
    /// <summary>
    /// True while the reveal sequence plays, and every button and gamepad handler returns early
    /// while it is set; it is cleared at the end of either SolveStars or SolveStarsInstant.
    /// </summary>
    public bool running;

    [SerializeField]
    private UILabel time;

    private List<string> EffectQueue;
    private int newStarCount;
    private UILabel collectedCoins;

    // Star Animation handling
    void Update()
    {
        // A back press during the reveal skips the animation instead of leaving the screen.
        if (InputController.ButtonBack()) {
            if (running) {
                SolveStarsInstant();
            }
        }
    }

    // Initialize Panel
    private void Initialize() {
        // SDLPanel_OnOpen clears init before calling, so this guard only stops repeated calls
        // within one opening.
        if (init) {
            return;
        }
        foreach (UITweener tween in PanelOpeningTweens) {
            tween.ResetToBeginning();
        }
        levelCompleted = transform.Find("TextOverlay").GetComponent<UILabel>();
        levelCompleted.enabled = false;
        // The stars are looked up as StarSocket 1 to StarSocket 3 and must all exist, since
        // SolveStars indexes them 0 to 2.
        stars = new ScoreScreenStar[3];
        for (int i = 0; i < stars.Length; i++) {
            stars[i] = transform.Find("Widget/UpperPlate/StarSocket " + (i + 1)).GetComponent<ScoreScreenStar>();
            stars[i].Init();
        }

        if (!coinbar) {
            coinbar = PanelsController.Instance.MenuHUD.transform.Find("HUD_Coin Counter");
        }

        levelCompleted.text = "T_LEVEL_COMPLETED";
        levelCompleted.color = Color.white;
        levelCompleted.GetComponent<LocalizedLabel>().Init();

        this.collectedCoins = transform.Find("Widget/Coins/Label").GetComponent<UILabel>();
        // SolveStars and SolveStarsInstant parse this label text back to an integer to decide
        // whether any coins fly.
        this.collectedCoins.text = GameController.Instance.GetPlayerGameCoins().ToString();

        List<Mission> missions = MissionController.instance.GetActiveMissions();

        LevelSaveData lsd = GameController.Instance.GetCurrentLevelData();

        int[] missionAchieved = new int[3];
        newStarCount = 0;

        // A mission slot counts only when the level save data marks it available and the matching
        // active mission reports exactly 100 progress; the active mission list is indexed 0 to 2
        // directly, so it needs at least three entries. A met mission is marked completed, tracked
        // and counted in newStarCount, and its save data ID goes into missionAchieved, where -1
        // means not met.
        for (int i = 0; i < 3; i++) {
            missionAchieved[i] = -1;
            if (lsd.missions[i].priority.availability == true && missions[i] != null && missions[i].GetProgress() == 100) {
                MissionController.instance.MarkAsCompleted(missions[i].GetID());
                missionAchieved[i] = lsd.missions[i].GetID();
                GameController.Instance.TrackEvent("LEVEL", "MISSION_COMPLETE", i + "");
                HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Missions, new object[] { }));
                newStarCount++;
            }
        }

        // Example: missionAchieved {12, -1, 7} becomes {true, false, true} for CompleteLevel.
        bool[] missionsCompletedBool = new bool[missionAchieved.Length];
        for (int i = 0; i < missionAchieved.Length; i++) {
            missionsCompletedBool[i] = (missionAchieved[i] == -1) ? false : true; 
        }        

        // The level counts as won only when the current powerup ID equals 8; TrackLevel and
        // SDLPanel_OnOpened repeat the same test.
        bool win = (GameController.Instance.stateSwitcher.currentPowerupID == 8) ? true : false;
        // True when the next level had not been unlocked yet; it is read before CompleteLevel
        // runs, so it reflects the state before this result is stored.
        bool nextLevelUnlocked = !GameController.Instance.HasUnlockedNextLevel(GameController.Instance.CurrentLevel.code);
        GameController.Instance.CompleteLevel(GameController.Instance.CurrentLevel.code, missionsCompletedBool, win);

        // Cleared for every result; SDLPanel_OnOpened fills it only for a lost, non-tutorial run,
        // so a win shows no time.
        time.text = string.Empty;

        // Three outcomes: a win that unlocks a still-locked level that is not a dead end shows the
        // new-level text, any other win shows the completed text, and a loss shows the try-again
        // text. Both win branches unlock the next level and report a played gig.
        if (win && nextLevelUnlocked && !GameController.Instance.LevelDeadEnd(GameController.Instance.CurrentLevel.code)){
            levelCompleted.text = "T_NEW_LEVEL_UNLOCKED";
            levelCompleted.color = Color.white;
            levelCompleted.GetComponent<LocalizedLabel>().Init();
            GameController.Instance.DoUnlockNextLevel(GameController.Instance.CurrentLevel.code);
            HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.GigPlayed, new object[] { }));
        }
        else if (win) {
            levelCompleted.text = "T_LEVEL_COMPLETED";
            levelCompleted.color = Color.white;
            levelCompleted.GetComponent<LocalizedLabel>().Init();
            GameController.Instance.DoUnlockNextLevel(GameController.Instance.CurrentLevel.code);
            HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.GigPlayed, new object[] { }));
        } else {
            levelCompleted.text = "T_LEVEL_TRYAGAIN";
            levelCompleted.color = Color.white;
            levelCompleted.GetComponent<LocalizedLabel>().Init();
        }

        PanelsController.Instance.MenuHUD.SetOptionsButton(true);

        // The in-game HUD is closed, deactivated and removed from the panel stack; the tutorial
        // panel gets the same treatment only when it is active.
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.gameObject.SetActive(false);
        PanelsController.Instance.RemoveFromStack(PanelsController.Instance.HudPanel);

        if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy) {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);
            PanelsController.Instance.Tutorial.gameObject.SetActive(false);
            PanelsController.Instance.RemoveFromStack(PanelsController.Instance.Tutorial);
        }

        HOFController.instance.GameEnded();

        // Tracking runs after CompleteLevel, and the reveal coroutine starts last, so every label
        // and star is prepared before it runs.
        TrackLevel();
        // Start Coroutine animating the Stars coming in 
        StartCoroutine(SolveStars());
        init = true;
    }

    /// <summary>
    /// Reports the result under LEVEL_RESULT with the level item's name from DB and either win or
    /// lose.
    /// </summary>
    private void TrackLevel() {
        string levelCode = DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode).name;
        string result = (GameController.Instance.stateSwitcher.currentPowerupID == 8) ? "win" : "lose";
        GameController.Instance.TrackEvent("LEVEL_RESULT", levelCode, result);
    }

    // COROUTINE FOR SOLVING STARS AND SHOWING LEVEL COMPLETE TEXT PLUS BARS FOR SCROLLING
    public IEnumerator SolveStars() {
        running = true;
        // The navigation buttons stay blocked until the sequence ends; SolveStarsInstant unblocks
        // them if the sequence is skipped.
        transform.GetComponentInChildren<NavButtons>().BlockInput(true);

        // Default pause between steps; when coins were collected, ReleaseCoins' return value
        // replaces it. Example: 3 coins give min(0.6, 1) = 0.6 s, so the side bars open 0.6 s
        // after the coin burst and the first star 0.6 s after that; with no coins both pauses are
        // 0.8 s.
        float wait = 0.8f;
        realisingStarted = false;
        if (int.Parse(collectedCoins.text) != 0) {
            yield return new WaitForSeconds(wait);
            if (!realisingStarted) {
                realisingStarted = true;
            }
            this.collectedCoins.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
            this.collectedCoins.transform.parent.GetComponent<TweenScale>().PlayForward();
            AudioController.Instance.PlaySound(SoundClip.HighscoreMedal);
            wait = ReleaseCoins(int.Parse(collectedCoins.text));
        }
        yield return new WaitForSeconds(wait);
        // Do not show LevelCompleteText here, wait till the stars are solved
        OpenSideBars();        
        yield return new WaitForSeconds(wait);

        // Each star's SolveStar receives its number, 1 to 3, and returns how long to wait before
        // the next step, so the stars come in one after another.
        wait = stars[0].SolveStar(1);
        yield return new WaitForSeconds(wait);
        wait = stars[1].SolveStar(2);
        yield return new WaitForSeconds(wait);
        wait = stars[2].SolveStar(3);
        // Only three quarters of the last star's time passes before the result label appears.
        yield return new WaitForSeconds(wait * 0.75f);

        levelCompleted.enabled = true;

        // Debug builds always open the video ad panel; the extra wait is the last star's time plus
        // 0.35 s after the label.
        if (GameController.Instance.ShowVideoAdPanel() || Debug.isDebugBuild) {
            yield return new WaitForSeconds(wait + 0.35f);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.VideoAd);
        }

        // The ambient bus and the music fade back to full volume over 2 s at the end of the
        // sequence.
        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1.0f, 2.0f, 0);
        AudioController.Instance.FadeMusic(1.0f, 2.0f);
        running = false;
        transform.GetComponentInChildren<NavButtons>().BlockInput(false);
    }

    public void SolveStarsInstant() {
        // Stops SolveStars wherever it is; an UpdateCoinLabel call already scheduled with Invoke
        // is not a coroutine, so it still fires.
        StopAllCoroutines();
        InputController.blockInputForOneFrame = true;
        // Coins are released here only if the coroutine had not reached its coin step, so they do
        // not fly a second time.
        if (int.Parse(collectedCoins.text) != 0 && !realisingStarted) {
            this.collectedCoins.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
            this.collectedCoins.transform.parent.GetComponent<TweenScale>().PlayForward();
            AudioController.Instance.PlaySound(SoundClip.HighscoreMedal);
            ReleaseCoins(int.Parse(collectedCoins.text));
        }
        // Do not show LevelCompleteText here, wait till the stars are solved
        OpenSideBars();

        // All three stars are solved in the same frame, and their returned wait times are ignored.
        stars[0].SolveStar(1);
        stars[1].SolveStar(2);
        stars[2].SolveStar(3);

        levelCompleted.enabled = true;

        if (GameController.Instance.ShowVideoAdPanel() || Debug.isDebugBuild) {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.VideoAd);
        }

        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1.0f, 2.0f, 0);
        AudioController.Instance.FadeMusic(1.0f, 2.0f);
        running = false;
        transform.GetComponentInChildren<NavButtons>().BlockInput(false);
    }

    /// <summary>
    /// Animates up to 12 fly-coin children (5 when count is over 100) from the coin icon to the
    /// coin bar, staggered by 0.06 s (0.03 s above 100). It also schedules the HUD coin label
    /// update and returns a wait of 0.2 s per coin, capped at 1 s.
    /// </summary>
    float ReleaseCoins(int count) {
        int i = 1;
        float delay = count > 100 ? 0.03f : 0.06f;
        // i runs from 1 while it is below min(count + 1, limit), so children FlyCoin1 up to
        // FlyCoin12 must exist. Example: count 5 flies FlyCoin1 to FlyCoin5 with start delays of
        // 0.26 to 0.50 s; count 150 flies FlyCoin1 to FlyCoin5 with delays of 0.23 to 0.35 s.
        while(i < Mathf.Min(count + 1, count > 100 ? 6 : 13)){
            Transform flyCoin = this.collectedCoins.transform.parent.FindChild("FlyCoin" + i);

            // Scale is reset to one because the previous run's scale tween ends at zero.
            flyCoin.localScale = Vector3.one;

            TweenPosition position = flyCoin.GetComponent<TweenPosition>();
            position.from = this.collectedCoins.transform.parent.FindChild("Icon").position;
            position.to = coinbar.position;
            position.duration = 0.5f;
            position.delay = 0.2f + i * delay;
            position.worldSpace = true;
            position.ResetToBeginning();
            position.PlayForward();

            TweenScale scale = flyCoin.GetComponent<TweenScale>();
            // Each coin starts at 1.5 times its size and shrinks to nothing with the same delay
            // and duration as its flight, so it vanishes as it reaches the coin bar.
            scale.from = Vector3.one * 1.5f;
            scale.to = Vector3.zero;
            scale.delay = 0.2f + i * delay;
            scale.duration = position.duration;
            scale.ResetToBeginning();
            scale.PlayForward();
            i++;
        }
        // The HUD coin label is refreshed after 0.5 s, or after 0.6 s above 100 coins.
        Invoke("UpdateCoinLabel", count > 100 ? 0.6f : 0.5f);
        return Mathf.Min(0.2f * count, 1f);
    }

    private void UpdateCoinLabel() {
        PanelsController.Instance.MenuHUD.UpdateCoinLabel();
    }

    // Pressed button home
    public override void Back() {
        // Leaving is ignored while the reveal runs or a fade is active; otherwise a confirmation
        // popup asks whether to go to the map, and PopupResult receives the answer.
        if (running || PanelsController.Instance.IsFading()) {
            return;
        }
        PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp);
        Panel_Popup pop = ((Panel_Popup)PanelsController.Instance.PopUp);
        pop.Init(PopupResult, galrerel.Language.Get("T_LEAVE_TO_MAP"));
    }

    public void PopupResult(bool result) {
        // The tracked view is popped for both answers, and only a confirmation loads the world map
        // room.
        GameController.Instance.PopTrackedView();
        if (result) {
            GameController.Instance.LoadWorldRoom();
        }
    }

    protected override void SDLPanel_OnOpen() {
        // Scrolling is stopped first if it is still moving, before the panel is stacked and the
        // state becomes GameOver.
        if (GameController.Instance.ScrollController.GetScrollSpeed() != 0) {
            GameController.Instance.ScrollController.SetScrollSpeed(0, true, true);
        }
        AddToStack();
        gameObject.SetActive(true);
        // Clearing init lets Initialize run again for this opening.
        init = false;
        GameController.Instance.TrackView("LEVEL_SCORE");
        GameController.Instance.SetState(GameController.GameState.GameOver);
        Initialize();
    }

    protected override void SDLPanel_OnOpened() {
        PanelOpeningTweens[0].transform.localScale = Vector3.one;
        levelCompleted.transform.localScale = Vector3.one;
        if (GameController.Instance.stateSwitcher.currentPowerupID != 8) { // Only show time in lost game
            if (!GameController.Instance.IsTutorialRun()) {
                // One second is added to the remaining time before formatting; for example, 74.3 s
                // becomes 75.3 s and shows 01:15. Only the minutes and seconds components are
                // used, so any hours would be dropped.
                float spare = GameController.Instance.GetRemainLevelTime() + 1;
                TimeSpan t=TimeSpan.FromSeconds(spare);
                time.text = string.Format("{0:D2}:{1:D2}",t.Minutes,t.Seconds);
            }
        }
    }

    protected override void SDLPanel_OnClose() {
        CloseSidebars();
        GameController.Instance.PopTrackedView();
        // The video ad panel closes along with this panel only when it exists and is active.
        if (PanelsController.Instance.VideoAd && PanelsController.Instance.VideoAd.gameObject.activeInHierarchy) {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.VideoAd);
        }
    }

    protected override void SDLPanel_OnDisable() {
        // if levelscore has been closed unintended (by loading screen) try to close sidebars
        if (levelCompleted && levelCompleted.enabled) {
            CloseSidebars();
        }
    }

    protected override void SDLPanel_OnEnable() {
        // The side bars reopen only when the result label is enabled, which means the reveal had
        // reached its end.
        if (levelCompleted && levelCompleted.enabled) {
            OpenSideBars();
        }
    }

    protected override void SDLPanel_OnOpenAndActive() {
        SetSideBarsClosed();
    }

    public void GPOnDown() {
        if (running) {
            return;
        }
        // MainMenu is checked first, where the play button is selected; otherwise, when the score
        // screen is active, the restart button is selected.
        if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy) {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MainMenu.transform.Find("Button_Play").GetComponent<GPSelectableElement>());
        } else if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy) {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.LevelScore.transform.Find("Button_Restart").GetComponent<GPSelectableElement>());
        }
    }

    public void GPOnLeft() {
        if (running) {
            return;
        }
        if (PanelsController.Instance.MainMenu.gameObject.activeInHierarchy) {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.MainMenu.transform.Find("HUD_Button_Backstage").GetComponent<GPSelectableElement>());
        } else if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy) {
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.LevelScore.transform.Find("HUD_Button_Backstage").GetComponent<GPSelectableElement>());
        }
    }

    public void GPOnRight() {
        if (running) {
            return;
        }
    }

    public void Button_WorldMap() {
        if (running) {
            return;
        }
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        GameController.Instance.LoadWorldRoom();
    }
    public void Button_Restart() {
        if (running) {
            return;
        }
        // Restart also waits out any fade, and it disables this panel and the HUD before the load
        // fade begins.
        if (PanelsController.Instance.IsFading()) {
            return;
        }
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.LevelScore.Disable();
        PanelsController.Instance.MenuHUD.DisableHud();
        // Start Loading (and Fading)
        PanelsController.Instance.LoadFadeToBlack();
    }

    public void Button_Backstage() {
        if (running) {
            return;
        }
        // The current scene is saved as lastScene before the menu room is loaded.
        GameController.Instance.lastScene = GameController.Instance.sceneLoaded;
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        GameController.Instance.LoadMenuRoom(false);
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType) {
        if (running) {
            return;
        }
        // The base handler runs first, and each button method repeats the running check.
        base.OnNavButtonClicked(buttonType);
        switch (buttonType) {
            case NavButtons.ButtonType.Restart:
                Button_Restart();
                break;
            case NavButtons.ButtonType.Backstage:
                Button_Backstage();
                break;
            case NavButtons.ButtonType.Map:
                Button_WorldMap();
                break;
        }
    }
    public override NavButtons.ButtonType[] GetNavBarButtons() {
        return new NavButtons.ButtonType[] {NavButtons.ButtonType.Restart, NavButtons.ButtonType.Backstage, NavButtons.ButtonType.Map};
    }

    public override void RefreshGPNavigation() {
        this.SetGPLeftBar(navButtons[2]); // "Backstage button in Score Screen"
        this.SetGPRightBar(navButtons[6]); // Map
    }
}
