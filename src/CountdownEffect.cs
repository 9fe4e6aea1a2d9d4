/*
 * Shows a last-ten-seconds countdown label with a scale and alpha pulse on each new second, for
 * levels that are not endless. Start disables the whole object for endless levels; otherwise it
 * caches the tweens and label of the "Text" child and calls Reset. Update does nothing until the
 * game has started and outside tutorial runs. It hides the label while more than one panel is
 * stacked and shows it again when exactly one remains.
 */
using UnityEngine;

public class CountdownEffect : MonoBehaviour
{
	TweenScale scaleTween;
	TweenAlpha alphaTween;
	UILabel label;

	float prevTime;
	bool textEnabled;

	void Start ()
	{
		if (GameController.Instance.IsEndlessLevel ()) {
			this.gameObject.SetActive (false);
		} else {
			Transform trans = transform.Find ("Text");
			scaleTween = trans.GetComponent<TweenScale> ();
			alphaTween = trans.GetComponent<TweenAlpha> ();
			label = trans.GetComponent<UILabel> ();
			Reset ();
		}
	}
	
	/// <summary>
	/// Rewinds both tweens and makes the label visible. It sets prevTime to 11 so that the first
	/// tick fires as soon as the remaining time drops below 10 seconds.
	/// </summary>
	public void Reset ()
	{
		if (scaleTween)
			scaleTween.ResetToBeginning ();
		if (alphaTween)
			alphaTween.ResetToBeginning ();
		prevTime = 11f;
		label.enabled = textEnabled = true;
	}
	
	void Update ()
	{
		if (!GameController.Instance.GetGameStarted () || GameController.Instance.IsTutorialRun ()) {
			return;
		}

		if (textEnabled) {
			if (PanelsController.Instance.PanelStack.Count > 1) {
				label.enabled = textEnabled = false;
			}
		} else if (PanelsController.Instance.PanelStack.Count == 1) {
			label.enabled = textEnabled = true;
		}
			
		float time = GameController.Instance.GetRemainLevelTime ();
		// Fires only once the time has fallen more than one second below the last shown value. For
		// example, at 9.98 the label shows "00:10" and prevTime becomes 9.98, so the next tick
		// comes below 8.98.
		if (time <= 10f && prevTime - time > 1f) {
			float seconds = Mathf.CeilToInt (time);
			// Pads single digits, so 9 becomes "00:09".
			label.text = "00:" + (seconds >= 10 ? seconds.ToString () : "0" + seconds.ToString ());
			scaleTween.ResetToBeginning ();
			scaleTween.PlayForward ();
			alphaTween.ResetToBeginning ();
			alphaTween.PlayForward ();
			prevTime = time;
		}
	}
}
