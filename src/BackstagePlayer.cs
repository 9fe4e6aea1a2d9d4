using UnityEngine;

/// <summary>
/// The player in the backstage room ("Panel_Room/Room/BackstagePlayer", rig "Player_Rig"); muted
/// while an ad is showing.
/// </summary>
public class BackstagePlayer : MonoBehaviour
{
	public bool muted;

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
		transform.Find("Player_Rig").GetComponent<Animator>().SetTrigger("TriggerIntro");
	}
}
