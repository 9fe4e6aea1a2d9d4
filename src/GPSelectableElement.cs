using UnityEngine;

/// <summary>
/// One stop of gamepad navigation: GamePadMenuController moves along the UP/DOWN/LEFT/RIGHT links,
/// frames the element with its highlight and presses it with the jump button.
/// </summary>
public class GPSelectableElement : MonoBehaviour
{
	public enum Neighbour
	{
		Left,
		Right,
		Up,
		Down
	}

	public GPSelectableElement LEFT;
	public GPSelectableElement RIGHT;
	public GPSelectableElement UP;
	public GPSelectableElement DOWN;

	// Run when the pad leaves this element in that direction, before the linked neighbour (if
	// any) is selected; grids use them to move the selection themselves.
	public EventDelegate NotifyOnGamepadLEFT = new EventDelegate();
	public EventDelegate NotifyOnGamepadRIGHT = new EventDelegate();
	public EventDelegate NotifyOnGamepadUP = new EventDelegate();
	public EventDelegate NotifyOnGamepadDOWN = new EventDelegate();

	// The highlight frames this transform (default: the element) with this sprite (default: the
	// target's own sprite).
	[SerializeField]
	private Transform highlightTarget;
	[SerializeField]
	private string highlightSprite;

	private bool selected;

	public GPSelectableElement GetNeighbour(Neighbour neighbour)
	{
		switch (neighbour)
		{
			case Neighbour.Left:
				return Leave(NotifyOnGamepadLEFT, LEFT);
			case Neighbour.Right:
				return Leave(NotifyOnGamepadRIGHT, RIGHT);
			case Neighbour.Up:
				return Leave(NotifyOnGamepadUP, UP);
			default:
				return Leave(NotifyOnGamepadDOWN, DOWN);
		}
	}

	private GPSelectableElement Leave(EventDelegate notify, GPSelectableElement neighbour)
	{
		notify.Execute();
		return neighbour;
	}

	/// <summary>
	/// A selected button shows its hover state; on deselection GamePadMenuController resets it.
	/// </summary>
	public void SetSelected(bool selected)
	{
		this.selected = selected;
		if (selected)
			SetButtonState(UIButtonColor.State.Hover);
	}

	public Transform GetHighlightTarget()
	{
		return highlightTarget != null ? highlightTarget : transform;
	}

	public string GetHighlightSpriteName()
	{
		if (!string.IsNullOrEmpty(highlightSprite))
			return highlightSprite;
		UISprite sprite = GetHighlightTarget().GetComponent<UISprite>();
		return sprite != null ? sprite.spriteName : null;
	}

	public void GPOnPress(bool pressed)
	{
		SetButtonState(pressed ? UIButtonColor.State.Pressed : selected ? UIButtonColor.State.Hover : UIButtonColor.State.Normal);
	}

	/// <summary>
	/// Does what a tap on the element does: its button's click delegates, else its click listener,
	/// else the map marker's click. A disabled button does nothing.
	/// </summary>
	public void GPOnClick()
	{
		GPOnPress(false);
		UIButton button = GetComponent<UIButton>();
		UIEventListener listener = GetComponent<UIEventListener>();
		WorldMapButton mapButton = GetComponent<WorldMapButton>();
		if (button != null && button.onClick.Count > 0)
		{
			if (button.enabled)
				EventDelegate.Execute(button.onClick);
		}
		else if (listener != null && listener.onClick != null)
			listener.onClick(gameObject);
		else if (mapButton != null)
			mapButton.OnMouseUpAsButton();
	}

	private void SetButtonState(UIButtonColor.State state)
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null && button.enabled)
			button.SetState(state, false);
	}
}
