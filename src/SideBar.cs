using UnityEngine;

/// <summary>
/// A panel's left or right button bar that unfolds with its tween when the panel opens and folds
/// back when it closes, like NavButtons.
/// </summary>
public class SideBar : MonoBehaviour
{
	public void Expand()
	{
		UITweener tween = GetComponent<UITweener>();
		tween.PlayForward();
		// A disabled panel keeps the bar rewound, so it unfolds from the start.
		if (!GetComponentInParent<Panel>().IsEnabled)
			tween.tweenFactor = 0f;
	}

	public void Close(bool instant)
	{
		UITweener tween = GetComponent<UITweener>();
		tween.PlayReverse();
		// Instant jumps to the folded end; on a disabled panel the fold plays in full.
		if (instant)
			tween.tweenFactor = 0f;
		else if (!GetComponentInParent<Panel>().IsEnabled)
			tween.tweenFactor = 1f;
	}
}
