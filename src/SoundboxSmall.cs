/*
 * Turns its polygon trigger off on the first player contact, so one activation reacts only once.
 */
using UnityEngine;

public class SoundboxSmall : MonoBehaviour {

	private PolygonCollider2D poly;

	void OnEnable() {
		if (this.poly == null) {
			this.poly = this.GetComponent<PolygonCollider2D>();
		}
		this.poly.enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			this.poly.enabled = false;
		}
	}
}
