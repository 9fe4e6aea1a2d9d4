/*
 * Hangs a shark under a bunch of balloons and drops it once every balloon has popped or flown
 * away. Each enable resets the shark and balloons so the group can be reused.
 */
using UnityEngine;

public class SharkWithBalloons : MonoBehaviour {

	private BalloonScript[] myBalloons;
	[SerializeField]private Transform shark;
	[SerializeField]private int ballonCounter;
    private bool checkForBalloons = true;

	void Start() {
		myBalloons = GetComponentsInChildren<BalloonScript>();
	}

	void OnEnable() {
		// A leftover smash-away component from an earlier use is removed, and the body is made
		// kinematic so physics doesn't move the shark while it hangs.
		if(shark.FindChild("Sharky").GetComponent<ObjectSmashAway>()) {
			Destroy(shark.FindChild("Sharky").GetComponent<ObjectSmashAway>());
		}
		shark.FindChild ("Sharky").GetComponent<Rigidbody2D> ().isKinematic = true;
		shark.parent = this.transform;
		shark.position = this.transform.position;
		shark.localPosition = new Vector3(0,-3.97f,0);
		shark.localEulerAngles = new Vector3(0,-180,0);
		Transform sharky = shark.FindChild ("Sharky");
		sharky.gameObject.SetActive (true);
		sharky.localPosition = Vector3.zero;
		sharky.localEulerAngles = Vector3.zero;

		// OnEnable can run before Start on the first activation, so the balloon lookup is repeated
		// here when it is still empty.
		if(myBalloons == null) {
			myBalloons = GetComponentsInChildren<BalloonScript>();
		}
		ballonCounter = myBalloons.Length;
		this.checkForBalloons = true;

		foreach(var balloon in myBalloons) {
			// Reactivates each balloon's parent object and ties its rope back to the shark's rope
			// pivot.
			balloon.transform.parent.gameObject.SetActive(true);
			balloon.SetRope(shark.FindChild("Sharky/SharkyRopePivot"));
		}
	}

	void Update() {
	    if (!this.checkForBalloons) {
	        return;
	    }
		ballonCounter = 0;
		foreach (var balloon in this.myBalloons) {
			if(!balloon.HasPloppedOrFlownAway()) {
				ballonCounter++;
			}
		}
		// The parent check skips the drop if the shark has already been moved elsewhere. Clearing
		// checkForBalloons makes the mission report and the fall happen once per enable.
		if(ballonCounter == 0 && shark.parent == this.transform) {
			MissionController.instance.SendInfo(
				new MissionInfo.MissionTouchInfo(
					MissionInfo.MissionTouchInfo.Target.FallingShark
				)
			);
			shark.FindChild ("Sharky").GetComponent<SharkScript> ().FallDown ();
            this.checkForBalloons = false;
		}
	}

    /// <summary>
    /// Pops every balloon at once, then either drops the shark or, with drag set, drags it down.
    /// </summary>
    public void PlopAndFall(bool drag = false)
    {
        foreach (var balloon in myBalloons)
        {
            balloon.Plop();
        }
        if (!drag)
        {
            shark.FindChild("Sharky").GetComponent<SharkScript>().FallDown();
        }
        else
        {
            shark.FindChild("Sharky").GetComponent<SharkScript>().DragDown();
        }
    }
}
