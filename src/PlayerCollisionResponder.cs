/*
 * Forwards this object's 2D trigger enter, stay and exit events to a PlayerControl, labelled with
 * the configured body part. The recipient starts as the PlayerControl on the object named Player
 * and can be swapped with changeRecipientScript.
 */
using UnityEngine;

/* Responsible for collision detection and passing messages to the player object (abstract player component)
 * works with tags.
 */
public class PlayerCollisionResponder : MonoBehaviour {
	public enum BodyPart { None, Body, Feet, Head, Player };

	[SerializeField] private PlayerCollisionResponder.BodyPart bodyPart;

	private PlayerControl playerControllScript;

	/// <summary>
	/// PlayerControl_Stage.Collision sets this when the feet touch an Obstacle_Walkable collider.
	/// </summary>
	public GameObject walkableObject;

	void Start() {
		playerControllScript = GameObject.Find("Player").GetComponent<PlayerControl>();
	}

	public void changeRecipientScript(PlayerControl newplayerControllScript) {
		playerControllScript = newplayerControllScript;
	}

	private void OnTriggerStay2D(Collider2D other) {
		playerControllScript.CollisionStay(bodyPart, other);
	}

	private void OnTriggerEnter2D(Collider2D other) {
		playerControllScript.Collision(other.tag, bodyPart, other);
	}

	private void OnTriggerExit2D(Collider2D other) {
		playerControllScript.CollisionExit(other.tag, bodyPart, other);
	}
}
