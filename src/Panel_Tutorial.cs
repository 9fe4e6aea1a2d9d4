/*
 * Drives the tutorial overlay: a description label, a two-part gamepad label around a button icon,
 * and three checkmark sprites that are filled one by one and then cleared. Opening the panel
 * caches child widgets, hides the HUD meters and time counters, and sets textIndex to -1 without
 * advancing. StartTutorialRoutine then moves to step 0 and starts a 2.5 second countdown in
 * Update, after which ResetCheckMark advances to the next step and refreshes the text. Finish
 * shows the matching HUD counter again and runs a coroutine that squashes the panel horizontally
 * before asking PanelsController to close it.
 */
using UnityEngine;
using System.Collections;
using System;

public class Panel_Tutorial : Panel
{
    UISprite[] checkmarks;
    UILabel description;
    [SerializeField]
    GameObject gpDescription;
    UILabel gpDescriptionLeft;
    UILabel gpDescriptionRight;
    /// <summary>
    /// Index 0 is the empty checkmark sprite and index 1 the done sprite; ResetCheckMark uses the
    /// first, IncrementCheckMark the second.
    /// </summary>
    string[] checkmarkSprites = new string[2] {
        "spr_MissonDoneBg01",
        "spr_MissionDone01"
    };

    [SerializeField]
    private UITweener newContent;
    [SerializeField]
    private TweenScale tweenScale;
    /// <summary>
    /// Next checkmark to fill; only ResetCheckMark sets it back to 0.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Tutorial step that picks the description text. Opening sets -1, StartTutorialRoutine moves
    /// to 0, and each advancing ResetCheckMark adds one while skipping 2, so steps run -1, 0, 1, 3,
    /// 4 and so on.
    /// </summary>
    int textIndex = 0;

    GameObject metersCounter;
    GameObject timeCounter;

    /// <summary>
    /// Seconds left before Update calls ResetCheckMark; zero or below means no countdown is
    /// running.
    /// </summary>
    float counter = 0;

    /// <summary>
    /// Setting the UIPanel alpha hides the panel without deactivating it, so Update and any running
    /// countdown keep going.
    /// </summary>
    public void Hide()
    {
        GetComponent<UIPanel>().alpha = 0;
    }

    public void UnHide()
    {
        GetComponent<UIPanel>().alpha = 1;
    }

    protected override void SDLPanel_OnOpen()
    {
        this.GetComponent<UIPanel>().alpha = 1;

        // Widgets are looked up only on the first open and kept for later opens.
        if(checkmarks == null){
            checkmarks = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                checkmarks[i] = transform.FindChild("Description/Check" + (i + 1).ToString()).GetComponent<UISprite>();
            }
        }
        if (description == null)
        {
            description = this.transform.FindChild("Description").GetComponent<UILabel>();
        }
        if (gpDescriptionLeft == null)
        {
            gpDescriptionLeft = gpDescription.transform.FindChild("LabelLeft").GetComponent<UILabel>();
            gpDescriptionRight = gpDescription.transform.FindChild("LabelRight").GetComponent<UILabel>();
        }

        // Opening holds at step -1 with the countdown stopped; ResetCheckMark(false) clears and
        // hides the marks without advancing textIndex.
        textIndex = -1;
        // Levels not yet completed get the first tour bus text, completed ones the second.
        if (!GameController.Instance.GetLevelData(GameController.Instance.CurrentLevel.code).completed){
            description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_REACH_TOURBUS_1");
        } else {
            description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_REACH_TOURBUS_2");
        }
        counter = -1;
        this.ResetCheckMark(false);

        if (metersCounter == null)
        {
            metersCounter = PanelsController.Instance.HudPanel.transform.Find("Counter_Meters").gameObject;
        }
        if (metersCounter != null)
        {
            metersCounter.SetActive(false);
        }

        if (timeCounter == null)
        {
            timeCounter = PanelsController.Instance.HudPanel.transform.Find("Counter_Time").gameObject;
        }
        if (timeCounter != null)
        {
            timeCounter.SetActive(false);
        }

