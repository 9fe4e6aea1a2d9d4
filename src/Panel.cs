/*
 * Abstract base for UI panels, plus two concrete panels. Open and Close reset both tween lists,
 * set currentState to Opening or Closing, call the matching SDLPanel_ hook and play the tweens.
 * The longest tween's onFinished then calls LastOpeningTweenHasFinished or
 * LastClosingTweenHasFinished, which set Opened or Closed, and closing ends in Deactivate. Enable
 * and Disable switch the child colliders, and Enable schedules SetMenuHud when this panel is the
 * top of PanelsController's stack. The GP methods pick the element the gamepad controller selects,
 * falling back to DefaultSelectedButton.
 */
using System.Collections.Generic;
using galrerel;
using UnityEngine;

/* ******************************************** Panel ******************************************************/

public abstract class Panel : MonoBehaviour
{
    /// <summary>
    /// Fallback target for the GP selection methods when the more specific element is null or
    /// rejected.
    /// </summary>
    [SerializeField]
    public GPSelectableElement DefaultSelectedButton;
    [SerializeField]
    public GPSelectableElement LastSelectedElement;
    /// <summary>
    /// GPSetLastElement updates this only for elements under this panel's transform;
    /// SelectLastChildElement uses it.
    /// </summary>
    [SerializeField]
    protected GPSelectableElement LastSelectedChildElement;
    /// <summary>
    /// Holds the child element that was last before the newest GPSetLastElement call.
    /// </summary>
    [SerializeField]
    protected GPSelectableElement PreviousSelectedElement;
    /// <summary>
    /// The four SelectedButtonFrom fields are optional. When null, the Play ones fall back to the
    /// default element and the Back ones to the last child element.
    /// </summary>
    [SerializeField]
    protected GPSelectableElement SelectedButtonFromPlayUp;
    [SerializeField]
    protected GPSelectableElement SelectedButtonFromPlayLeft;
    [SerializeField]
    protected GPSelectableElement SelectedButtonFromBackRight;
    [SerializeField]
    protected GPSelectableElement SelectedButtonFromBackUp;
    [SerializeField]
    public bool DisableLowerPanels = false;
    [SerializeField]
    public bool ShowMenuHud = false;

    [SerializeField]
    public bool FullScreenPanel = false;

    [SerializeField]
    public bool DisableMenuHud = false;
    [SerializeField]
    public bool DisableCoinCounter = false;
    [SerializeField]
    public bool RemoveMenuHud = false;
    [SerializeField]
    public string MenuTitle;
    [SerializeField]
    public bool Menu_OptionsButtonAvailable;
    [SerializeField]
    public bool Menu_PlayButtonAvailable;
    [SerializeField]
    public bool Menu_BackstageButtonAvailable;
    [SerializeField]
    public bool Menu_BackButtonAvailable;
    [SerializeField]
    public bool useMissionsButtonForHud;
    [SerializeField]
    protected List<UITweener> PanelOpeningTweens;
    [SerializeField]
    protected List<UITweener> PanelClosingTweens;
    /// <summary>
    /// Filled by LoadCollider; Enable sets it back to null after use.
    /// </summary>
    protected Collider[] colliders;
    public bool IsEnabled = false;
    public bool sidebarsOpen = false;

    #region TYPES
    /// <summary>
    /// Opening and Closing make a repeated Open or Close return early. The finish callbacks act
    /// only from the matching transitional state.
    /// </summary>
    public enum States
    {
        Opened = 0,
        Closed = 1,
        Opening = 2,
        Closing = 3
    }
    #endregion
    public States currentState = States.Closed;

    public GPSelectableElement[] navButtons = new GPSelectableElement[9];
    /// <summary>
    /// SetGPLeftBar and SetGPRightBar link a button with the elements stored in leftBar and
    /// rightBar.
    /// </summary>
    public GPSelectableElement[] rightBar = new GPSelectableElement[3];
    public GPSelectableElement[] leftBar = new GPSelectableElement[3];

    #region OVERIDABLE METHODS
    // can be overridden by child-classes:

    protected virtual void SDLPanel_OnEnable()
    {
    }

    protected virtual void SDLPanel_OnDisable()
    {
    }

