using UnityEngine;

/// <summary>
/// A gamepad button glyph beside a menu button. It is shown only while a gamepad drives the menus;
/// GPIconController refreshes it.
/// </summary>
public class GPIcon : MonoBehaviour
{
	public enum ButtonType
	{
		A,
		B,
		X,
		Y
	}

	public ButtonType button;

	/// <summary>
	/// The glyph of the active pad: "spr_GP_PS_A" on a Sony pad, "spr_GP_Default_A" on any other.
	/// </summary>
	public static string GetSpriteNameForProfile(ButtonType type)
	{
		string[] names = Input.GetJoystickNames();
		int id = InputController.ActiveJoystickID;
		string pad = id > 0 && id <= names.Length ? names[id - 1].ToUpper() : string.Empty;
		string profile = pad.Contains("SONY") || pad.Contains("PLAYSTATION") ? "PS" : "Default";
		return "spr_GP_" + profile + "_" + type;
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
