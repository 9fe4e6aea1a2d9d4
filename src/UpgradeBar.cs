using UnityEngine;

/// <summary>
/// The level gauge of an upgrade row: filled in proportion to the bought level out of the steps.
/// </summary>
public class UpgradeBar : MonoBehaviour
{
	public UISprite fill;

	private int steps;

	public void SetBar(int steps, int level)
	{
		this.steps = steps;
		SetLevel(level);
	}

	/// <summary>
	/// Locked (-2) and new (-1) upgrades show an empty bar.
	/// </summary>
	public void SetLevel(int level)
	{
		fill.fillAmount = steps > 0 ? Mathf.Clamp01((float)level / steps) : 0f;
	}
}
