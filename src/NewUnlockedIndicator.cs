using UnityEngine;

/// <summary>
/// The "new" badge on a newly unlocked shop item or upgrade.
/// </summary>
public class NewUnlockedIndicator : MonoBehaviour
{
	private bool visible;

	public bool IsVisible()
	{
		return visible;
	}

	/// <summary>
	/// With animate the badge pops in (or shrinks away) through its tween; otherwise it appears or
	/// disappears at once.
	/// </summary>
	public void Show(bool show, bool animate)
	{
		visible = show;
		UITweener tween = GetComponent<UITweener>();
		if (animate && tween != null && (show || gameObject.activeSelf))
		{
			gameObject.SetActive(true);
			if (show)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			else
			{
				tween.PlayReverse();
			}
		}
		else
		{
			gameObject.SetActive(show);
		}
	}
}
