/*
 * Shows a chosen number of shield rings, taking them from the smallest up.
 */
using UnityEngine;

public class ShieldEffect : MonoBehaviour {

	private System.Collections.Generic.List<SpriteRenderer> rings;

	void Awake() {
		this.rings = new System.Collections.Generic.List<SpriteRenderer>(this.GetComponentsInChildren<SpriteRenderer>());
		// Sorted ascending by x scale, so SetRings(2) shows the two smallest rings. Zero or less
		// hides them all, and any amount at or above the count shows them all.
		this.rings.Sort((sr1, sr2) => sr1.transform.localScale.x.CompareTo(sr2.transform.localScale.x));
	}

	public void SetRings(int amount) {
		for (var i = 0; i < this.rings.Count; i++) {
			this.rings[i].enabled = i < amount;
		}
	}
}