        // CloseCoroutine leaves the x scale at 0, so it is restored here for the next open.
        this.transform.localScale = Vector3.one;
    }

    protected override void SDLPanel_OnEnable()
    {
        RefreshDescription();
    }
    
    public void StartTutorialRoutine()
    {
        // From the -1 set on open this gives step 0, whose text in RefreshDescription is the coins
        // text.
        textIndex++;

        newContent.ResetToBeginning();
        newContent.PlayForward();
        if (description == null)
        {
            description = this.transform.FindChild("Description").GetComponent<UILabel>();
        }
        RefreshDescription();

        // After 2.5 seconds Update calls ResetCheckMark, which advances to step 1.
        counter = 2.5f;
    }

    void Update()
    {
        
        if (counter > 0)
        {
            counter -= Time.deltaTime;
            if (counter <= 0)
            {
                ResetCheckMark();
            }
        }
    }

    public void IncrementCheckMark()
    {
        // Each call fills the next of the three marks, so it expects no more than three calls
        // between resets.
        checkmarks[index].spriteName = checkmarkSprites[1];
        index++;
    }

    public void ResetCheckMark(bool advanceTutorial = true)
    {
        index = 0;
        for (int i = 0; i < 3; i++)
        {
            checkmarks[i].spriteName = checkmarkSprites[0];
        }
        // Marks are visible only when the tutorial advances; the call from the open path hides
        // them.
        ToggleCheckMarks(advanceTutorial);

        if (advanceTutorial)
        {
            textIndex++;
            // Step 2 is skipped, so after step 1 the next text key is T_TUTORIAL_TEXT_3.
            if (textIndex == 2)
            {
                textIndex++;
            }

            newContent.ResetToBeginning();
            newContent.PlayForward();
            RefreshDescription();
        }
    }

    void ToggleCheckMarks(bool enable)
    {
        for (int i = 0; i < 3; i++)
        {
            checkmarks[i].enabled = enable;
        }
    }

    /// <summary>
    /// Shows the counter that matches the level type again, since both were hidden on open, clears
    /// the text and starts the closing animation at once.
    /// </summary>
    public void Finish(float closeTime = 2.75f)
    {
        SetMetersCount(true);
        SetTimeCount(true);

        ToggleCheckMarks(false);
        description.text = string.Empty;
        StartCoroutine(CloseCoroutine());
    }

    /// <summary>
    /// The meters counter is only touched for endless levels and the time counter only for other
    /// levels, so each of these two methods changes at most one counter.
    /// </summary>
    public void SetMetersCount(bool set)
    {
        if (GameController.Instance.IsEndlessLevel()){
            metersCounter.SetActive(set);
        }
    }

    public void SetTimeCount(bool set)
    {
        if (!GameController.Instance.IsEndlessLevel())
        {
            timeCounter.SetActive(set);
        }
    }

    IEnumerator CloseCoroutine(float time = 0)
    {
        yield return new WaitForSeconds(time);

        // scale falls by 4 per second, so the squash lasts about a quarter of a second; the sine
        // eases it, e.g. scale 0.5 gives an x scale near 0.71.
        float scale = 1;
        while(scale > 0){
            scale -= Time.deltaTime * 4;
            if(scale < 0){
                scale = 0;    
            }
            float f = Mathf.Sin(scale * Mathf.PI / 2);
            this.transform.localScale = new Vector3(f, 1, 1);
            yield return null;
        }
        PanelsController.Instance.ClosePanel(this);
    }

    public void RefreshDescription()
    {
        // Nothing changes while the tutorial controller is inactive.
        if (TutorialController.Instance.IsActive())
        {
            // On step 1 with a joystick id of 0 or more, the plain label is hidden and the split
            // gamepad label shown; the branches below may still switch back to the plain label.
            description.enabled = !(InputController.ActiveJoystickID > -1 && textIndex == 1);
            gpDescription.SetActive(InputController.ActiveJoystickID > -1 && textIndex == 1);
            if (textIndex == 1)
            {
                UISprite icon = gpDescription.transform.FindChild("GPIcon").GetComponent<UISprite>();
                // Only ids above 0 fill the gamepad labels; an id of 0 falls through to the input
                // type checks.
                if (InputController.ActiveJoystickID > 0)
                {
                    description.text = galrerel.Language.Get("T_TUTORIAL_CONTROLLER_JUMP");
                    // The localized text holds a brace placeholder where the button icon sits: the
                    // left label takes everything before the opening brace, and the right label
                    // starts after the closing brace with a length that also leaves out the final
                    // character. For a 20 character text with the closing brace at index 8, the
                    // right part is 10 characters from index 9.
                    gpDescriptionLeft.text = description.text.Substring(0, description.text.IndexOf("{"));
                    gpDescriptionRight.text = description.text.Substring(description.text.IndexOf("}") + 1, description.text.Length - (description.text.IndexOf("}") + 2));


                    // Remote input shows the text OK on the icon's child label instead of a button
                    // sprite.
                    if (InputController.currentInput == InputController.InputType.Remote)
                    {
                        icon.enabled = false;
                        icon.GetComponentInChildren<UILabel>().enabled = true;
                        icon.GetComponentInChildren<UILabel>().text = "OK";

                    }
                    else
                    {

                        icon.enabled = true;
                        icon.spriteName = GPIcon.GetSpriteNameForProfile(GPIcon.ButtonType.A);
                        icon.GetComponentInChildren<UILabel>().enabled = false;
                    }
                
                
                }
                else if (InputController.currentInput == InputController.InputType.Keyboard)
                {
                    description.enabled = true;
                    gpDescription.SetActive(false);
                    description.text = galrerel.Language.Get("T_TUTORIAL_KEYBOARD_JUMP");
                }
                else if (InputController.currentInput == InputController.InputType.Mouse)
                {
                    description.enabled = true;
                    gpDescription.SetActive(false);
                    description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_MOUSE_1");
                }
                else
                {
                    description.enabled = true;
                    gpDescription.SetActive(false);
                    description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_1");
                }

            }
            else if (textIndex > 1)
            {
                // Steps from 3 on build the key from the number, e.g. step 3 reads
                // T_TUTORIAL_TEXT_3.
                description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_" + textIndex);
            }
            else
            {
                // Steps 0 and -1 both show the coins text.
                description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_COINS");
            }

        }

    }

    /// <summary>
    /// Back does nothing, so the back action does not dismiss the tutorial.
    /// </summary>
    public override void Back()
    {
        
    }
}