    /// <summary>
    /// Open calls this after the state becomes Opening and before Activate, so the GameObject may
    /// still be inactive.
    /// </summary>
    protected virtual void SDLPanel_OnOpen()
    {
    }

    /// <summary>
    /// Activate calls this right after the GameObject is set active.
    /// </summary>
    protected virtual void SDLPanel_OnOpenAndActive()
    {
    }

    /// <summary>
    /// Close calls this before the state changes to Closing.
    /// </summary>
    protected virtual void SDLPanel_OnClose()
    {
    }

    /// <summary>
    /// Called when the opening tweens finish, or at once from Open when there are none.
    /// </summary>
    protected virtual void SDLPanel_OnOpened()
    {
    }

    /// <summary>
    /// Deactivate calls this just before the GameObject is hidden.
    /// </summary>
    protected virtual void SDLPanel_OnClosed()
    {
    }
    #endregion

    #region NORMAL METHODS
    protected void LoadCollider()
    {
        colliders = null;
        // Colliders on inactive children are not included, since inactive objects are skipped by
        // default.
        colliders = GetComponentsInChildren<Collider>();
    }

    public void GPSelectDefaultElement()
    {
        // Cancelling first keeps a pending Invoke of this method from firing again after a direct
        // call.
        CancelInvoke("GPSelectDefaultElement");
        if (DefaultSelectedButton != null)
        {
            PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
        }
    }

    public void GPSetLastElement(GPSelectableElement el)
    {
        // The previous value comes from LastSelectedChildElement, not LastSelectedElement, so
        // PreviousSelectedElement follows this panel's child elements.
        PreviousSelectedElement = LastSelectedChildElement;
        LastSelectedElement = el;
        if (el != null)
        {
            if (el.transform.IsChildOf(this.transform))
            {
                LastSelectedChildElement = el;
            }
        }
    }

    public void GPSelectLastElement()
    {
        CancelInvoke("GPSelectLastElement");
        if (LastSelectedElement != null)
        {
            if (LastSelectedElement.gameObject.activeInHierarchy)
            {
                // By precedence this reads as (a WorldMapButton and this is MenuHUD) or not a
                // WorldMapButton, so only MenuHUD restores world map buttons.
                if (LastSelectedElement.GetComponent<WorldMapButton>() && this == PanelsController.Instance.MenuHUD || !LastSelectedElement.GetComponent<WorldMapButton>())
                {
                    // The listed panels never restore the last element; they fall through to the
                    // default element.
                    if (this != PanelsController.Instance.HallOfFame &&
                        this != PanelsController.Instance.RemoveAdsPopups &&
                        this != PanelsController.Instance.MainMenu &&
                        this != PanelsController.Instance.LevelScore &&
                        this != PanelsController.Instance.Score &&
                        this != PanelsController.Instance.VideoAd &&
                        this != PanelsController.Instance.MapMissions)
                    {
                        PanelsController.Instance.GamepadController.SelectElement(LastSelectedElement);
                        return;
                    }
                }
            }
        }
        GPSelectDefaultElement();
    }

    public void GPSelectPreviousElement()
    {
        CancelInvoke("GPSelectPreviousElement");
        if (PreviousSelectedElement != null)
        {
            if (PreviousSelectedElement.gameObject.activeInHierarchy)
            {
                // A WorldMapButton is restored only while fewer than two panels are on the stack;
                // other elements only need to be active.
                if (PreviousSelectedElement.GetComponent<WorldMapButton>() && PanelsController.Instance.PanelStack.Count < 2 || !PreviousSelectedElement.GetComponent<WorldMapButton>())
                {
                    if (this != PanelsController.Instance.HallOfFame)
                    {
                        PanelsController.Instance.GamepadController.SelectElement(PreviousSelectedElement);
                        return;
                    }
                }
            }
        }
        GPSelectDefaultElement();
    }

