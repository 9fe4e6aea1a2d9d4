using UnityEngine;

/// <summary>
/// The player in the backstage room ("Panel_Room/Room/BackstagePlayer", rig "Player_Rig"). Its idle
/// animations fire the eating, laughing and other sounds; while muted (an ad is showing) the rig
/// holds still, so they stay silent.
/// </summary>
public class BackstagePlayer : MonoBehaviour
{
	public bool muted;

	private Animator rig;

	private void Awake()
	{
		rig = transform.Find("Player_Rig").GetComponent<Animator>();
	}

	private void Update()
	{
		rig.speed = muted ? 0 : 1;
	}

	/// <summary>
	/// The room's transition tweens switch the anchor off to move the player; this puts it back.
	/// </summary>
	public void Reposition()
	{
		GetComponent<UIAnchor>().enabled = true;
	}

	public void PlayIntroAnim(float delay)
	{
		CancelInvoke("TriggerIntro");
		Invoke("TriggerIntro", delay);
	}

	private void TriggerIntro()
	{
		rig.SetTrigger("TriggerIntro");
	}
}
