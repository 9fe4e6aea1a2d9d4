using UnityEngine;

/// <summary>
/// Keeps the gamepad glyphs of the open panels in step with the input mode.
/// </summary>
public class GPIconController : MonoBehaviour
{
	public static GPIconController Instance;

	private GPIcon[] targets = new GPIcon[0];

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Collects the icons now active (panels just opened) and refreshes them.
	/// </summary>
	public void RefreshTargets()
	{
		targets = FindObjectsOfType<GPIcon>();
		InputModeChanged();
	}

	public void InputModeChanged()
	{
		foreach (GPIcon icon in targets)
		{
			if (icon != null)
				icon.Refresh();
		}
	}
}
