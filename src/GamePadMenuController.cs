/*
 * Drives gamepad navigation of NGUI menus. It keeps one focused GPSelectableElement and moves a
 * single shared highlight sprite onto that element's highlight target. While a joystick is active,
 * Update turns directions into neighbour selection and the jump button into press and click. The X
 * and Y buttons route to pause, options or in-app panels. OnInputModeChange switches between
 * gamepad and touch, and it raises InputModeChanged so that SelectElement ignores further calls
 * until LateUpdate clears the flag. A repeating CallRebuild, run outside gameplay, re-registers
 * the highlight with its panel so that NGUI redraws it in the right order.
 */
using UnityEngine;
using System;
using System.Collections;

public class GamePadMenuController : MonoBehaviour
{
	/// <summary>
	/// Focused element. The highlight sprite is reparented under its highlight target.
	/// </summary>
	[SerializeField]
	public GPSelectableElement activeElement;
	/// <summary>
	/// The element that was active before the latest SelectElement or UnFocus call.
	/// </summary>
	[SerializeField]
	public GPSelectableElement lastSelectedElement;
	/// <summary>
	/// The one highlight object shared by all elements. Code here reads its UISprite, UIWidget,
	/// TweenAlpha and UITweener components.
	/// </summary>
	[SerializeField]
	GameObject ControllerHighlight;
	
	/// <summary>
	/// Set by SetHighlightState. It is true between a jump-button press and its release, so a
	/// release without a registered press does not click.
	/// </summary>
	bool SelectionButtonPressed;

	/// <summary>
	/// True from an OnInputModeChange call until the following LateUpdate. SelectElement returns
	/// early while it is set.
	/// </summary>
	public bool InputModeChanged;

	void Awake ()
	{
		// CallRebuild is found by name; the first call comes after 0.75 s and then one every 0.5 s
		// while the component is enabled.
		InvokeRepeating ("CallRebuild", 0.75f, 0.5f);
		InputModeChanged = false;
	}

	void Start ()
	{
		ActivateHighlight (false);
	}
	
	void Update ()
	{
		//controls switched
		if (InputController.ActiveJoystickID > -1) {
			// Brings the highlight back after a switch to gamepad, but only for elements with a
			// UIWidget whose name does not contain "overlay" in any letter case.
			if (!ControllerHighlight.gameObject.activeInHierarchy &&
			    activeElement != null && 
			    activeElement.GetComponent<UIWidget> () != null &&
			    !activeElement.name.ToLower ().Contains ("overlay")) {
				ActivateHighlight (true);
			}
			ReadGamePadInput ();
		}
		else if (ControllerHighlight.gameObject.activeInHierarchy) {
			ActivateHighlight (false);
		}
	
	}

	void LateUpdate ()
	{
		// LateUpdate runs after every Update, so the selection block raised by OnInputModeChange
		// lasts only for the rest of that frame.
		if (InputModeChanged)
			InputModeChanged = false;
	}

	/// <summary>
	/// Returns the focused button to its Normal colour, remembers the element as last selected,
	/// deselects it and hides the highlight.
	/// </summary>
	public void UnFocus ()
	{

		if (activeElement != null) {
			UIButton b = activeElement.GetComponent <UIButton> ();
			if (b != null) {
				b.SetState (UIButtonColor.State.Normal, false);
			}

			lastSelectedElement = activeElement;
			activeElement.SetSelected (false);
		}
		activeElement = null;
		
		if (ControllerHighlight != null) {
			ControllerHighlight.gameObject.SetActive (false);
		}
		
	}