    public void GPSelectButtonFromPlayUp()
    {
        if (SelectedButtonFromPlayUp != null)
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromPlayUp);
        else
            GPSelectDefaultElement();
    }

    public void GPSelectButtonFromPlayLeft()
    {
        if (SelectedButtonFromPlayLeft != null)
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromPlayLeft);
        else
            GPSelectDefaultElement();
    }

    public void GPSelectButtonFromBackRight()
    {
        if (SelectedButtonFromBackRight != null)
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromBackRight);
        else
            SelectLastChildElement();
    }

    public virtual void GPSelectButtonFromBackUp()
    {
        if (SelectedButtonFromBackUp != null)
            PanelsController.Instance.GamepadController.SelectElement(SelectedButtonFromBackUp);
        else
            SelectLastChildElement();
    }

    public void OpenSideBars()
    {
        if (sidebarsOpen) return;

        Transform leftBar = transform.Find("LeftBar");
        Transform rightBar = transform.Find("RightBar");
        Transform navBar = transform.Find("NavButtons");

        // sidebarsOpen becomes true when at least one bar is active. With none active it stays
        // false, so a later call tries again.
        if (leftBar && leftBar.gameObject.activeInHierarchy || rightBar && rightBar.gameObject.activeInHierarchy || navBar && navBar.gameObject.activeInHierarchy)
        {
            sidebarsOpen = true;
        }

        if (rightBar && rightBar.gameObject.activeInHierarchy)
        {
            rightBar.GetComponent<SideBar>().Expand();
        }

        if (leftBar && leftBar.gameObject.activeInHierarchy)
        {
            leftBar.GetComponent<SideBar>().Expand();
        }

        if (navBar && navBar.gameObject.activeInHierarchy)
        {
            navBar.GetComponent<NavButtons>().Expand();
        }
    }


    public void ActivateSidebars(bool activate)
    {
        Transform leftBar = transform.Find("LeftBar");
        Transform rightBar = transform.Find("RightBar");

        // Both LeftBar and RightBar children must exist here, because neither is checked for null.
        leftBar.gameObject.SetActive(activate);
        rightBar.gameObject.SetActive(activate);
    }

    public void UpdateBackstageButton()
    {
        Transform backstage = transform.Find("NavButtons/NavButtons_BG/Buttons/Button_Backstage");

        backstage.FindChild("ShoppingCounter").GetComponent<ShowBuyableCount>().UpdateCount(-1);
    }

    public void CloseSidebars()
    {
        // Returns early when already closed, so the close tweens are not restarted.
        if (!sidebarsOpen) return;
        sidebarsOpen = false;

        Transform leftBar = transform.Find("LeftBar");
        Transform rightBar = transform.Find("RightBar");
        Transform navBar = transform.Find("NavButtons");

        if (leftBar && leftBar.gameObject.activeInHierarchy) leftBar.GetComponent<SideBar>().Close(false);

        if (rightBar && rightBar.gameObject.activeInHierarchy) rightBar.GetComponent<SideBar>().Close(false);

        if (navBar && navBar.gameObject.activeInHierarchy) navBar.GetComponent<NavButtons>().Close(false);
    }

    public void SetSideBarsClosed()
    {
        // Unlike CloseSidebars, this runs whatever the flag says and snaps each active bar shut
        // without animation.
        sidebarsOpen = false;

        Transform leftBar = transform.Find("LeftBar");
        Transform rightBar = transform.Find("RightBar");
        Transform navBar = transform.Find("NavButtons");

        if (leftBar && leftBar.gameObject.activeInHierarchy) leftBar.GetComponent<SideBar>().Close(true);

        if (rightBar && rightBar.gameObject.activeInHierarchy) rightBar.GetComponent<SideBar>().Close(true);

        if (navBar && navBar.gameObject.activeInHierarchy) navBar.GetComponent<NavButtons>().Close(true);
    }

    public void Enable()
    {
        // Enable has no early return, so a second call runs the hook again and schedules another
        // SetMenuHud.
        LoadCollider();


        IsEnabled = true;
        foreach (Collider collider in colliders)
        {
            collider.enabled = true;
        }
        colliders = null;

        SDLPanel_OnEnable();

        // Only the last entry of PanelsController.PanelStack, the top panel, updates the menu HUD
        // and the gamepad selection. An empty stack skips this.
        if (PanelsController.Instance.PanelStack.Count != 0 &&
            this == PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 1])
        {
            if (this == PanelsController.Instance.Customization)
            {
                // Customization waits 0.15 s and other panels 0.05 s. Invoke calls the method by
                // name, so SetMenuHud must keep that name.
                Invoke("SetMenuHud", 0.15f);
            }
            else
            {
                if (this == PanelsController.Instance.HudPanel)
                {
                    // The HUD panel returns here while Revive is shown and unclicked or a score
                    // panel is active. That skips both the menu HUD update and the selection
                    // below.
                    if (PanelsController.Instance.Revive.gameObject.activeSelf && !PanelsController.Instance.Revive.hasclicked || PanelsController.Instance.LevelScore.gameObject.activeInHierarchy || PanelsController.Instance.Score.gameObject.activeInHierarchy)
                        return;
                }
                Invoke("SetMenuHud", 0.05f);
            }

            // Panels without nav buttons, marked by the default single Null entry, restore the
            // last selected element right away.
            if (GetNavBarButtons().Length == 1 && GetNavBarButtons()[0] == NavButtons.ButtonType.Null)
            {
                GPSelectLastElement();
            }
        }
    }

    public virtual void CallbackFadeFinished()
    { }

    public virtual void CallbackUnFadeFinished()
    { }

    public virtual void SetMenuHud()
    {
        // Cancelling first means a direct call also drops a pending delayed call from Enable.
        CancelInvoke("SetMenuHud");
        // Nothing changes while the loaded scene index is 1.
        if (Application.loadedLevel == 1)
            return;

        if (this == PanelsController.Instance.MenuHUD)
        {
            if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
            {
                // The MenuHUD panel itself sets only a title from the current tour, with fixed
                // flags, and only in the world map scene.
                PanelsController.Instance.MenuHUD.SetMenuHud
                (
                    true,
                    Language.Get(WorldMapController.Instance.GetTourTitel()),
                    true,
                    false,
                    true,
                    false,
                    false,
                    false,
                    false
                );
            }
        }
        else
        {
            if (ShowMenuHud)
            {
                PanelsController.Instance.MenuHUD.SetMenuHud
                (
                    true,
                    MenuTitle,
                    Menu_OptionsButtonAvailable,
                    Menu_PlayButtonAvailable,
                    Menu_BackstageButtonAvailable,
                    Menu_BackButtonAvailable,
                    DisableMenuHud,
                    DisableCoinCounter,
                    useMissionsButtonForHud
                );
            }
            else
            {
                // When neither ShowMenuHud nor RemoveMenuHud is set, the HUD is left as it is.
                if (RemoveMenuHud)
                {
                    PanelsController.Instance.MenuHUD.SetMenuHud
                    (
                        false,
                        MenuTitle, 
                        Menu_OptionsButtonAvailable,
                        Menu_PlayButtonAvailable,
                        Menu_BackstageButtonAvailable,
                        Menu_BackButtonAvailable,
                        DisableMenuHud,
                        DisableCoinCounter,
                        useMissionsButtonForHud
                    );
                }
            }
            // This runs after either branch above, so DisableMenuHud hides the HUD even if
            // ShowMenuHud just set it up. Close enables it again.
            if (DisableMenuHud)
            {
                PanelsController.Instance.MenuHUD.DisableHud();
            }

        }
    }

    public void AddToStack()
    {
        PanelsController.Instance.AddToStack(this);
    }

    public void Disable()
    {
        // Unlike Enable, Disable does nothing on a panel that is already disabled.
        if (!IsEnabled) return;

        IsEnabled = false;

        LoadCollider();
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }

        SDLPanel_OnDisable();
    }

    public void Open()
    {
        // A second Open during opening is ignored. Open while Closing or Opened restarts the
        // opening.
        if (this.currentState == States.Opening)
        {
            return;
        }

        // Both lists are stopped first, so a half-played close does not run alongside the open
        // tweens.
        ResetTweens(PanelOpeningTweens);
        ResetTweens(PanelClosingTweens);

        currentState = States.Opening;

        SDLPanel_OnOpen();

        if (PanelOpeningTweens.Count == 0)
        {
            // With no tweens, the panel is marked Opened at once, before it is activated and
            // enabled below.
            LastOpeningTweenHasFinished();
        }
        else
        {
            PlayTweens(PanelOpeningTweens);
        }

        Activate();
        Enable();
    }


    public virtual void Close()
    {
        if (currentState == States.Closing)
        {
            return;
        }

        ResetTweens(PanelOpeningTweens);
        ResetTweens(PanelClosingTweens);

        // The hook runs while the state is still the old one, so it can see whether the panel was
        // Opened or Opening.
        SDLPanel_OnClose();

        currentState = States.Closing;

        if (DisableMenuHud)
        {
            PanelsController.Instance.MenuHUD.EnableHud();
        }

        if (PanelClosingTweens.Count == 0)
        {
            // With no closing tweens, the panel is deactivated at once.
            LastClosingTweenHasFinished();
        }
        else
        {
            // Direction is true here as well. PlayTweens tells the closing list apart by reference
            // and attaches the closing callback.
            PlayTweens(PanelClosingTweens, true);
        }

    }

    public void Activate()
    {
        this.gameObject.SetActive(true);
        SDLPanel_OnOpenAndActive();
    }


    public void Deactivate()
    {
        SDLPanel_OnClosed();

        // Set here as well because Deactivate is public and can run without the closing callback.
        this.currentState = States.Closed;

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Open and Close call this only when the list's Count is above zero.
    /// </summary>
    protected void PlayTweens(List<UITweener> tweens, bool direction = true)
    {
        bool noeventsexist = false;

        UITweener longestTween = null;

        foreach (UITweener tween in tweens)
        {

            if (longestTween == null)
            {
                longestTween = tween;
            }
            else if (longestTween.duration < tween.duration)
            {
                longestTween = tween;
            }

            if (tween.onFinished.Count > 0)
            { noeventsexist = true; }

            if (direction)
            {
                // Setting the direction before ResetToBeginning makes the reset go to that
                // direction's start, so each tween restarts from its beginning instead of
                // resuming.
                tween.tweenFactor = 0.5f;
                tween.PlayForward();
                tween.ResetToBeginning();
                tween.enabled = true;
                tween.PlayForward();

            }
            else
            {
                tween.tweenFactor = 0.5f;
                tween.enabled = false;
                tween.PlayReverse();
                tween.ResetToBeginning();
                tween.enabled = true;
                tween.PlayReverse();

            }

        }
        // The finish callback is attached only when no tween in the list already has onFinished
        // handlers. It replaces the handler list of the longest tween, so it fires once the whole
        // animation is done. For example, with durations 0.2 and 0.5 it goes on the 0.5 tween.
        if (!noeventsexist)
        {
            List<EventDelegate> delegates = new List<EventDelegate>();

            EventDelegate eventDelegate;
            if (direction && tweens != PanelClosingTweens)
            {
                eventDelegate = new EventDelegate(this, "LastOpeningTweenHasFinished");
            }
            else
            {
                eventDelegate = new EventDelegate(this, "LastClosingTweenHasFinished");
            }

            delegates.Add(eventDelegate);
            longestTween.onFinished = delegates;
        }

    }

    protected void SetTweensOnFinish(List<UITweener> tweens)
    {
        foreach (UITweener tween in tweens)
        {
            tween.tweenFactor = 1f;
        }
    }

    protected void ResetTweens(List<UITweener> tweens)
    {
        foreach (UITweener tween in tweens)
        {
            // Disabling stops the tween from updating until PlayTweens enables it again.
            tween.enabled = false;
            tween.tweenFactor = 0.5f;
        }
    }

    public virtual void LastOpeningTweenHasFinished()
    {
        // A late callback, such as one from an open tween after Close began, is ignored because
        // the state is no longer Opening.
        if (currentState != States.Opening)
        {
            return;
        }

        currentState = States.Opened;

        foreach (UIButton button in this.GetComponentsInChildren<UIButton>())
        {
            // Buttons with a tween target have their colour state set back to Normal.
            if (button.tweenTarget != null)
            {
                button.state = UIButtonColor.State.Normal;
            }
        }

        SDLPanel_OnOpened();
    }

    public virtual void LastClosingTweenHasFinished()
    {
        if (currentState != States.Closing)
        {
            return;
        }

        currentState = States.Closed;

        Deactivate();
    }

    public abstract void Back();

    // To be overridden by panels

    public virtual void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    { }

    public virtual NavButtons.ButtonType[] GetNavBarButtons()
    {
        // Enable checks for this single Null entry to treat the panel as having no nav buttons.
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Null };
    }

    public virtual void RefreshGPNavigation()
    {
    }

    public void SetGPLeftBar(GPSelectableElement btn)
    {
        // With the default three slots, btn's LEFT becomes the first left element, and every
        // non-null left element gets btn as its RIGHT.
        if (leftBar.Length > 1)
        {
            btn.LEFT = leftBar[0];
        }
        foreach (GPSelectableElement element in leftBar)
        {
            if (element != null)
            {
                element.RIGHT = btn;
            }
        }
    }

    public void SetGPRightBar(GPSelectableElement btn)
    {
        // The right bar links btn to index 1, the middle of three slots, and only when the array
        // has more than two entries.
        if (rightBar.Length > 2)
        {
            btn.RIGHT = rightBar[1];
        }
        foreach (GPSelectableElement element in rightBar)
        {
            if (element != null)
            {
                element.LEFT = btn;
            }
        }
    }

    public int GetDepth()
    {
        // Panels without a UIPanel return a fallback value instead of a depth.
        if (GetComponent<UIPanel>() != null)
        {
            return GetComponent<UIPanel>().depth;

        }
        else
        {
            return -Mathf.RoundToInt(float.PositiveInfinity);
        }
    }



    public void SelectDefaultHUDElement()
    {
        // Passes gamepad focus to the VideoAd panel when it is active, not closing, and not this
        // panel.
        if (PanelsController.Instance.VideoAd && PanelsController.Instance.VideoAd.gameObject.activeInHierarchy
            && !PanelsController.Instance.VideoAd.IsClosing() && this != PanelsController.Instance.VideoAd)
        {
            PanelsController.Instance.VideoAd.GPEnterVideoAd();
        }
    }

    public virtual void SelectLastChildElement()
    {
        // Hall of Fame scrolling is unblocked before focus returns to it.
        if (this == PanelsController.Instance.HallOfFame)
        {
            ((Panel_HallOfFame)PanelsController.Instance.HallOfFame).BlockScrolling(false);
        }

        if (LastSelectedChildElement != null)
        {
            PanelsController.Instance.GamepadController.SelectElement(LastSelectedChildElement);
        }
        else
        {
            GPSelectDefaultElement();
        }
    }
    #endregion
}

