using UnityEngine;

/// <summary>
/// In-game overlay text: the power-up effect titles and the 3-2-1 countdown that resumes a paused
/// run. The countdown runs in real time, since the game stays frozen (timeScale 0) until it ends.
/// </summary>
public class UIEffectsController : MonoBehaviour
{
	public static UIEffectsController Instance;

	private int count;
	private float interval;
	private float nextTick;

	void Awake()
	{
		Instance = this;
	}

	public void PlayEffect(string text)
	{
		UILabel label = GetComponentInChildren<UILabel>();
		label.text = text;
		foreach (UITweener tween in label.GetComponents<UITweener>())
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	/// <summary>
	/// Shows from, from-1, ... 1, each for interval seconds, then resumes the run.
	/// </summary>
	public void Countdown(int from, float interval)
	{
		count = from;
		this.interval = interval;
		PanelsController.Instance.CountingDown = true;
		PlayEffect(count.ToString());
		nextTick = Time.realtimeSinceStartup + interval;
	}

	/// <summary>
	/// Stops the countdown; the game stays paused.
	/// </summary>
	public void CancelCountdown()
	{
		count = 0;
		PanelsController.Instance.CountingDown = false;
		GetComponentInChildren<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// Finishes the countdown now: time runs again and the scroll speed from before the pause is
	/// restored (not on the stage or at the level end, which drive their own speed).
	/// </summary>
	public void EndCountdown()
	{
		CancelCountdown();
		Time.timeScale = 1f;
		PlayerControl control = GameController.Instance.stateSwitcher.GetCurrentControl();
		if (!(control is PlayerControl_Stage) && !(control is PlayerControl_LevelEnd))
			PanelsController.Instance.PausePanel.ContinueScrolling();
	}

	void Update()
	{
		if (count == 0 || Time.realtimeSinceStartup < nextTick)
			return;
		if (--count == 0)
		{
			EndCountdown();
			return;
		}
		PlayEffect(count.ToString());
		nextTick += interval;
	}
}
