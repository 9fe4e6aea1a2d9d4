/*
 * Binds the sound, music and haptics sliders of an options panel to the audio and vibration
 * settings held by GameController, driven either by the sliders' own callbacks or by gamepad
 * up/down steps. Opening re-finds the sliders, loads the current values, sets the sidebars by
 * scene, blocks world map input and closes the InApp and VideoAd panels. It remembers whether
 * InApp was open so that closing can reopen it. Gamepad selection toggles between a slider element
 * and its Slider_BG child, and Back uses the same relation to step out of a slider before it
 * closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Options : Panel
{
    [SerializeField]
    UISlider soundSlider;
    [SerializeField]
    UISlider musicSlider;
    [SerializeField]
    UISlider hapticsSlider;
    [SerializeField]
    private List<Transform> OptionsWindow;
    [SerializeField]
    private Transform Buttons;

    bool resetInfoText = false;
    /// <summary>
    /// Cleared on close and set by the first Slider_Sound call, so the coin preview sound is
    /// skipped on that first call after opening and plays on later ones.
    /// </summary>
    bool opened = false;
    /// <summary>
    /// True only when this panel's opening closed an active InApp panel; closing reads it to reopen
    /// InApp and then clears it.
    /// </summary>
    bool inAppClosed = false;

    void Start()
    {
        Init();
    }

    private void Update()
    {
        ReadGamepadInput();
    }

    void ReadGamepadInput()
    {
        // A joystick ID of -1 or lower means no gamepad, so keyboard or touch use never reaches
        // the step methods here. Only sound and music respond, and only while the slider element
        // itself (not its Slider_BG) is selected.
        if (InputController.ActiveJoystickID > -1)
        {
            if (InputController.Up())
            {
                if (PanelsController.Instance.GamepadController.activeElement == soundSlider.GetComponent<GPSelectableElement>())
                {
                    Slider_Sound_Up();
                }
                else if (PanelsController.Instance.GamepadController.activeElement == musicSlider.GetComponent<GPSelectableElement>())
                {
                    Slider_Music_Up();
                }
            }
            else if (InputController.Down())
            {
                if (PanelsController.Instance.GamepadController.activeElement == soundSlider.GetComponent<GPSelectableElement>())
                {
                    Slider_Sound_Down();
                }
                else if (PanelsController.Instance.GamepadController.activeElement == musicSlider.GetComponent<GPSelectableElement>())
                {
                    Slider_Music_Down();
                }
            }
        }
    }

    void Init()
    {
        // The sliders are looked up by hierarchy path on every Init, replacing any serialized
        // references; renaming these children breaks the lookup.
        soundSlider = transform.Find("Background/Content Widget/Slider_Sound").GetComponent<UISlider>();
        musicSlider = transform.Find("Background/Content Widget/Slider_Music").GetComponent<UISlider>();
        hapticsSlider = transform.Find("Background/Content Widget/Slider_Haptics").GetComponent<UISlider>();

        soundSlider.value = GameController.Instance.AudioController.GetSoundVolume();
        musicSlider.value = GameController.Instance.AudioController.GetMusicVolume();
        // Either hides the haptics slider on devices that can't vibrate or snaps it to the stored
        // strength.
        Slider_Haptics();
        inAppClosed = false;
    }

    protected override void SDLPanel_OnOpen()
    {
        Init();

        GameController.Instance.TrackView("OPTIONS_MENU_POPUP");

        // && binds tighter than ||, so sidebars show in the Menu scene while character
        // customization is inactive, and in the WorldMap scene regardless.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Menu && !PanelsController.Instance.CharacterCustomization.gameObject.activeInHierarchy || GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
        {
            ActivateSidebars(true);
        }
        else
        {
            ActivateSidebars(false);
        }
        SetSideBarsClosed();   

        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
            WorldMapController.Instance.blockInput = true;

        // The implicit bool checks whether the Unity object reference is assigned and not
        // destroyed before its activity is read.
        if (PanelsController.Instance.InApp && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
            inAppClosed = true;
        }

        if (PanelsController.Instance.VideoAd && PanelsController.Instance.VideoAd.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.VideoAd);
        }

        // Runs after the sidebar state is set, because navigation links depend on whether sidebars
        // are open.
        RefreshGPNavigation();
    }

    protected override void SDLPanel_OnClose()
    {
        GameController.Instance.PopTrackedView();

        opened = false;

        CloseSidebars();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
            WorldMapController.Instance.blockInput = false;

        // InApp is reopened only if this panel's opening had closed it, so a panel the player
        // never had open is not shown.
        if (inAppClosed)
            PanelsController.Instance.OpenPanel(PanelsController.Instance.InApp, true, 0);
        inAppClosed = false;

        base.SDLPanel_OnClose();
    }

    /// <summary>
    /// With haptics visible the three slider backgrounds sit at horizontal offsets -0.3, 0 and 0.3;
    /// without it, sound and music move to -0.2 and 0.2 and the haptics anchor is left unchanged.
    /// </summary>
    void ShowHaptic(bool show)
    {
        this.hapticsSlider.gameObject.SetActive(show);

        if (show)
        {
            this.soundSlider.transform.Find("Slider_BG").GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.3f, -0.08f);
            this.musicSlider.transform.Find("Slider_BG").GetComponent<UIAnchor>().relativeOffset = new Vector2(0.0f, -0.08f);
            this.hapticsSlider.transform.Find("Slider_BG").GetComponent<UIAnchor>().relativeOffset = new Vector2(0.3f, -0.08f);
        }
        else
        {
            this.soundSlider.transform.Find("Slider_BG").GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.2f, -0.08f);
            this.musicSlider.transform.Find("Slider_BG").GetComponent<UIAnchor>().relativeOffset = new Vector2(0.2f, -0.08f);
        }
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        OpenSideBars();
    }

    protected override void SDLPanel_OnDisable()
    {
        CloseSidebars();
    }

    protected override void SDLPanel_OnEnable()
    {
        OpenSideBars();
    }

    public override void Back()
    {
        // In a mini game, Back resumes play through the mini game UI instead of closing the panel.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
        {
            PanelsController.Instance.MiniGameUI.Button_Continue();
        }
        else if (InputController.ActiveJoystickID > -1 && PanelsController.Instance.GamepadController.activeElement.name.Contains("Slider") && !PanelsController.Instance.GamepadController.activeElement.name.Contains("BG"))
        {
            // Moves selection from a slider element to its Slider_BG child rather than closing,
            // matching the toggle in the GPSelect methods.
            PanelsController.Instance.GamepadController.SelectElement(PanelsController.Instance.GamepadController.activeElement.transform.Find("Slider_BG").GetComponent<GPSelectableElement>());
        }
        else
        {
            Button_Close();
        }
    }

    public void Button_Close()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        // Closes the panel instance registered as OptionsInMenu.
        PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
    }

    public void Button_SavegameCheat()
    {
    }

    public void GPSelectMusic()
    {
        // Pressing on the music slider a second time moves selection to its background, and any
        // other state selects the slider itself.
        if (PanelsController.Instance.GamepadController.activeElement == musicSlider.GetComponent<GPSelectableElement>())
        {
            PanelsController.Instance.GamepadController.SelectElement(musicSlider.transform.Find("Slider_BG").GetComponent<GPSelectableElement>());
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(musicSlider.GetComponent<GPSelectableElement>());
        }
    }

    public void GPSelectSound()
    {       
        if (PanelsController.Instance.GamepadController.activeElement == soundSlider.GetComponent<GPSelectableElement>())
        {
            PanelsController.Instance.GamepadController.SelectElement(soundSlider.transform.Find("Slider_BG").GetComponent<GPSelectableElement>());
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(soundSlider.GetComponent<GPSelectableElement>());
        }
    }

    public void GPSelectHaptic()
    {
        if (PanelsController.Instance.GamepadController.activeElement == hapticsSlider.GetComponent<GPSelectableElement>())
        {
            PanelsController.Instance.GamepadController.SelectElement(hapticsSlider.transform.Find("Slider_BG").GetComponent<GPSelectableElement>());
        }
        else
        {
            PanelsController.Instance.GamepadController.SelectElement(hapticsSlider.GetComponent<GPSelectableElement>());
        }
    }

    public void Slider_Music()
    {
        if (GameController.Instance != null)
            GameController.Instance.AudioController.SetMusicVolume(musicSlider.value);
    }

    public void Slider_Music_Up()
    {
        // Steps by 0.1 and clamps to 0..1, so 0.95 becomes 1.0 and further presses stay at 1.0.
        musicSlider.value = Mathf.Clamp((musicSlider.value + 0.1f), 0.0f, 1.0f);
        Slider_Music();
    }

    public void Slider_Music_Down()
    {
        musicSlider.value = Mathf.Clamp((musicSlider.value - 0.1f), 0.0f, 1.0f);
        Slider_Music();
    }

    public void Slider_Sound()
    {
        if (GameController.Instance != null)
        {
            // The preview sound is played before the new volume is applied.
            if (opened)
                AudioController.Instance.PlaySound(SoundClip.CoinCollect);

            opened = true;

            GameController.Instance.AudioController.SetSoundVolume(soundSlider.value);
        }
    }

    public void Slider_Sound_Up()
    {
        soundSlider.value = Mathf.Clamp((soundSlider.value + 0.1f), 0.0f, 1.0f);
        Slider_Sound();
    }

    public void Slider_Sound_Down()
    {
        soundSlider.value = Mathf.Clamp((soundSlider.value - 0.1f), 0.0f, 1.0f);
        Slider_Sound();
    }

    public void Slider_Haptics()
    {
        if (GameController.Instance != null)
        {
            if(!GameController.Instance.CanVibrate)
            {
                this.hapticsSlider.gameObject.SetActive(false);
            }
            else
            {
                VibrationStrength strengt = GameController.Instance.GetHapticsVibrationStrength();
                // The strength enum's integer is halved so that the stored levels land on slider
                // stops, e.g. a strength of 1 gives 0.5.
                float f = (int)strengt / 2.0f;
                // Only a move of more than 0.35 from the current stop changes the setting; smaller
                // drags just snap back. Example: strength 1 (f = 0.5) and slider at 0.9 give a
                // difference of 0.4, so tmp = 1.0, strength 2 is stored and the slider snaps to
                // 1.0; at 0.7 the slider returns to 0.5.
                if (Mathf.Abs(this.hapticsSlider.value - f) > 0.35f)
                {
                    // The setting moves by one half-step stop toward the slider, whatever the size
                    // of the drag, and the clamp keeps it inside 0..1.
                    float tmp = this.hapticsSlider.value - f > 0.35f ? f + .5f : f - .5f;
                    tmp = Mathf.Clamp(tmp, 0.0f, 1.0f);
                    GameController.Instance.SetHapticsVibrationStrength((VibrationStrength)(int)(tmp * 2.0f));
                    f = tmp;
                }
                // The slider is set from the current strength, including any change made above.
                this.hapticsSlider.value = f;
            }
        }
    }

    public void Slider_Haptics_Up()
    {
        // A 0.5 step always exceeds the 0.35 threshold in Slider_Haptics, so each press moves
        // exactly one strength level unless already at an end.
        hapticsSlider.value = Mathf.Clamp((hapticsSlider.value + 0.5f), 0.0f, 1.0f);
        Slider_Haptics();
    }

    public void Slider_Haptics_Down()
    {
        hapticsSlider.value = Mathf.Clamp((hapticsSlider.value - 0.5f), 0.0f, 1.0f);
        Slider_Haptics();
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        // The base handling runs before this panel's own reaction to the button.
        base.OnNavButtonClicked(buttonType);

        switch (buttonType)
        {
            case NavButtons.ButtonType.Info:

                GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
                PanelsController.Instance.OpenPanel(PanelsController.Instance.InfoPanel, true, 0);
                break;

            case NavButtons.ButtonType.Confirm:
                Button_Close();
                break;

        }
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        // This order is the order of buttons shown in the navigation bar.
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Info, NavButtons.ButtonType.Confirm };
    }
    public override void RefreshGPNavigation()
    {
        //Set default navigation to Button_Confirm
        DefaultSelectedButton = navButtons[8];
        //Button_Confirm.left to the Button_Close button
        DefaultSelectedButton.LEFT = navButtons[3];
        //If sidebars are open, they will be the first and second button to the right and left of the Confirm button
        if (sidebarsOpen)
        {
            SetGPRightBar(DefaultSelectedButton);
            SetGPLeftBar(DefaultSelectedButton.LEFT);
        }
        //If sidebars aren't open (ex: on gameplay) the right and left buttons should be the Close button, else the nav goes off screen.
        else
        {
            // With sidebars closed, Confirm and Close point at each other in both directions,
            // forming a two-button loop.
            DefaultSelectedButton.RIGHT = DefaultSelectedButton.LEFT;
            DefaultSelectedButton.LEFT.RIGHT = DefaultSelectedButton;
            DefaultSelectedButton.LEFT.LEFT = DefaultSelectedButton;
        }
        // Applies the selection once all links are in place.
        GPSelectDefaultElement();
    }
}
