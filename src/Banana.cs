/*
 * Whenever the object is disabled, its box collider is switched back on, fetched on first use.
 */
using UnityEngine;

public class Banana : MonoBehaviour
{

	private BoxCollider2D col;


	void OnDisable()
	{
		if (col == null)
			col = GetComponent<BoxCollider2D>();

		col.enabled = true;
	}
}