/* ******************************************** Panel_Airport **********************************************/

public class Panel_Airport : Panel
{
    #region SERIALIZED PRIVATE FIELDS

    [SerializeField]
    private List<UITweener> PanelFoldTweens;

    [SerializeField]
    private List<UITweener> PanelUnfoldTweens;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private UILabel starAmount;

    [SerializeField]
    private UISprite flag;

    [SerializeField]
    private UIButton buttonFly;

    [SerializeField]
    private Color starColor;
    #endregion


    #region PRIVATE FIELDS

    private TweenScale tweenScale;

    WorldMapContinent targetContinent;

    bool canFly;

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Picks the flight target from the active continent: ID 1 shows the T_NORTHAMERICA text and
    /// targets continent 2, and ID 2 does the reverse. The fly button is enabled only when the
    /// player's stars reach REQUIRED_STARS at the target ID minus 1, so target 2 reads index 1.
    /// </summary>
    private void Init()
    {
        switch (WorldMapController.Instance.GetActiveContinent().ID)
        {
            case (1):
                description.text = Language.Get("T_NORTHAMERICA");
                targetContinent = WorldMapController.Instance.GetContinentByID(2);
                
        flag.spriteName = "spr_Flag_America01";

                break;
            case (2):
                description.text = Language.Get("T_EUROPE");
                targetContinent = WorldMapController.Instance.GetContinentByID(1);
                flag.spriteName = "spr_Flag_Europe01";
                break;
        }
        starAmount.text = WorldMapController.REQUIRED_STARS[targetContinent.ID - 1].ToString();

        if (GameController.Instance.GetStarCount() < WorldMapController.REQUIRED_STARS[targetContinent.ID - 1])
        {
            canFly = false;

            buttonFly.enabled = false;
            buttonFly.gameObject.GetComponent<UISprite>().alpha = 0.3f;
            // The dimmed sprite and red star count show the shortfall. canFly also decides the
            // gamepad default in RefreshGPNavigation.
            starAmount.color = Color.red;
        }
        else
        {
            canFly = true;
            buttonFly.enabled = true;
            buttonFly.gameObject.GetComponent<UISprite>().alpha = 1f;
            starAmount.color = starColor;
        }

        RefreshGPNavigation();
    }
    #endregion


