/*
 * Re-enables this object's BoxCollider2D, if it has one, each time the object is enabled.
 */
using UnityEngine;

public class ColliderEnabler : MonoBehaviour
{
	void OnEnable()
	{
		BoxCollider2D collider = GetComponent<BoxCollider2D>();
		if (collider)
		{
			collider.enabled = true;
		}
	}
}
