/*
 * Turns the object's renderer on at Start, if it has one.
 */
using UnityEngine;

public class EnableRendererOnStart : MonoBehaviour {

	void Start () {

		if (renderer != null)
			renderer.enabled = true;
	}
}
