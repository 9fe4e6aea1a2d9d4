using UnityEngine;

/// <summary>
/// A star socket of a score screen for one mission slot: the star pops in when that mission is
/// done; on the endless score the fill shows the mission's progress and a done mission is replaced
/// by the next one.
/// </summary>
public class ScoreScreenStar : MonoBehaviour
{
	public GameObject star;
	// Optional: the progress ring of the endless score.
	public UISprite fill;

	private int slot;

	public void Init()
	{
		star.SetActive(false);
	}

	/// <summary>
	/// Reveals star starIndex (1-3) and returns how long its animation takes; an empty socket
	/// returns a short pause.
	/// </summary>
	public float SolveStar(int starIndex)
	{
		slot = starIndex - 1;
		RefreshFillAmount();
		if (!MissionDone())
			return 0.2f;
		star.SetActive(true);
		float length = 0f;
		foreach (UITweener tween in star.GetComponents<UITweener>())
		{
			tween.ResetToBeginning();
			tween.PlayForward();
			length = Mathf.Max(length, tween.delay + tween.duration);
		}
		AudioController.Instance.PlaySound(SoundClip.LevelEndStar1 + slot);
		return length;
	}

	/// <summary>
	/// Endless levels: a done mission in slot index gives way to the next mission of that slot,
	/// shown in its row with an empty socket.
	/// </summary>
	public void Replace(int index)
	{
		slot = index;
		if (!MissionDone())
			return;
		Mission next = MissionController.instance.SelectNewMission(index);
		GetComponentInParent<Panel_EndlessMissionScore>().InitMisison(next, index);
		Init();
	}

	public void RefreshFillAmount()
	{
		Mission mission = MissionController.instance.GetActiveMissions()[slot];
		if (fill != null)
			fill.fillAmount = mission != null ? mission.GetProgress() / 100f : 0f;
	}

	private bool MissionDone()
	{
		Mission mission = MissionController.instance.GetActiveMissions()[slot];
		return mission != null && mission.GetProgress() >= 100f;
	}
}
