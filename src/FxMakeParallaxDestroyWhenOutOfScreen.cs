/*
 * Scrolls this object left at the scroll speed read once in Start, and destroys it when it reaches
 * the camera's left edge.
 */
using UnityEngine;

public class FxMakeParallaxDestroyWhenOutOfScreen : MonoBehaviour
{
	private float scrollSpeed;

	void Start ()
	{
		scrollSpeed = GameController.Instance.ScrollController.GetScrollSpeed ();
	}
	
	void Update ()
	{
		transform.position = new Vector3 (transform.position.x - scrollSpeed * Time.deltaTime, transform.position.y, transform.position.z);
		
		// kill object when out of screen
		if (transform.position.x <= ScreenInfo.cameraLeft)
			Destroy (gameObject);
	}
}
