using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Toast for short game messages (controller connected, purchase done or failed): each text slides
/// in with the tween, stays 2 s and slides out; texts arriving meanwhile wait their turn. Timed in
/// real time, so it also runs while the game is paused.
/// </summary>
public class GameNotification : MonoBehaviour
{
	public static GameNotification instance = null;

	private Queue<string> queue = new Queue<string>();
	private bool shown;
	// Real time of the next step (slide out, or show the next text); -1 while idle.
	private float nextStep = -1f;

	/// <summary>
	/// The first instance survives scene loads; later copies destroy themselves.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Show(string text)
	{
		queue.Enqueue(text);
		if (nextStep < 0f)
			ShowNext();
	}

	void ShowNext()
	{
		if (queue.Count == 0)
			return;
		UITweener tween = GetComponent<UITweener>();
		GetComponentInChildren<UILabel>().text = queue.Dequeue();
		tween.ResetToBeginning();
		tween.PlayForward();
		shown = true;
		nextStep = Time.realtimeSinceStartup + tween.duration + 2f;
	}

	void Update()
	{
		if (nextStep < 0f || Time.realtimeSinceStartup < nextStep)
			return;
		if (shown)
		{
			UITweener tween = GetComponent<UITweener>();
			tween.PlayReverse();
			shown = false;
			nextStep = Time.realtimeSinceStartup + tween.duration;
		}
		else
		{
			nextStep = -1f;
			ShowNext();
		}
	}
}
