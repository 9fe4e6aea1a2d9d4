using UnityEngine;

/// <summary>
/// Sits on the reference font prefab (Resources/Fonts/SDLFont) that every label uses, and points it
/// at the font of the current language. SetFont may come before or after Init.
/// </summary>
public class FontSwitcher : MonoBehaviour
{
	public enum Fonts
	{
		Default,
		Garuda,
		Slackey
	}

	// One font per Fonts value, in that order.
	public Object[] fonts;
	// The font the reference font stands for now.
	public Object activeFont;

	private static FontSwitcher instance;
	private static Fonts selected = Fonts.Slackey;

	public void Init()
	{
		instance = this;
		Apply();
	}

	public static void SetFont(Fonts font)
	{
		selected = font;
		if (instance != null)
			instance.Apply();
	}

	private void Apply()
	{
		activeFont = fonts[(int)selected];
	}
}
