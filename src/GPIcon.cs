using UnityEngine;

/// <summary>
/// A gamepad button glyph beside a menu button. It is shown only while a gamepad drives the menus;
/// GPIconController refreshes it.
/// </summary>
public class GPIcon : MonoBehaviour
{
	public enum ButtonType
	{
		A
	}

	public ButtonType button;

	/// <summary>
	/// The glyph of the button in the default pad profile, e.g. "spr_GP_Default_A".
	/// </summary>
	public static string GetSpriteNameForProfile(ButtonType type)
	{
		return "spr_GP_Default_" + type;
	}

	public void Refresh()
	{
		UISprite sprite = GetComponent<UISprite>();
		// The widget is switched, not the object, so a hidden icon can still be found again.
		sprite.enabled = InputController.currentInput == InputController.InputType.Gamepad;
		if (sprite.enabled)
			sprite.spriteName = GetSpriteNameForProfile(button);
	}
}
