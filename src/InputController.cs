/*
 * Centralizes player input: one persistent instance tracks which device the player is using, and
 * static queries let game and menu code ask for jump, navigation, back, trigger, scroll and zoom
 * actions. Each frame, Update runs DebugInput, then releases the stick and trigger latches, then
 * picks the current InputType from touch, mouse, joystick and keyboard activity. When the mode
 * changes, it tells the panel system's gamepad controller. LateUpdate then handles the back
 * action, clears blockInputForOneFrame and sets the stick latch again. A coroutine polls the
 * joystick list once a second to set gamepadConnected, show connect and disconnect notices and
 * keep the screen awake. The static queries read currentInput, ActiveJoystickID and the latches,
 * so their results depend on where they are called relative to these per-frame steps.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class InputController : MonoBehaviour
{
    /// <summary>
    /// Set by Singleton to the first instance that wakes; any later instance destroys its own game
    /// object.
    /// </summary>
    public static InputController instance;
    /// <summary>
    /// Joystick count seen on the last poll of CheckForControllers; the next poll compares against
    /// it to detect connects and disconnects.
    /// </summary>
    public static int ConnectedDevices = 0;
    /// <summary>
    /// Index of the device in control: -1 for none, touch or mouse, 0 for keyboard, and 1 upwards
    /// for the joystick at GetJoystickNames()[ID - 1]. Any value above -1 enables the key checks in
    /// the jump queries.
    /// </summary>
    public static int ActiveJoystickID = -1;
    /// <summary>
    /// Starts as Null, so the mode-gated queries (Left, Right, Up, Down and the triggers) return
    /// false until WatchForInputModeChange has seen some input.
    /// </summary>
    public static InputController.InputType currentInput = InputType.Null;
    /// <summary>
    /// Dead zone shared by every axis test: stick and trigger values must pass ±0.3 to count, e.g.
    /// an Axis X of -0.25 is ignored and -0.35 counts as left.
    /// </summary>
    public static float controllerPressThreshold = 0.3f;
    /// <summary>
    /// Turns true only when the joystick count rises from zero and false only when it falls to
    /// zero; it gates the joystick scan, the latch release and the trigger queries.
    /// </summary>
    public static bool gamepadConnected { get; private set; }
    
    /// <summary>
    /// Stick latch: set in LateUpdate once any navigation axis passes the dead zone, cleared in
    /// HandlePressingStates once all are back inside it, so gamepad Left, Right, Up and Down fire
    /// in a single frame per push.
    /// </summary>
    public static bool analogPressed = false;
    /// <summary>
    /// Trigger latches set by LeftTriggerDown and RightTriggerDown on the first analog pull, and
    /// cleared by HandlePressingStates when both axes of that trigger drop below the threshold.
    /// </summary>
    private static bool leftTriggerPressed = false;
    private static bool rightTriggerPressed = false;
    /// <summary>
    /// While true, most queries return false; LateUpdate clears it after its back check, so a flag
    /// set during Update lasts for the rest of that frame.
    /// </summary>
    public static bool blockInputForOneFrame = false;

    /// <summary>
    /// Null is the start value before any input is detected; Remote covers joysticks whose name
    /// contains REMOTE or equals Handsfree.
    /// </summary>
    public enum InputType
    {
        Null,
        Touch,
        Mouse,
        Keyboard,
        Gamepad,
        Remote
    }

    /// <summary>
    /// Stops coroutines on this object first, then keeps the first instance across scene loads and
    /// destroys the game object of any later one.
    /// </summary>
    private void Singleton()
    {
        StopAllCoroutines();
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Awake()
    {
        Singleton();
        // Starts the endless joystick poll that drives gamepadConnected; it runs for the life of
        // this object.
        StartCoroutine(CheckForControllers());
    }

    /// <summary>
    /// Latches are released here and set again in LateUpdate, which runs after every Update, so a
    /// stick push first reported by a query in some Update is latched before the next frame.
    /// </summary>
    void Update()
    {
        DebugInput();
        HandlePressingStates();
        WatchForInputModeChange();
    }

    void LateUpdate()
    {
        // Back is taken on key release. The panel back action runs when the top panel exists and
        // is not still opening, or when the top panel is MenuHUD, since && binds tighter than ||.
        if (ButtonBack())
        {
            if (PanelsController.Instance.getTopPanel() && PanelsController.Instance.getTopPanel().currentState != Panel.States.Opening
                || PanelsController.Instance.getTopPanel() == PanelsController.Instance.MenuHUD)
                PanelsController.Instance.TriggerBack();
        }
        // Cleared only after ButtonBack has been evaluated, so a blocked frame also skips the back
        // action.
        if (blockInputForOneFrame)
            blockInputForOneFrame = false;

        // Latches the stick once Axis X, Axis Y, Axis 5 or Axis 6 leaves the dead zone; this runs
        // after all Update calls, so a query that saw the push in this frame still got true.
        if (!analogPressed)
        {
            if (Input.GetAxis("Axis X") < -controllerPressThreshold ||
                Input.GetAxis("Axis X") > controllerPressThreshold ||
                Input.GetAxis("Axis Y") > controllerPressThreshold ||
                Input.GetAxis("Axis Y") < -controllerPressThreshold ||
                Input.GetAxis("Axis 5") < -controllerPressThreshold ||
                Input.GetAxis("Axis 5") > controllerPressThreshold ||
                Input.GetAxis("Axis 6") > controllerPressThreshold ||
                Input.GetAxis("Axis 6") < -controllerPressThreshold)
            {
                analogPressed = true;
            }
        } 
    }

    /// <summary>
    /// Always reports support; no state is consulted.
    /// </summary>
    public bool InControlSupport()
    {
        return true;
    }

    /// <summary>
    /// Detects the device used this frame with a fixed priority: touch, then mouse, then joysticks
    /// in index order, then keyboard. The first device found wins and the method returns; if it
    /// matches the current mode nothing changes. Otherwise currentInput and ActiveJoystickID are
    /// updated and OnInputModeChange gets false for touch and mouse and true for the others.
    /// </summary>
    private void WatchForInputModeChange()
    {
        if (Input.touchCount > 0)
        {
            if (currentInput == InputType.Touch) return;
            if (Debug.isDebugBuild)
                Debug.LogWarning("TOUCH");
            currentInput = InputType.Touch;
            // Touch and mouse set -1 so the jump queries stop reading keyboard and joystick keys.
            ActiveJoystickID = -1;
            if (PanelsController.Instance != null)
                PanelsController.Instance.GamepadController.OnInputModeChange(false);
            return;
        }

        // A held left button or any wheel movement selects mouse; an active touch has already been
        // handled by the branch above.
        if (Input.GetMouseButton(0) || Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            if (Input.touchCount == 0)
            {
                if (currentInput == InputType.Mouse) return;
                if (Debug.isDebugBuild)
                    Debug.LogWarning("MOUSE");
                currentInput = InputType.Mouse;
                ActiveJoystickID = -1;
                if (PanelsController.Instance != null)
                    PanelsController.Instance.GamepadController.OnInputModeChange(false);
                return;
            }
        }

        // Scans only while gamepadConnected; joystick i uses Unity's 1-based numbering while its
        // name sits at index i - 1.
        if (gamepadConnected)
        {
            for (int i = 1; i <= Input.GetJoystickNames().Length; i++)
            {
                for (int j = 0; j <= 12; j++)
                {
                    // Analog axes 0 to 12 of each joystick are read through names of the form
                    // joystick i analog j, which must be defined in the project's input settings
                    // for Input.GetAxis to accept them.
                    string temp = "joystick " + i + " analog " + j;
                    if (Input.GetAxis(temp) > controllerPressThreshold || Input.GetAxis(temp) < -controllerPressThreshold)
                    {
                        // A name containing REMOTE in any letter case, or exactly Handsfree, marks
                        // the device as a remote; any other name is a gamepad.
                        if (Input.GetJoystickNames()[i - 1].ToUpper().Contains("REMOTE") || Input.GetJoystickNames()[i - 1].Equals("Handsfree"))
                        {
                            // A remote already in use keeps control whatever its index, so
                            // ActiveJoystickID is not updated when a second remote moves.
                            if (currentInput == InputType.Remote) return;
                            if (Debug.isDebugBuild)
                                Debug.LogWarning("REMOTE");
                            currentInput = InputType.Remote;
                        }
                        else
                        {
                            // For gamepads the joystick index is compared too, so moving a
                            // different pad switches ActiveJoystickID to it and notifies again.
                            if (currentInput == InputType.Gamepad && i == ActiveJoystickID) return;
                            if (Debug.isDebugBuild)
                                Debug.LogWarning("GAMEPAD (" + Input.GetJoystickNames()[i - 1] + " of " + Input.GetJoystickNames().Length + ")");
                            currentInput = InputType.Gamepad;
                        }
                        ActiveJoystickID = i;
                        if (PanelsController.Instance != null)
                            PanelsController.Instance.GamepadController.OnInputModeChange(true);
                        return;
                    }
                }
                // Buttons 0 to 15 are tested through GetKeyCode, which only maps joysticks 1 to 4;
                // for a fifth joystick or beyond it returns Joystick1Button0, so that loop tests
                // joystick 1's first button instead.
                for (int j = 0; j <= 15; j++)
                {
                    if (Input.GetKey(GetKeyCode(i, j)))
                    {
                        if (Input.GetJoystickNames()[i - 1].ToUpper().Contains("REMOTE") || Input.GetJoystickNames()[i - 1].Equals("Handsfree"))
                        {
                            if (currentInput == InputType.Remote) return;
                            if (Debug.isDebugBuild)
                                Debug.LogWarning("REMOTE " + i);
                            currentInput = InputType.Remote;
                            ActiveJoystickID = i;
                            if (PanelsController.Instance != null)
                                PanelsController.Instance.GamepadController.OnInputModeChange(true);
                            return;
                        }
                        else
                        {
                            if (currentInput == InputType.Gamepad && i == ActiveJoystickID) return;
                            if (Debug.isDebugBuild)
                                Debug.LogWarning("GAMEPAD " + i);
                            currentInput = InputType.Gamepad;
                        }
                        ActiveJoystickID = i;
                        if (PanelsController.Instance != null)
                            PanelsController.Instance.GamepadController.OnInputModeChange(true);
                        return;
                    }
                }
            }
        }
        // Keyboard counts only while no mouse button or touch is held, and only for the listed
        // keys; this is reached when no joystick input was found or no gamepad is connected.
        if (!Input.GetMouseButton(0) && Input.touchCount == 0)
        {
            if (Input.GetKey(KeyCode.RightArrow) ||
            Input.GetKey(KeyCode.LeftArrow) ||
            Input.GetKey(KeyCode.UpArrow) ||
            Input.GetKey(KeyCode.DownArrow) ||
            Input.GetKey(KeyCode.Backspace) ||
            Input.GetKey(KeyCode.Return) ||
            Input.GetKey(KeyCode.Space) ||
            Input.GetKey(KeyCode.KeypadPlus) ||
            Input.GetKey(KeyCode.KeypadMinus))
            {
                if (currentInput == InputType.Keyboard) return;
                if (Debug.isDebugBuild)
                    Debug.LogWarning("KEYBOARD");
                currentInput = InputType.Keyboard;
                // Keyboard uses 0 rather than -1 so the jump queries accept Space, Return and
                // keypad Enter.
                ActiveJoystickID = 0;
                if (PanelsController.Instance != null)
                    PanelsController.Instance.GamepadController.OnInputModeChange(true);
                
            }
        }
    }

    /// <summary>
    /// Maps a 1-based joystick number and a button 0 to 15 onto the matching per-joystick KeyCode,
    /// e.g. (2, 7) gives Joystick2Button7. Any pair outside 1..4 and 0..15 falls through every
    /// switch and returns Joystick1Button0.
    /// </summary>
    public static KeyCode GetKeyCode(int controllerID, int buttonID)
    {
        if (controllerID == 1)
        {
            switch (buttonID)
            {
                case 0: return KeyCode.Joystick1Button0;
                case 1: return KeyCode.Joystick1Button1;
                case 2: return KeyCode.Joystick1Button2;
                case 3: return KeyCode.Joystick1Button3;
                case 4: return KeyCode.Joystick1Button4;
                case 5: return KeyCode.Joystick1Button5;
                case 6: return KeyCode.Joystick1Button6;
                case 7: return KeyCode.Joystick1Button7;
                case 8: return KeyCode.Joystick1Button8;
                case 9: return KeyCode.Joystick1Button9;
                case 10: return KeyCode.Joystick1Button10;
                case 11: return KeyCode.Joystick1Button11;
                case 12: return KeyCode.Joystick1Button12;
                case 13: return KeyCode.Joystick1Button13;
                case 14: return KeyCode.Joystick1Button14;
                case 15: return KeyCode.Joystick1Button15;
            }
        }
        if (controllerID == 2)
        {
            switch (buttonID)
            {
                case 0: return KeyCode.Joystick2Button0;
                case 1: return KeyCode.Joystick2Button1;
                case 2: return KeyCode.Joystick2Button2;
                case 3: return KeyCode.Joystick2Button3;
                case 4: return KeyCode.Joystick2Button4;
                case 5: return KeyCode.Joystick2Button5;
                case 6: return KeyCode.Joystick2Button6;
                case 7: return KeyCode.Joystick2Button7;
                case 8: return KeyCode.Joystick2Button8;
                case 9: return KeyCode.Joystick2Button9;
                case 10: return KeyCode.Joystick2Button10;
                case 11: return KeyCode.Joystick2Button11;
                case 12: return KeyCode.Joystick2Button12;
                case 13: return KeyCode.Joystick2Button13;
                case 14: return KeyCode.Joystick2Button14;
                case 15: return KeyCode.Joystick2Button15;
            }
        }
        if (controllerID == 3)
        {
            switch (buttonID)
            {
                case 0: return KeyCode.Joystick3Button0;
                case 1: return KeyCode.Joystick3Button1;
                case 2: return KeyCode.Joystick3Button2;
                case 3: return KeyCode.Joystick3Button3;
                case 4: return KeyCode.Joystick3Button4;
                case 5: return KeyCode.Joystick3Button5;
                case 6: return KeyCode.Joystick3Button6;
                case 7: return KeyCode.Joystick3Button7;
                case 8: return KeyCode.Joystick3Button8;
                case 9: return KeyCode.Joystick3Button9;
                case 10: return KeyCode.Joystick3Button10;
                case 11: return KeyCode.Joystick3Button11;
                case 12: return KeyCode.Joystick3Button12;
                case 13: return KeyCode.Joystick3Button13;
                case 14: return KeyCode.Joystick3Button14;
                case 15: return KeyCode.Joystick3Button15;
            }
        }
        if (controllerID == 4)
        {
            switch (buttonID)
            {
                case 0: return KeyCode.Joystick4Button0;
                case 1: return KeyCode.Joystick4Button1;
                case 2: return KeyCode.Joystick4Button2;
                case 3: return KeyCode.Joystick4Button3;
                case 4: return KeyCode.Joystick4Button4;
                case 5: return KeyCode.Joystick4Button5;
                case 6: return KeyCode.Joystick4Button6;
                case 7: return KeyCode.Joystick4Button7;
                case 8: return KeyCode.Joystick4Button8;
                case 9: return KeyCode.Joystick4Button9;
                case 10: return KeyCode.Joystick4Button10;
                case 11: return KeyCode.Joystick4Button11;
                case 12: return KeyCode.Joystick4Button12;
                case 13: return KeyCode.Joystick4Button13;
                case 14: return KeyCode.Joystick4Button14;
                case 15: return KeyCode.Joystick4Button15;
            }
        }
        return KeyCode.Joystick1Button0;
    }

    /// <summary>
    /// Polls forever, once a second. A rise in count waits GameController's notification countdown,
    /// shows the connected notice and keeps the screen awake. A fall shows the disconnected notice
    /// and restores the system sleep setting. gamepadConnected turns on only when the previous
    /// count was 0 and off only when the new count is 0, e.g. going from 1 to 2 pads only notifies.
    /// </summary>
    private IEnumerator CheckForControllers()
    {
        // Yielding a plain value waits one frame before the first poll.
        yield return 1;

        while (true)
        {
            string[] controllers = Input.GetJoystickNames();

            // The length is read before the countdown wait, and that earlier value is what gets
            // stored in ConnectedDevices afterwards; a change during the wait is picked up on a
            // later poll.
            if (controllers.Length > ConnectedDevices)
            {
                yield return new WaitForSeconds(GameController.Instance.GetNotificationCountdown());
                if(GameNotification.instance != null)
                    GameNotification.instance.Show(galrerel.Language.Get("T_CONTROLLER_CONNECTED"));

                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                if (ConnectedDevices == 0)
                {
                    gamepadConnected = true;
                }
            }
            else if (gamepadConnected && controllers.Length < ConnectedDevices)
            {
                // Disconnects are only reported while gamepadConnected is true.
                if(GameNotification.instance != null)
                    GameNotification.instance.Show(galrerel.Language.Get("T_CONTROLLER_DISCONNECTED"));

                Screen.sleepTimeout = SleepTimeout.SystemSetting;

                if (controllers.Length == 0)
                {
                    gamepadConnected = false;
                }
            }
            ConnectedDevices = controllers.Length;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Releases latches only while gamepadConnected. The stick latch clears when all four
    /// navigation axes are strictly inside the dead zone. Each trigger latch clears when both of
    /// its axes are below the threshold: Axis 13 and 7 for left, Axis 12 and 8 for right. Without a
    /// connected gamepad, the latches keep their values until ResetAnalogPressed or a later
    /// release.
    /// </summary>
    private void HandlePressingStates()
    {
        if (gamepadConnected)
        {
            if(analogPressed && Input.GetAxis("Axis X") > -controllerPressThreshold &&
               Input.GetAxis("Axis X") < controllerPressThreshold &&
               Input.GetAxis("Axis Y") < controllerPressThreshold &&
               Input.GetAxis("Axis Y") > -controllerPressThreshold &&
               Input.GetAxis("Axis 5") > -controllerPressThreshold &&
               Input.GetAxis("Axis 5") < controllerPressThreshold &&
               Input.GetAxis("Axis 6") < controllerPressThreshold &&
               Input.GetAxis("Axis 6") > -controllerPressThreshold)
            {
                analogPressed = false;
            }
            if (leftTriggerPressed && Input.GetAxis("Axis 13") < controllerPressThreshold && Input.GetAxis("Axis 7") < controllerPressThreshold)
            {
                leftTriggerPressed = false;
            }
            if (rightTriggerPressed && Input.GetAxis("Axis 12") < controllerPressThreshold && Input.GetAxis("Axis 8") < controllerPressThreshold)
            {
                rightTriggerPressed = false;
            }
        }
    }

    /// <summary>
    /// Reports the jump action held this frame. Key checks (button 0 of any pad, Space, Return,
    /// keypad Enter) apply whenever ActiveJoystickID is above -1. Touch counts only in Touch mode
    /// while finger 0 is moved or stationary, so a touch's Began frame is not held; mouse counts
    /// only in Mouse mode. With ignoreGUI false, touch and mouse are refused while
    /// UICamera.hoveredObject is set.
    /// </summary>
    public static bool JumpButton(bool ignoreGUI = false)
    {
        if (blockInputForOneFrame)
            return false;

        if (ActiveJoystickID > -1)
        {
            if (Input.GetKey(KeyCode.JoystickButton0) ||
                Input.GetKey(KeyCode.KeypadEnter) ||
                Input.GetKey(KeyCode.Space) ||
                Input.GetKey(KeyCode.Return))
            {
                return true;
            }
        }
        if (currentInput == InputType.Touch && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (ignoreGUI || UICamera.hoveredObject == null)
                {
                    return true;
                }
            }
        }
        if (currentInput == InputType.Mouse && Input.GetMouseButton(0))
        {
            if (ignoreGUI || UICamera.hoveredObject == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports release of the jump action. Unlike JumpButton, it skips the blockInputForOneFrame
    /// check and does not gate touch or mouse by currentInput. Positions must lie at or below
    /// Screen.height minus the ad height, measured from the bottom: with a height of 1920 and an ad
    /// height of 150, y up to 1770 counts and the top strip is ignored.
    /// </summary>
    public static bool JumpButtonUp(bool ignoreGUI = false)
    {
        if (ActiveJoystickID > -1)
        {
            if (Input.GetKeyUp(KeyCode.JoystickButton0) ||
                Input.GetKeyUp(KeyCode.Space) ||
                Input.GetKeyUp(KeyCode.Return) ||
                Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                return true;
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (Input.GetTouch(0).position.y <= UnityEngine.Screen.height - GameController.Instance.GetAdHeight())
                {
                    if (ignoreGUI || UICamera.hoveredObject == null)
                    {
                        return true;
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (Input.mousePosition.y <= UnityEngine.Screen.height - GameController.Instance.GetAdHeight())
            {
                if (ignoreGUI || UICamera.hoveredObject == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Edge version of JumpButton: keys use GetKeyDown, touch counts only in its Began phase and
    /// the mouse uses GetMouseButtonDown. It applies the same top-strip and hovered-object tests as
    /// JumpButtonUp and returns false in a blocked frame.
    /// </summary>
    public static bool JumpButtonDown(bool ignoreGUI = false)
    {
        if (blockInputForOneFrame)
            return false;

        if (ActiveJoystickID > -1)
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || 
                Input.GetKeyDown(KeyCode.Space) || 
                Input.GetKeyDown(KeyCode.Return) || 
                Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                return true;
            }
        }
        if (Input.touchCount > 0)
        {
            
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (Input.GetTouch(0).position.y <= UnityEngine.Screen.height - GameController.Instance.GetAdHeight())
                {
                    if (ignoreGUI || UICamera.hoveredObject == null)
                    {
                        return true;
                    }
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.y <= UnityEngine.Screen.height - GameController.Instance.GetAdHeight())
            {
                if (ignoreGUI || UICamera.hoveredObject == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fires on release of Backspace, Escape, or button 1 or 11 of any pad, whatever currentInput
    /// is; LateUpdate calls it every frame to drive the panel back action.
    /// </summary>
    public static bool ButtonBack()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKeyUp(KeyCode.Backspace) ||
            Input.GetKeyUp(KeyCode.JoystickButton1) ||
            Input.GetKeyUp(KeyCode.Escape) ||
            Input.GetKeyUp(KeyCode.JoystickButton11))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires on release of button 2 or 10 of any pad.
    /// </summary>
    public static bool ButtonX()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKeyUp(KeyCode.JoystickButton2) ||
            Input.GetKeyUp(KeyCode.JoystickButton10))
        {
            return true;
        }
        return false;
    }

    public static bool ButtonY()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKeyUp(KeyCode.JoystickButton3))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Single-step navigation: keyboard and remote use GetKeyDown on the arrow, giving one step per
    /// key press. Gamepad uses Axis X or Axis 5 below -0.3, but only while analogPressed is clear,
    /// giving one step per stick push until the stick returns to centre. Touch, mouse and Null
    /// modes always get false. Right, Up and Down follow the same pattern.
    /// </summary>
    public static bool Left()
    {
        if (blockInputForOneFrame)
            return false;

        if (currentInput == InputType.Remote || currentInput == InputType.Keyboard)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                return true;
            }
        }
        if (currentInput == InputType.Gamepad && !analogPressed)
        {
            if (Input.GetAxis("Axis X") < -controllerPressThreshold ||
                Input.GetAxis("Axis 5") < -controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    public static bool Right()
    {
        if (blockInputForOneFrame)
            return false;

        if (currentInput == InputType.Remote || currentInput == InputType.Keyboard)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                return true;
            }
        }
        if (currentInput == InputType.Gamepad && !analogPressed)
        {
            if (Input.GetAxis("Axis X") > controllerPressThreshold ||
                Input.GetAxis("Axis 5") > controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Up is the negative direction of Axis Y and Axis 6, Down the positive one.
    /// </summary>
    public static bool Up()
    {
        if (blockInputForOneFrame)
            return false;

        if (currentInput == InputType.Remote || currentInput == InputType.Keyboard)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                return true;
            }
        }
        if (currentInput == InputType.Gamepad && !analogPressed)
        {
            if (Input.GetAxis("Axis Y") < -controllerPressThreshold ||
                Input.GetAxis("Axis 6") < -controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    public static bool Down()
    {
        if (blockInputForOneFrame)
            return false;

        if (currentInput == InputType.Remote || currentInput == InputType.Keyboard)
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                return true;
            }
        }
        if (currentInput == InputType.Gamepad && !analogPressed)
        {
            if (Input.GetAxis("Axis Y") > controllerPressThreshold ||
                Input.GetAxis("Axis 6") > controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Held trigger: true in Gamepad mode with a pad connected while button 5 is held or Axis 12 or
    /// Axis 8 is at or above the threshold, so exactly 0.3 counts. LeftTrigger mirrors it with
    /// button 4 and Axis 13 and 7.
    /// </summary>
    public static bool RightTrigger()
    {
        if (blockInputForOneFrame)
            return false;

        if (gamepadConnected && currentInput == InputType.Gamepad)
        {
            if (Input.GetKey(KeyCode.JoystickButton5) || 
                Input.GetAxis("Axis 12") >= controllerPressThreshold || 
                Input.GetAxis("Axis 8") >= controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    public static bool LeftTrigger()
    {
        if (blockInputForOneFrame)
            return false;

        if (gamepadConnected && currentInput == InputType.Gamepad)
        {
            if (Input.GetKey(KeyCode.JoystickButton4) || 
                Input.GetAxis("Axis 13") >= controllerPressThreshold || 
                Input.GetAxis("Axis 7") >= controllerPressThreshold)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true once per analog pull: the first call that sees an axis at or above the
    /// threshold sets the latch. A second caller in the same frame, and every later frame until
    /// HandlePressingStates releases it, gets false. Button 5 is reported separately through
    /// GetKeyDown.
    /// </summary>
    public static bool RightTriggerDown()
    {
        if (blockInputForOneFrame)
            return false;

        if (gamepadConnected && currentInput == InputType.Gamepad)
        {
            if (!rightTriggerPressed && (Input.GetAxis("Axis 12") >= controllerPressThreshold || Input.GetAxis("Axis 8") >= controllerPressThreshold))
            {
                rightTriggerPressed = true;
                return true;
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                return true;
            }
        }
        return false;
    }

    public static bool LeftTriggerDown()
    {
        if (blockInputForOneFrame)
            return false;

        if (gamepadConnected && currentInput == InputType.Gamepad)
        {
            if (!leftTriggerPressed && (Input.GetAxis("Axis 13") >= controllerPressThreshold || Input.GetAxis("Axis 7") >= controllerPressThreshold))
            {
                leftTriggerPressed = true;
                return true;
            }
            if (Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns a signed scroll amount from the first source that applies: Axis 4, then Axis 6, both
    /// negated, then the mouse wheel scaled by 20, then the Up or Down arrow as +1 or -1. E.g. Axis
    /// 4 at 0.8 gives -0.8, and a wheel step of 0.1 gives 2. It does not consult
    /// blockInputForOneFrame or currentInput.
    /// </summary>
    public static float Scrolling()
    {
        float ret = 0.0f;
        if (Input.GetAxis("Axis 4") < -controllerPressThreshold || Input.GetAxis("Axis 4") > controllerPressThreshold)
        {
            ret = -Input.GetAxis("Axis 4");
        }
        else if (Input.GetAxis("Axis 6") < -controllerPressThreshold || Input.GetAxis("Axis 6") > controllerPressThreshold)
        {
            ret = -Input.GetAxis("Axis 6");
        }
        else if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            ret = Input.GetAxis("Mouse ScrollWheel") * 20;
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            ret = 1.0f;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            ret = -1.0f;
        }
        return ret;
    }

    /// <summary>
    /// ScrollingUp and ScrollingDown only test the sign of Scrolling, with the block check added.
    /// </summary>
    public static bool ScrollingUp()
    {
        if (blockInputForOneFrame)
            return false;

        if (Scrolling() > 0)
            return true;
        else
            return false;
    }

    public static bool ScrollingDown()
    {
        if (blockInputForOneFrame)
            return false;

        if (Scrolling() < 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns a signed zoom amount, negative for out, with the out side winning when both are
    /// held. Out takes -Axis 13 if past the threshold, else -Axis 7, else -1, which covers button 4
    /// and keypad minus: Axis 13 at 0.1 and Axis 7 at 0.6 give -0.6. In mirrors this with Axis 12,
    /// Axis 8 and +1. Triggers count only through LeftTrigger and RightTrigger, so outside Gamepad
    /// mode only the keypad keys and the wheel (times 30) apply.
    /// </summary>
    public static float Zooming()
    {
        float ret = 0.0f;
        if (LeftTrigger() || Input.GetKey(KeyCode.KeypadMinus))
        {
            ret = -Input.GetAxis("Axis 13");
            if (ret > -controllerPressThreshold)
                ret = -Input.GetAxis("Axis 7");
            if(ret > -controllerPressThreshold)
                ret = -1;
        }
        else if (RightTrigger() || Input.GetKey(KeyCode.KeypadPlus))
        {
            ret = Input.GetAxis("Axis 12");
            if (ret < controllerPressThreshold)
                ret = Input.GetAxis("Axis 8");
            if(ret < controllerPressThreshold)
                ret = 1;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            ret = Input.GetAxis("Mouse ScrollWheel") * 30;
        }
        return ret;
    }

    public static bool ZoomIn()
    {
        if (blockInputForOneFrame)
            return false;

        if (Zooming() > 0)
            return true;
        else
            return false;
    }

    public static bool ZoomOut()
    {
        if (blockInputForOneFrame)
            return false;

        if (Zooming() < 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Held direction, independent of currentInput and analogPressed: the arrow key, or Axis 5 or
    /// Axis X past the threshold. IsRight, IsUp and IsDown match it with their own signs.
    /// </summary>
    public static bool IsLeft()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Axis 5") < -controllerPressThreshold || Input.GetAxis("Axis X") < -controllerPressThreshold)
        {
            return true;
        }
        return false;
    }

    public static bool IsRight()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Axis 5") > controllerPressThreshold || Input.GetAxis("Axis X") > controllerPressThreshold)
        {
            return true;
        }
        return false;
    }

    public static bool IsUp()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Axis 6") < -controllerPressThreshold || Input.GetAxis("Axis Y") < -controllerPressThreshold)
        {
            return true;
        }
        return false;
    }

    public static bool IsDown()
    {
        if (blockInputForOneFrame)
            return false;

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Axis 6") > controllerPressThreshold || Input.GetAxis("Axis Y") > controllerPressThreshold)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the stick latch so the next gamepad query can fire; if the stick is still deflected,
    /// one more step is reported before LateUpdate sets the latch again.
    /// </summary>
    public static void ResetAnalogPressed()
    {
        analogPressed = false;
    }
}
