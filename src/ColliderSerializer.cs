/*
 * Saves and restores a level object's box colliders as a flat list of floats, four per collider:
 * size x, size y, center x, center y. Awake adds the first collider and, if the object has no
 * Rigidbody2D, a kinematic one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderSerializer : SerializeLevelObject {

	private BoxCollider2D[] colliders = new BoxCollider2D[5];
	private Rigidbody2D myRigidbody;
	private bool init;

	void Awake () {

		if (!init) {
			colliders[0] = gameObject.AddComponent<BoxCollider2D>();
	
			myRigidbody = gameObject.rigidbody2D;
			
			if (myRigidbody == null)
			{
				myRigidbody = gameObject.AddComponent<Rigidbody2D>();
				myRigidbody.isKinematic = true;
			}

			init = true;
		}
	}

	public override void Deserialize (List<object> objects) {
		
		if (!init)
			Awake ();

		// Destroys surplus colliders from the top slot down to the count needed; with 8 values two
		// colliders are needed, so slots 4, 3 and 2 are destroyed.
		for (int i = colliders.Length-1, j = objects.Count/4; i >= j; i--)
		{
			if (colliders[i] != null)
			{
				Destroy (colliders[i]);
			}
		}
		
		int index = 0;
		// Slots are filled in order, one for each group of four values.
		for (int i = 0 ; i < objects.Count ; i+= 4) {

			if (colliders[index] == null)
				colliders[index] = gameObject.AddComponent<BoxCollider2D>();

			float size_x = (float)objects[i];
			float size_y = (float)objects[i+1];
			
			float center_x = (float)objects[i+2];
			float center_y = (float)objects[i+3];
			
			colliders[index].size = new Vector2(size_x,size_y);
			colliders[index].center = new Vector2(center_x, center_y);
			colliders[index].isTrigger = false;

			index++;
		}


		if (myRigidbody)
			myRigidbody.isKinematic = true;

	}

	public override List<object> Serialize () {
		List<object> objects = new List<object>();

		BoxCollider2D[] colliders = GetComponents<BoxCollider2D>();
		foreach (BoxCollider2D c in colliders) {
			objects.Add (c.size.x);
			objects.Add (c.size.y);

			objects.Add(c.center.x);
			objects.Add(c.center.y);
		}
		return objects;
	}
}
