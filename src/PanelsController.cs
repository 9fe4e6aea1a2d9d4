/*
 * Coordinates the game's UI panels through a list used as a stack. The last entry is the top
 * panel: it is enabled while lower panels are disabled unless the panels above allow them, and a
 * shared inactivity overlay sits just beneath it. OpenPanel and ClosePanel push or pop entries and
 * call Open or Close on the panels, optionally deferred with Invoke. Screen fades share the fields
 * From, To, OnTop, Origin and FadeMode: a Fade or Load method records them and starts the Fade
 * tween, and FullyFaded reads FadeMode to choose which swap to carry out, so those fields must be
 * set before it runs. Init picks the opening panels by loaded scene index, and SetButtonSprite
 * swaps navigation button sprites by level completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds references to all of the different panels that can pop up
/// Panels should be organized as a stack, pushing windows to the front as they are opened
/// Holds references to different menu controllers
/// Handles closing, opening, and animating panels
/// </summary>
public class PanelsController : MonoBehaviour {
    /// <summary>
    /// Assigned unconditionally in Awake, so the last instance to wake becomes the one that other
    /// classes, such as RemoveAdsPopupController, reach panels through.
    /// </summary>
    public static PanelsController Instance = null;
    [SerializeField] public GamePadMenuController GamepadController;
    [SerializeField] bool SkipIntro = false;
    [SerializeField] UIPanel InactivityPanel;
    [SerializeField] UITweener Fade;
    [SerializeField] UITweener Unfade;
    [SerializeField] GameObject Logo;
    [SerializeField] public Panel_EndlessMissionScore EndlessMissionScorePanel;
    [SerializeField] public DebugWindow debugWindow;
    [SerializeField] public Panel MoreGames;
    [SerializeField] public Panel Intro;
    [SerializeField] public Panel_IngameMenu MainMenu;
    [SerializeField] public Panel_HUD HudPanel;
    [SerializeField] public Panel_CharacterCustomization CharacterCustomization;
    [SerializeField] public Panel HallOfFame;
    [SerializeField] public Panel_Backstage Backstage;
    [SerializeField] public Panel_MenuHUD MenuHUD;
    [SerializeField] public Panel_Pause PausePanel;
    [SerializeField] public Panel OptionsInMenu;
    [SerializeField] public Panel InfoPanel;
    [SerializeField] public Panel InfoMenu;
    [SerializeField] public Panel QuitPanel;
    [SerializeField] public Panel_Revive Revive;
    [SerializeField] public Panel_Score Score;
    [SerializeField] public Panel_LevelScore LevelScore;
    [SerializeField] public Panel_GameOver GameOver;
    [SerializeField] public Panel Consumables;
    [SerializeField] public Panel_Customization Customization;
    [SerializeField] public Panel_InApp InApp;
    [SerializeField] public Panel_Upgrade Upgrade;
    [SerializeField] public Panel PopUp;
    [SerializeField] public Panel_Tutorial Tutorial;
    [SerializeField] public Panel_Analytics Analytics;
    [SerializeField] public Panel_RateMe RateMe;
    [SerializeField] public Panel_LikeFacebook Facebook;
    [SerializeField] public Panel_Colorization Colorization;
    [SerializeField] public Panel_LevelSelection LevelSelection;
    [SerializeField] public Panel_MapMissions MapMissions;
    [SerializeField] public Panel_Airport Airport;
    [SerializeField] public CountdownEffect CountdownEffect;
    [SerializeField] public Panel_VideoAd VideoAd;
    [SerializeField] public Panel_Daily Daily;
    [SerializeField] public Panel Sale;
    [SerializeField] public Panel_MiniGameUI MiniGameUI;
    [SerializeField] public Panel_Introduction IntroductionPanel;
    [SerializeField] public Panel_Offers Offers;
    [SerializeField] public Panel_RemoveAds RemoveAdsPopups;
    [SerializeField] public GameObject SnappedViewOverlay;
    [SerializeField] public Panel HoldOn;
    /// <summary>
    /// Selects the branch FullyFaded takes. Reset restarts the run, Callback notifies From,
    /// Minigame does nothing, and FadeOpen, FadeClose and Backstage unfade and swap panels.
    /// </summary>
    public enum FadingMode { FadeOpen, FadeClose, Backstage, Callback, Reset, Minigame }

    //Organizer
    public List<Panel> PanelStack;

    //Transitions
    private Panel From;
    /// <summary>
    /// From, To, OnTop and Origin hold the pending transition between a Fade call and FullyFaded. A
    /// second fade started before FullyFaded overwrites them.
    /// </summary>
    private Panel To;
    private FadingMode FadeMode;
    /// <summary>
    /// The fade methods tint this sprite with the color they are given.
    /// </summary>
    private UI2DSprite Overlay;
    private bool OnTop = false;

    //lateclick stuff
    private bool backTriggered = false;

    //HUD
    public bool CountingDown;
    private Panel_Backstage.TransitionTarget Origin;

    void Awake() {
        // Set before Init runs, because Init and the panels it opens refer to Instance.
        Instance = this;
        if (debugWindow)
            debugWindow.Init();
        else
            Debug.LogError("DebugWindow reference is null");

        // GetComponentInChildren also checks this GameObject itself, not only its children.
        Overlay = GetComponentInChildren<UI2DSprite>();

        if (PanelStack == null)
            PanelStack = new List<Panel>();

        Init();
    }

    void Update() {
        // Cleared each frame so TriggerBack acts at most once per frame; two back inputs in the
        // same frame pop only one panel.
        backTriggered = false;
    }

    public void Restart() {
        Init(true);
    }

    public void SetOverlay(bool set, int depth = -1) {
        // The depth is applied even when the overlay is being hidden, so a hide call resets it to
        // -1 by default.
        InactivityPanel.depth = depth;
        if (set) {
            InactivityPanel.gameObject.SetActive(true);
        }
        else {
            InactivityPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only scene indices 3, 4 and 5 open panels here; any other scene just resets CountingDown and
    /// refreshes gamepad icons. The staggered delays (0.05, 0.10, 0.2, 0.21 s) fix the order in
    /// which panels open and are stacked. For example, in scene 5 with an active mission, MenuHUD
    /// opens off the stack at 0.05 s and MainMenu is pushed on top at 0.10 s.
    /// </summary>
    private void Init(bool reset = false) {
        if (PanelStack == null)
            PanelStack = new List<Panel>();

        if (Application.loadedLevel == 3) {
            Unfade.ResetToBeginning();
            Customization.PreloadItems();
            // FadeReverse plays the Unfade tween 0.4 s after the scene starts.
            Invoke("FadeReverse", 0.4f);
            if (!GameController.Instance.GetCharacterCustomization()) {
                OpenPanel(Backstage, true, 0.05f);
            }
            else {
                ClosePanel(Backstage);
                OpenPanel(CharacterCustomization, true, 0.05f);
            }
        }

        else if (Application.loadedLevel == 4) {
            OpenPanel(MenuHUD, true, 0.05f);
        }

        else if (Application.loadedLevel == 5) {
            if (GameController.Instance.GetCharacterCustomization())
                GameController.Instance.LoadMenuRoom(false);

            List<Mission> activeMissions = MissionController.instance.GetActiveMissions();
            bool activeMissionExists = false;

            // The active list may hold null slots, and any single non-null entry counts as an
            // active mission.
            foreach (Mission mission in activeMissions) {
                if (mission != null)
                    activeMissionExists = true;
            }

            // HudPanel is removed from the stack explicitly, because ClosePanel never removes
            // HudPanel itself.
            ClosePanel(HudPanel);
            RemoveFromStack(HudPanel);

            // With an active mission outside the tutorial run, the menu HUD and main menu are
            // shown. Otherwise the game HUD, main menu and tutorial are shown.
            if (activeMissionExists && !GameController.Instance.IsTutorialRun()) {
                OpenPanel(MenuHUD, false, 0.05f);
                OpenPanel(MainMenu, true, 0.10f);
                MainMenu.UnHide();
            }
            else {
                ClosePanel(MenuHUD);
                OpenPanel(HudPanel, false);
                OpenPanel(MainMenu, true, 0.2f);
                OpenPanel(Tutorial, false);
                Tutorial.UnHide();
            }

            // Mathf.RoundToInt rounds halves to the even integer, so an upgrade value of 2.5 gives
            // 2 revives and 3.5 gives 4.
            Revive.MaxRevives = Mathf.RoundToInt(GameController.Instance.GetUpgradeValue(
                GameController.Upgradeable.Revive));

            // A stored -1 opens the Analytics panel at 0.21 s, after the other openers, and hides
            // the menu HUD 0.01 s later.
            if (GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled == -1) {
                OpenPanel(Analytics, true, 0.21f);
                MenuHUD.Invoke("DisableHud", 0.22f);
            }

            // fade from Black stuff
            Unfade.ResetToBeginning();
            // After a Restart the unfade waits 0.7 s and the ATMO bus is faded up. A first load
            // waits 0.4 s and starts the crowd atmosphere clip instead.
            if (reset) {
                Invoke("LoadUnfadeFromBlack", 0.7f);
                FadeAtmo();
            }
            else {
                Invoke("LoadUnfadeFromBlack", 0.4f);
                AudioController.Instance.PlaySound(SoundClip.CrowdAtmo, null, 0.4f, -1f);
            }

            MainMenu.RefreshShownButtons();
            AudioController.Instance.FadeMusic(1f, 0.1f);
        }

        CountingDown = false;
        StartCoroutine(RefreshGPIcons());
    }

    /// <summary>
    /// Swaps MenuHUD and HudPanel when exactly one of them is active in the hierarchy. If both or
    /// neither are active, both are closed.
    /// </summary>
    public void ChangeHUD() {
        if (MenuHUD.gameObject.activeInHierarchy && !HudPanel.gameObject.activeInHierarchy) {
            ClosePanel(MenuHUD);
            OpenPanel(HudPanel);
        }
        else if (!MenuHUD.gameObject.activeInHierarchy && HudPanel.gameObject.activeInHierarchy) {
            ClosePanel(HudPanel);
            OpenPanel(MenuHUD);
        }
        else {
            ClosePanel(HudPanel);
            ClosePanel(MenuHUD);
        }
    }

    /// <summary>
    /// A null panel returns early, with a warning only in debug builds. A delay of 0 or less stacks
    /// and opens the panel at once. A positive delay defers both through Invoke on the panel
    /// itself, using the panel's own AddToStack and Open. Gamepad default selection is scheduled
    /// with the same delay, but only when a gamepad is connected and a joystick ID is set.
    /// </summary>
    public void OpenPanel(Panel panel, bool addToStack = true, float invoke = 0) {
        if (panel == null) {
            if (Debug.isDebugBuild)
                Debug.LogWarning("Panel to be opened is null!");
            return;
        }
        if (invoke <= 0) {
            if (addToStack)
                AddToStack(panel);
            panel.Open();
        }
        else {
            if (addToStack)
                panel.Invoke("AddToStack", invoke);
            panel.Invoke("Open", invoke);
        }

        if (InputController.gamepadConnected && InputController.ActiveJoystickID > -1) {
            panel.Invoke("GPSelectDefaultElement", invoke);
        }   
        StartCoroutine(RefreshGPIcons());
    }

    public void ClosePanel(Panel panel) {
        // HudPanel is never popped here, so callers that need it off the stack must call
        // RemoveFromStack themselves, as Init does.
        if (panel != HudPanel && panel != null)
            RemoveFromStack(panel);

        panel.Close();
    }

    #region Panel Stack managing

    /// <summary>
    /// Returns null both for an empty stack and when the top entry is disabled, so callers cannot
    /// tell these cases apart.
    /// </summary>
    public Panel getTopPanel() {
        if (PanelStack.Count == 0)
            return null;

        if (PanelStack[PanelStack.Count - 1].IsEnabled)
            return PanelStack[PanelStack.Count - 1];
        else
            return null;
    }

    public void TriggerBack() {
        if (PanelStack.Count == 0 || backTriggered) return;

        // Back goes to the top panel only while it is enabled and no countdown is running. During
        // a countdown the countdown is ended instead.
        if (PanelStack[PanelStack.Count - 1].IsEnabled && !Instance.CountingDown)
            PanelStack[PanelStack.Count - 1].Back();
        else if (Instance.CountingDown) {
            UIEffectsController.Instance.EndCountdown();
        }

        backTriggered = true;
    }

    /// <summary>
    /// Re-adding a panel already in the stack does not move it to the top. RefreshPanels still runs
    /// either way.
    /// </summary>
    public void AddToStack(Panel panel) {
        if (PanelStack.Find(x => x == panel) == null)
            PanelStack.Add(panel);
        RefreshPanels();
    }

    public void RemoveFromStack(Panel panel) {
        // The removed panel is re-enabled because RefreshPanels may have disabled it while it sat
        // under another panel, and it is no longer managed by the stack.
        if (PanelStack.Find(x => x == panel) != null) {
            PanelStack.Remove(panel);
            panel.Enable();
        }
        RefreshPanels();
    }

    /// <summary>
    /// Runs three passes. First, every panel but the top is disabled. Second, walking down from the
    /// top, each lower panel is re-enabled while the panel above it has DisableLowerPanels false,
    /// stopping at the first one that is true. For example, in stack [A, B, C] where C allows it
    /// and B does not, C and B end up enabled and A stays disabled. Third, the overlay is placed.
    /// An empty stack leaves everything untouched.
    /// </summary>
    public void RefreshPanels() {
        if (PanelStack.Count > 0) {
            foreach (Panel panel in PanelStack) {
                if (panel != PanelStack[PanelStack.Count - 1])
                    panel.Disable();
                else
                    panel.Enable();
            }

            for (int i = PanelStack.Count - 1; i > 0; i--) {
                if (!PanelStack[i].DisableLowerPanels)
                    PanelStack[i - 1].Enable();
                else
                    break;
            }

            if (PanelStack.Count > 1) {
                // With VideoAd on top, the overlay is left exactly as it was.
                if (VideoAd && (getTopPanel() == VideoAd)) return;

                // A full-screen top panel hides the overlay. In the minigame with InApp on top,
                // the overlay sits one below MenuHUD's depth. Otherwise it sits one below the top
                // panel, so a top depth of 20 gives an overlay depth of 19.
                if (PanelStack[PanelStack.Count - 1].FullScreenPanel)
                    SetOverlay(false, -1);
                else if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame
                    && getTopPanel() == InApp) {
                    SetOverlay(true, MenuHUD.GetDepth() - 1);
                }
                else {
                    SetOverlay(true, PanelStack[PanelStack.Count - 1].GetComponent<UIPanel>().depth - 1);
                }
            }
            else
                SetOverlay(false, -1);
        }
    }

    IEnumerator RefreshGPIcons() {
        // This wait is longer than the panel-opening delays Init uses (at most 0.21 s), so icon
        // targets refresh after those panels have opened.
        yield return new WaitForSeconds(0.23f);
        if (GPIconController.Instance != null) {
            GPIconController.Instance.RefreshTargets();
        }
    }

    /// <summary>
    /// Sorts ascending by depth, so the panel with the highest depth becomes the top. RefreshPanels
    /// is not called, so enable states and the overlay keep their old values until the next push or
    /// pop.
    /// </summary>
    public void RefreshStackOrder() {
        PanelStack.Sort(delegate (Panel t1, Panel t2) {
            return t1.GetDepth().CompareTo(t2.GetDepth());
        });
    }

    public void ClearPanels() {
        // Pops from the top, deactivating each panel first. RemoveFromStack then re-enables it and
        // refreshes the stack after every pop.
        while (PanelStack.Count > 0) {
            PanelStack[PanelStack.Count - 1].Deactivate();
            RemoveFromStack(PanelStack[PanelStack.Count - 1]);
        }
    }

    public bool PanelIsInStack(Panel panel) {
        return PanelStack.Find(x => x == panel) != null;
    }

    #endregion

    #region Fading
    public void ResumeMusic() {
        if (GameController.Instance.AudioController) {
            GameController.Instance.AudioController.ResumeMusic();
        }
    }

    public void SwitchMusic() {
        if (GameController.Instance.AudioController) {
            GameController.Instance.AudioController.PlayNextClip();
        }
    }

    public void FadeAtmo() {
        if (GameController.Instance.AudioController) {
            AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1f, 0.1f, 0f);
        }
    }

    public void LoadFadeToBlack() {
        // Cancels any delayed call queued by the timed overload, so a direct call does not fire a
        // second time later.
        CancelInvoke("LoadFadeToBlack");
        FadeMode = FadingMode.Reset;
        Logo.SetActive(true);
        Fade.ResetToBeginning();
        Fade.PlayForward();
    }

    public void LoadMinigameFadeToBlack() {
        CancelInvoke("LoadMinigameFadeToBlack");
        FadeMode = FadingMode.Minigame;
        Logo.SetActive(true);
        Fade.ResetToBeginning();
        Fade.PlayForward();
    }

    /// <summary>
    /// With minigame true, the minigame variant runs, whose FullyFaded branch does nothing.
    /// </summary>
    public void LoadFadeToBlack(float time, bool minigame = false) {
        if (minigame) {
            Invoke("LoadMinigameFadeToBlack", time);
        }
        else {
            Invoke("LoadFadeToBlack", time);
        }

    }

    public void LoadUnfadeFromBlack() {
        CancelInvoke("LoadUnfadeFromBlack");
        AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 1f, 0.1f, 0f);
        // The unfade also sets Reset, so a FullyFaded that arrives afterwards takes the restart
        // branch.
        FadeMode = FadingMode.Reset;
        Unfade.ResetToBeginning();
        Unfade.PlayForward();
    }

    public void LoadUnfadeFromBlack(float time) {
        Invoke("LoadUnfadeFromBlack", time);
    }

    /// <summary>
    /// FullyFaded later calls CallbackFadeFinished on the receiver. The overlay color is set after
    /// StartFading.
    /// </summary>
    public void CallbackFade(Panel receiver, Color fadeColor) {
        CancelInvoke("CallbackFade");
        FadeMode = FadingMode.Callback;
        Logo.SetActive(false);
        From = receiver;
        StartFading();
        Overlay.color = fadeColor;
    }

    /// <summary>
    /// With onTop false, FullyFaded clears the whole stack before opening To. A delay of exactly 0
    /// starts the fade immediately; any other value defers it.
    /// </summary>
    public void FadeToPanel(Panel from, Panel to, Color fadeColor, bool onTop = true, float delay = 0) {
        CancelInvoke("FadeToPanel");
        FadeMode = FadingMode.FadeOpen;
        Logo.SetActive(false);
        Overlay.color = fadeColor;
        From = from;
        To = to;
        OnTop = onTop;
        if (delay == 0)
            StartFading();
        else
            Invoke("StartFading", delay);
    }

    /// <summary>
    /// Tweens the main camera from its current position to 2 units lower in z and 1 unit higher in
    /// y than the object named "Player". No fade fields are involved.
    /// </summary>
    public void FadeToPlayer() {
        TweenPosition cameraTween = Camera.main.GetComponent<TweenPosition>();
        CancelInvoke("FadeToPlayer");
        cameraTween.from = Camera.main.transform.position;
        cameraTween.to = GameObject.Find("Player").transform.position;
        cameraTween.to.z -= 2;
        ++cameraTween.to.y;
        cameraTween.ResetToBeginning();
        cameraTween.PlayForward();
    }
    /// <summary>
    /// FullyFaded pops this panel and reactivates whatever is then on top.
    /// </summary>
    public void FadeClosePanel(Panel from, Color fadeColor, float delay = 0) {
        CancelInvoke("FadeClosePanel");
        FadeMode = FadingMode.FadeClose;
        Logo.SetActive(false);
        Overlay.color = fadeColor;
        From = from;
        if (delay == 0)
            StartFading();
        else
            Invoke("StartFading", delay);
    }

    /// <summary>
    /// Origin is handed to Backstage in FullyFaded and decides whether From stays in the stack.
    /// </summary>
    public void FadeToBackstage(Panel from, Color fadeColor,
        Panel_Backstage.TransitionTarget origin, float delay = 0) {
        CancelInvoke("FadeToBackstage");
        FadeMode = FadingMode.Backstage;
        Logo.SetActive(false);
        Overlay.color = fadeColor;
        Origin = origin;
        From = from;
        if (delay == 0)
            StartFading();
        else
            Invoke("StartFading", delay);
    }

    public bool IsFading() {
        // Reports true for any nonzero alpha on the fade panel, including a fully black screen,
        // not only while the fade is moving.
        return Fade.gameObject.GetComponent<UIPanel>().alpha != 0;
    }

    private void StartFading() {
        CancelInvoke("StartFading");
        Logo.SetActive(false);
        Fade.ResetToBeginning();
        Fade.PlayForward();
        // From is disabled at the start of the fade, so it takes no input while the screen
        // darkens.
        From.Disable();
    }

    public void FadeReverse() {
        CancelInvoke("FadeReverse");
        Logo.SetActive(false);
        Unfade.ResetToBeginning();
        Unfade.PlayForward();
    }

    /// <summary>
    /// In Reset mode the tween factor is pinned at 1 to hold the black screen. Any visible score
    /// panels are closed and deactivated, the HUD is reopened, and the restart is started after
    /// 0.05 s. The later AddToStack finds HudPanel already stacked by OpenPanel and only refreshes.
    /// </summary>
    public void FullyFaded() {
        CancelInvoke("FullyFaded");
        if (FadeMode == FadingMode.Reset) {
            Logo.SetActive(true);
            Fade.tweenFactor = 1;
            if (Instance.Score != null && Instance.Score.gameObject.activeInHierarchy) {
                Instance.ClosePanel(Instance.Score);
                Instance.Score.Deactivate();
            }
            if (Instance.LevelScore != null && Instance.LevelScore.gameObject.activeInHierarchy) {
                Instance.ClosePanel(Instance.LevelScore);
                Instance.LevelScore.Deactivate();
            }
            Instance.OpenPanel(Instance.HudPanel, true);
            Instance.AddToStack(Instance.HudPanel);
            GameController.Instance.CameraController.LerpVignetteAlpha(0.4f, 0f);
            StartCoroutine(GameController.Instance.RestartDelayed(0.05f));
        }

        else if (FadeMode == FadingMode.Callback) {
            
            From.CallbackFadeFinished();
        }

        else if (FadeMode == FadingMode.Minigame) {

        }

        else {
            Unfade.ResetToBeginning();
            Unfade.PlayForward();
            switch (FadeMode) {
                case FadingMode.Backstage:
                    // From is popped unless the backstage is entered from the main menu, in which
                    // case it stays in the stack beneath Backstage.
                    Instance.Backstage.OpenBackStageFrom(Origin);
                    From.Deactivate();
                    if (Origin != Panel_Backstage.TransitionTarget.Mainmenu)
                        RemoveFromStack(From);
                    AddToStack(Backstage);
                    break;
                case FadingMode.FadeOpen:
                    // Deactivates From, then opens To either on top of the existing stack or, when
                    // OnTop is false, after clearing the stack.
                    From.Deactivate();
                    if (!OnTop)
                        ClearPanels();
                    Instance.OpenPanel(To);
                    break;
                case FadingMode.FadeClose:
                    From.Deactivate();
                    RemoveFromStack(From);
                    // After From is popped, the new top is both activated and enabled, since it
                    // may have been disabled while From covered it.
                    if (PanelStack.Count >= 1) {
                        PanelStack[PanelStack.Count - 1].Activate();
                        PanelStack[PanelStack.Count - 1].Enable();
                    }
                    break;
            }
        }

    }
    #endregion

    /// <summary>
    /// The completed flag depends on the scene. On the world map it comes from the active level's
    /// save data, and in the menu from the current level data. In the game it is also true when the
    /// player's level-end control is enabled. In any other scene it is false. Sprites are
    /// reassigned only when they differ, so gamepad selection changes only on an actual swap, and
    /// the top panel always reselects its last element at the end.
    /// </summary>
    public void SetButtonSprite(NavButtons.ButtonType btn, UIButton btnbtn) {
        bool completed = false;
        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap && WorldMapController.Instance.GetActiveLevel() != null) {
            completed = WorldMapController.Instance.GetActiveLevel().GetComponent<WorldMapLevel>().levelSaveData.completed;
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Menu) {
            completed = GameController.Instance.GetCurrentLevelData().completed;
        }
        else if (GameController.Instance.sceneLoaded == GameController.Scenes.Game) {
            completed = GameController.Instance.GetCurrentLevelData().completed || GameController.Instance.Player.GetComponent<PlayerControl_LevelEnd>().enabled;
        }

        GPSelectableElement buttonElement = btnbtn.GetComponent<GPSelectableElement>();
        if (buttonElement == null) {
            buttonElement = btnbtn.GetComponentInChildren<GPSelectableElement>();
        }

        if (btn == NavButtons.ButtonType.Map) {
            // The map button gets the 04 sprites only when the level is completed, the scene is
            // not the menu and the game has started. Every other case falls back to the 03
            // sprites.
            if (completed && GameController.Instance.sceneLoaded != GameController.Scenes.Menu
                && GameController.Instance.GetGameStarted()) {
                if (btnbtn.normalSprite != "spr_ButtonMapStandard04") {
                    btnbtn.normalSprite = "spr_ButtonMapStandard04";
                    btnbtn.pressedSprite = "spr_ButtonMapPressed04";

                    if (buttonElement != null && getTopPanel() != null) {
                        getTopPanel().DefaultSelectedButton = buttonElement;
                    }
                }
            }
            else {
                if (btnbtn.normalSprite != "spr_ButtonMapStandard03") {
                    btnbtn.normalSprite = "spr_ButtonMapStandard03";
                    btnbtn.pressedSprite = "spr_ButtonMapPressed03";                
                }
            }
        }
        else if (btn == NavButtons.ButtonType.Play) {
            if (completed) {
                if (btnbtn.normalSprite != "spr_ButtonPlayStandard01") {
                    btnbtn.normalSprite = "spr_ButtonPlayStandard01";
                    btnbtn.pressedSprite = "spr_ButtonPlayPressed01";
                    // On the world map, a completed level moves the default and last selection to
                    // the left neighbour of the play button.
                    if (buttonElement != null && getTopPanel() != null && GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
                        getTopPanel().DefaultSelectedButton = buttonElement.LEFT;
                        getTopPanel().LastSelectedElement = buttonElement.LEFT;
                    }                 
                }
            }
            else {
                if (btnbtn.normalSprite != "spr_ButtonPlayStandard03") {
                    btnbtn.normalSprite = "spr_ButtonPlayStandard03";
                    btnbtn.pressedSprite = "spr_ButtonPlayPressed03";
                    if (buttonElement != null && getTopPanel() != null) {
                        getTopPanel().DefaultSelectedButton = buttonElement;
                        getTopPanel().LastSelectedElement = buttonElement;
                    }
                }
            }
        }
        else if (btn == NavButtons.ButtonType.Restart) {
            if (completed) {
                if (btnbtn.normalSprite != "spr_ButtonRestartStandard01") {
                    btnbtn.normalSprite = "spr_ButtonRestartStandard01";
                    btnbtn.pressedSprite = "spr_ButtonRestartPressed01";
                }
            }
            else {
                if (btnbtn.normalSprite != "spr_ButtonRestartStandard03") {
                    btnbtn.normalSprite = "spr_ButtonRestartStandard03";
                    btnbtn.pressedSprite = "spr_ButtonRestartPressed03";
                    if (buttonElement != null && getTopPanel() != null) {
                        getTopPanel().DefaultSelectedButton = buttonElement;
                        getTopPanel().LastSelectedElement = buttonElement;
                    }
                }
            }
        }
        if (getTopPanel() != null) {
            getTopPanel().GPSelectLastElement();
        }
    }

    public bool HUDSelectable() {
        return false;
    }
}
