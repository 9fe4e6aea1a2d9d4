/*
 * Activates the "Logo" child and deactivates the "WP8Logo" child on start.
 */
using UnityEngine;

public class LoadingLogo : MonoBehaviour {

	void Start () {
			transform.FindChild("Logo").gameObject.SetActive(true);
			transform.FindChild("WP8Logo").gameObject.SetActive(false);
	}
}
