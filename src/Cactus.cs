/*
 * Replays its scale tween from the start on every player touch and marks the first touch per
 * enable in sendInfo.
 */
using UnityEngine;

public class Cactus : MonoBehaviour
{
    bool sendInfo;
    TweenScale tween;

    void OnEnable()
    {
        sendInfo = false;
        tween = GetComponent<TweenScale>();
        tween.enabled = false;
    }

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			tween.enabled = true;
			tween.ResetToBeginning();
			tween.PlayForward();

			if(sendInfo)
			{
				return;
			}
			sendInfo = true;
		}
	}
}
