/*
 * Reports a single miss to the mission system when the box scrolls more than 7 units left of the
 * game offset without the player having touched it.
 */
using UnityEngine;

public class SoundBoxCollider : MonoBehaviour {

	private bool used;
    public bool sentMissionInfo;
	private ScrollController sController;

	// Use this for initialization
	void Start () {
		this.sController = GameController.Instance.ScrollController;
	}

	void OnEnable() {
		// Both flags are cleared on enable so a reused box can report again.
		this.used = false;
	    this.sentMissionInfo = false;
	}

	public void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag("Player")) {
			this.used = true;
		    // If the player is already dead on contact, the box's collider is turned off.
		    if (GameController.Instance.stateSwitcher.GetCurrentControl().playerDead)
		    {
		        GetComponent<BoxCollider2D>().enabled = false;
		    }
		}
	}

	// Update is called once per frame
	void Update () {
	    if (this.sentMissionInfo || this.used) return;
		if (this.transform.position.x <= -7f + this.sController.GetGameOffset()) {
			MissionController.instance.SendInfo(
				new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.AtticBox)
			);
			this.sentMissionInfo = true;
		}
	}
}