    #region UNITY METHODS
    /// <summary>
    /// Runs each time the panel becomes active, so the target and the star check follow the current
    /// continent.
    /// </summary>
    public void OnEnable()
    {
        Init();
    }
    #endregion


    #region CHILD METHODS
    // Can be overridden by child-classes:

    public override void Back()
    {
        ButtonClose();
    }
    #endregion


    // Additional methods:

    #region BUTTON METHODS

    public void ButtonClose()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);

        PanelsController.Instance.ClosePanel(PanelsController.Instance.Airport);

        WorldMapController.Instance.Button_Close();
    }

    public void Button_Fly()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);

        PanelsController.Instance.ClosePanel(PanelsController.Instance.Airport);
        WorldMapController.Instance.Button_Fly(targetContinent);

        // Back calls ButtonClose, so after a flight the click sound, the ClosePanel request and
        // WorldMapController.Button_Close run once more.
        Back();
    }

    #endregion

    protected override void SDLPanel_OnOpen()
    {
        // Snapping the bars shut clears sidebarsOpen, so OpenSideBars, called once the object is
        // active, expands them again.
        SetSideBarsClosed();
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        OpenSideBars();
    }

    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
    }

    /// <summary>
    /// Unlike the base, this does not reset the buttons' colour states.
    /// </summary>
    public override void LastOpeningTweenHasFinished()
    {
        if (currentState != States.Opening) return;

        currentState = States.Opened;

        base.SDLPanel_OnOpened();
    }

    public override void RefreshGPNavigation()
    {
        if (canFly)
        {
            DefaultSelectedButton = buttonFly.transform.GetComponent<GPSelectableElement>();

            // Links the fly button and Button_Abort both ways, so left and right move between
            // them.
            DefaultSelectedButton.LEFT = this.transform.FindChild("Button_Abort").GetComponent<GPSelectableElement>();
            DefaultSelectedButton.LEFT.RIGHT = DefaultSelectedButton;
        }
        else
        {
            DefaultSelectedButton = this.transform.FindChild("Button_Abort").GetComponent<GPSelectableElement>();
            // Without a fly option, abort becomes the default and has no right neighbour.
            DefaultSelectedButton.RIGHT = null;
        }
    }
}