	public void OnInputModeChange (bool gamepadActive)
	{
		//Gamepad active	
		if (gamepadActive) {

			if (PanelsController.Instance.getTopPanel () != null) {
				PanelsController.Instance.getTopPanel ().GPSelectLastElement ();
			}

			// During gameplay, if X reads true at the moment of the switch, the panels' gamepad
			// controller gets an extra Update in this frame.
			if ((GameController.Instance.State () == GameController.GameState.Game) && InputController.ButtonX ()) {
				PanelsController.Instance.GamepadController.Update ();
			}
				
			// On the world map, the collider is enabled and repositioned for gamepad use and
			// disabled for touch.
			if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
				WorldMapController.Instance.SetColliderActive (true);
				WorldMapController.Instance.ResetColliderPosition ();
			}
			
			
		}//Touch active
		else {

			UnFocus ();
			if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap) {
				WorldMapController.Instance.SetColliderActive (false);
			}
		}

		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game && GameController.Instance.IsTutorialRun ()) {
			//refresh Button description label
			PanelsController.Instance.Tutorial.RefreshDescription();
		}


		if (GPIconController.Instance != null) {
			GPIconController.Instance.InputModeChanged ();
		}


		InputModeChanged = true;
	}

	public void SelectElement (GPSelectableElement element)
	{
		//cant select with touch
		if (InputController.ActiveJoystickID < 0) {
			return;
		}

		if (InputModeChanged)
			return;
		
		if (element == null) {
			return;
		}
		

		// Recorded before the active-state check, so it changes even when the selection is refused
		// below.
		lastSelectedElement = activeElement;

		// Inactive elements cannot be selected, except the one named "HUD_Button_Back", which is
		// switched back on.
		if (!element.gameObject.activeInHierarchy) {

			//EXCEPTION
			//In the game, before your first run, unlocking the first item takes you back to the minigame
			//we need to be able select the back button here..the only way to do this is to re-activate it
			if (element.gameObject.name == "HUD_Button_Back") {
				element.gameObject.SetActive (true);
			} else {
				return;
			}

		}

		if (PanelsController.Instance.getTopPanel () != null) {
			// The top panel remembers this element so that GPSelectLastElement can restore it
			// after a return to gamepad mode.
			PanelsController.Instance.getTopPanel ().GPSetLastElement (element);
		}

		if (activeElement != null) {
			UIButton b = activeElement.GetComponent <UIButton> ();
			// Buttons tagged "Button_Category" keep their current colour state when focus leaves
			// them.
			if (b != null && b.gameObject.tag != "Button_Category") {
				b.SetState (UIButtonColor.State.Normal, false);
			}
			activeElement.SetSelected (false);
		}
		
		activeElement = element;

	
		
		// activeElement is already the new element here, so this clears any pressed enlargement
		// and restores the 0.40 s tween duration on the highlight.
		SetHighlightState (false);
		
		//get sprite & target trans
		UISprite sprite = ControllerHighlight.GetComponent <UISprite> ();
		Transform targetTrans = activeElement.GetHighlightTarget ();


		// The highlight is shown only when the target has a UIWidget; it is reparented, reset to
		// an identity local transform, and anchored so that it follows the target's bounds.
		if (targetTrans.GetComponent<UIWidget>() != null) {

			if (!ControllerHighlight.gameObject.activeSelf) {
				ControllerHighlight.gameObject.SetActive(true);
			}

			//assign parent
			sprite.transform.parent = element.GetHighlightTarget ().transform;
			sprite.spriteName = activeElement.GetHighlightSpriteName ();
			
			//set scale and position
			sprite.transform.localScale = new Vector3 (1, 1, 1);
			sprite.transform.localEulerAngles = new Vector3 (0, 0, 0);
			sprite.transform.localPosition = new Vector3 (0, 0, 0);
			//force anchoring 
			sprite.SetAnchor (targetTrans);
			
		}else {
			//hide highlight when no Widget present
			ControllerHighlight.gameObject.SetActive (false);
		}
		
		element.SetSelected (true);
		
		UIWidget widg = sprite.GetComponent <UIWidget>();
		UIWidget widgold = element.GetHighlightTarget ().GetComponent<UIWidget>();

		// When the highlight is visible, the panel is forced to re-sort. If the target sits more
		// than one depth step above the highlight (for example target 10 and highlight 5, since 9
		// > 5), the rebuild is put off by one frame; otherwise it runs at once.
		if (widg != null && widgold != null && ControllerHighlight.gameObject.activeInHierarchy) {

			//recompute texture
				sprite.SetDirty ();
				if (sprite.panel != null) {
					if (widgold.depth - 1 > widg.depth) {
						//delayed
						StartCoroutine (DelayDrawCallRebuildForOneFrame (sprite));
					} else {
						// Removing and re-adding the widget makes the panel register the
						// reparented sprite again before it sorts and rebuilds its draw calls.
						sprite.panel.RemoveWidget (sprite);
						sprite.panel.AddWidget (sprite);
						sprite.panel.SortWidgets ();
						sprite.panel.RebuildAllDrawCalls ();
						sprite.panel.SetDirty ();
						sprite.panel.Refresh ();
					}
				}
			
			
			NGUITools.MarkParentAsChanged (sprite.gameObject);
		}


		// The highlight must carry a UITweener. Starting at factor 0.30 skips the first 30 % of
		// the pulse.
		UITweener tween = sprite.GetComponent <UITweener> ();
		tween.tweenFactor = 0.30f;
		tween.PlayForward ();

	}
	
	/// <summary>
	/// Outside gameplay, each repeating call schedules a one-frame-delayed rebuild of the
	/// highlight's panel, provided a UISprite and panel exist.
	/// </summary>
	void CallRebuild ()
	{
		if (GameController.Instance.State () != GameController.GameState.Game) {
			UISprite sprite = ControllerHighlight.GetComponent<UISprite> ();
			if (sprite != null && sprite.panel != null) {
				StartCoroutine (DelayDrawCallRebuildForOneFrame (sprite));
			}
		}
	}

	/// <summary>
	/// Waits one frame, then sets the highlight widget's depth to newDepth.
	/// </summary>
	IEnumerator DelayDepthAdjustmentForOneFrame (int newDepth)
	{
		// Yielding any plain value resumes the coroutine on the next frame.
		yield return 1;
		ControllerHighlight.GetComponent<UIWidget> ().depth = newDepth;
	}

	IEnumerator DelayDrawCallRebuildForOneFrame (UISprite sprite)
	{
		//one frame delayed
		yield return 1;
		        
		// Checked again after the wait, because the sprite may have left its panel during that
		// frame.
		if (sprite.panel != null) {
			sprite.panel.RemoveWidget (sprite);
			sprite.panel.AddWidget (sprite);
			sprite.panel.SortWidgets ();
			sprite.panel.RebuildAllDrawCalls ();
			sprite.panel.SetDirty ();
			sprite.panel.Refresh ();
		}
	}

	/// <summary>
	/// The alpha tween is rewound and stopped when the highlight's parent is named "GC" or no
	/// element is focused.
	/// </summary>
	public void ActivateHighlight (bool activate)
	{
		ControllerHighlight.SetActive (activate);
		if (ControllerHighlight.transform.parent.name == "GC" || activeElement == null) {
			ControllerHighlight.GetComponent<TweenAlpha> ().tweenFactor = 0.0f;
			ControllerHighlight.GetComponent<TweenAlpha> ().enabled = false;
		}
		
	}

	public void RefreshHighlight ()
	{
		// Makes NGUI recompute the highlight's anchors, for example after the target has moved or
		// resized.
		ControllerHighlight.GetComponent<UISprite> ().ResetAnchors ();
	}

	/// <summary>
	/// Pressed widens the highlight by 7 px on every side and holds its tween at factor 1 with a
	/// very long duration. Released puts the anchors flush again and sets a 0.40 s duration. With
	/// no focused element, target or sprite, nothing changes, and that includes
	/// SelectionButtonPressed.
	/// </summary>
	void SetHighlightState (bool pressed)
	{
		if (activeElement == null)
			return;
		
		UISprite sprite = ControllerHighlight.GetComponent<UISprite> ();
		Transform targetTrans = activeElement.GetHighlightTarget ();
		if (sprite == null || targetTrans == null) {
			return;
		}
		
		SelectionButtonPressed = pressed;
		
		if (pressed) {
			sprite.leftAnchor.absolute = -7;
			sprite.rightAnchor.absolute = 7;
			sprite.topAnchor.absolute = 7;
			sprite.bottomAnchor.absolute = -7;
			//prevent tweening while lighting the button
			sprite.GetComponent<UITweener> ().tweenFactor = 1;
			sprite.GetComponent<UITweener> ().duration = 999999;
		} else {
			sprite.leftAnchor.absolute = 0;
			sprite.rightAnchor.absolute = 0;
			sprite.topAnchor.absolute = 0;
			sprite.bottomAnchor.absolute = 0;
			sprite.GetComponent<UITweener> ().duration = 0.40f;
		}
	}
	
	
	void ReadGamePadInput ()
	{
		if (InputController.ActiveJoystickID < 0) {
			return;
		}

		// Gamepad menu input is ignored entirely in the MoreGames scene.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.MoreGames)
			return;

		// Only one action is handled per frame, in this order: left, right, up, down, jump press,
		// jump release, X, then Y. Each move restarts a 0.2 s timer that calls
		// InputController.ResetAnalogPressed.
		if (InputController.Left ()) {
			if (activeElement != null) {
				SelectElement (activeElement.GetNeighbour (GPSelectableElement.Neighbour.Left));
			}
			CancelInvoke ("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", .2F);
		} else if (InputController.Right ()) {
			if (activeElement != null) {
				SelectElement (activeElement.GetNeighbour (GPSelectableElement.Neighbour.Right));
			}
			CancelInvoke ("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", .2F);
		} else if (InputController.Up ()) {
			if (activeElement != null) {
				SelectElement (activeElement.GetNeighbour (GPSelectableElement.Neighbour.Up));
			}
			CancelInvoke ("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", .2F);
		} else if (InputController.Down ()) {
			if (activeElement != null) {
				SelectElement (activeElement.GetNeighbour (GPSelectableElement.Neighbour.Down));
			}
			CancelInvoke ("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", .2F);
		} else if (InputController.JumpButtonDown (true)) {
			
			// The press is shown on the highlight first; the click is sent only on release.
			SetHighlightState (true);
			if (activeElement != null) {
				activeElement.GPOnPress (true);
			}

		} else if (InputController.JumpButtonUp (true)) {
			
			if (activeElement != null && SelectionButtonPressed) {
				activeElement.GPOnClick ();
			}
			
			SetHighlightState (false);
		}
		//Pause
		else if (InputController.ButtonX () && !PanelsController.Instance.CountingDown) {
			if (PanelsController.Instance.PausePanel != null || PanelsController.Instance.OptionsInMenu != null) {
				if (PanelsController.Instance.IntroductionPanel != null && 
				    PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy) {
					return;
				}
				
				if (PanelsController.Instance.RateMe && 
				    PanelsController.Instance.RateMe.gameObject.activeInHierarchy) {
					return;
				}
				
				if (PanelsController.Instance.PausePanel != null && PanelsController.Instance.PausePanel.gameObject.activeInHierarchy) {
					PanelsController.Instance.PausePanel.Back();
				}else if (PanelsController.Instance.OptionsInMenu != null && 
				          PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy) {
					PanelsController.Instance.OptionsInMenu.Back();
				}else if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame
				          && PanelsController.Instance.InApp
				          && PanelsController.Instance.InApp.gameObject.activeInHierarchy){
					return;
				} else if (PanelsController.Instance.MenuHUD != null && PanelsController.Instance.MenuHUD.gameObject.activeInHierarchy 
				           && GameController.Instance.sceneLoaded != GameController.Scenes.MiniGame) {
					PanelsController.Instance.MenuHUD.Button_Options ();
				} else if (PanelsController.Instance.HudPanel != null && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy) {
					PanelsController.Instance.HudPanel.Button_Options ();
				} else if (PanelsController.Instance.MiniGameUI != null && PanelsController.Instance.MiniGameUI.gameObject.activeInHierarchy 
				           && MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver) {
					PanelsController.Instance.MiniGameUI.Button_Pause ();
				}

			}
		}
		//In-App
		else if (InputController.ButtonY () && !PanelsController.Instance.CountingDown) {
		  // Y closes a visible in-app panel and stops there.
		  if (PanelsController.Instance.InApp && PanelsController.Instance.InApp.gameObject.activeInHierarchy){
				PanelsController.Instance.InApp.Back();
				return;
		  }
			if (PanelsController.Instance.InApp != null) {
				// Otherwise the in-app panel opens from the menu HUD, but only when no pause,
				// rate, introduction or options panel is visible.
				if (PanelsController.Instance.PausePanel == null || 
				    (PanelsController.Instance.PausePanel != null && PanelsController.Instance.PausePanel.gameObject.activeInHierarchy == false)) {
					if (PanelsController.Instance.RateMe && 
					    PanelsController.Instance.RateMe.gameObject.activeInHierarchy) {
						return;
					}
					
					if (PanelsController.Instance.IntroductionPanel != null && 
					    PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy) {
						return;
					}
					
					if( PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy){
						return;
					}

					if (PanelsController.Instance.InApp.gameObject.activeInHierarchy) {
						PanelsController.Instance.ClosePanel (PanelsController.Instance.InApp);
					}else if (PanelsController.Instance.MenuHUD != null) {
						PanelsController.Instance.MenuHUD.Button_InApp ();
					}
				}
			}

		}
	}
	
	/// <summary>
	/// Cancels any other pending call, so a burst of moves ends in a single reset.
	/// </summary>
	void ReenableAnalogInput ()
	{
		CancelInvoke ("ReenableAnalogInput");
		InputController.ResetAnalogPressed ();
	}
}
