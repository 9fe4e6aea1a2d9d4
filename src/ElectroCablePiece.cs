/*
 * Passes a hit on one cable segment to the Electrocable on the root of its hierarchy.
 */
using UnityEngine;

public class ElectroCablePiece : MonoBehaviour {

	public void Hit (Collider2D col) {
		
		transform.root.GetComponent<Electrocable>().Hit (col);
	}
}