/* ******************************************** Panel_Analytics ********************************************/

public class Panel_Analytics : Panel
{
    #region CHILD METHODS

    // Can be overridden by child-classes:

    protected override void SDLPanel_OnOpen()
    {
        // Opening calls InitAnalytics and hides the tutorial, the menu HUD and its whole-screen
        // button. OnClose shows the button, the tutorial and the main menu again.
        GameController.Instance.PluginManager.InitAnalytics();

        PanelsController.Instance.Tutorial.Hide();

        PanelsController.Instance.MenuHUD.DisableHud();

        PanelsController.Instance.MenuHUD.WholeScreenButton.gameObject.SetActive(false);
    }

    protected override void SDLPanel_OnClose()
    {
        PanelsController.Instance.MenuHUD.WholeScreenButton.gameObject.SetActive(true);

        PanelsController.Instance.Tutorial.UnHide();
        PanelsController.Instance.MainMenu.UnHide();
    }

    public override void Back()
    {
        // Back counts as a No answer.
        Button_No();
    }

    #endregion

    #region BUTTON METHODS

    public void Button_Yes()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);

        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 1;

        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "USE_ANALYTICS_ANSWER", "YES");

        PanelsController.Instance.ClosePanel(this);
    }

    public void Button_No()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);

        // The event is tracked before the analytics instance is destroyed, and the stored setting
        // ends at 0.
        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 1;

        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "USE_ANALYTICS_ANSWER", "NO");

        AnalyticsManager.DestroyInstance();
        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 0;

        PanelsController.Instance.ClosePanel(this);
    }

    public void Button_PrivacyPolicy()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);

        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "PRIVACY_POLICY", "OPEN_BROWSER");

        GameController.OpenPrivacyPolicy();
    }

    #endregion

}
