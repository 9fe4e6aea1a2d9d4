/*
 * Saves and rebuilds this object's PolygonCollider2D outlines as one flat list, writing each
 * collider as its point count followed by x, y pairs. Awake adds one collider and a kinematic
 * Rigidbody2D, once. Deserialize calls Awake first if it has not run, then reuses, adds or
 * destroys colliders to match the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolygonSerializer : SerializeLevelObject
{

	PolygonCollider2D [] colliders = new PolygonCollider2D[3];
	Rigidbody2D myRigidbody;
	private bool init = false;
	
	void Awake()
	{
		if (!init) {
			colliders[0] = gameObject.AddComponent<PolygonCollider2D>();
			myRigidbody = gameObject.rigidbody2D;
			if( myRigidbody == null )
			{
				myRigidbody = gameObject.AddComponent<Rigidbody2D>();
				myRigidbody.isKinematic = true;
			}
			
			init = true;
		}
	}
	
	public override void Deserialize (List<object> objects)
	{
		if (!init) {
			Awake();

		}
		
		// Every collider is read with its own point count. For example, a 4-point and a 3-point
		// collider give 9 + 7 = 16 entries and 2 colliders.
		int numPoints = 0;
		int numColliders = 0;
		for (int k = 0; k < objects.Count; k += (int)objects[k] * 2 + 1) {
			numColliders++;
		}
		// Colliders at or beyond the new count are destroyed, so no old outline stays.
		for (int i = colliders.Length-1; i >= numColliders; i--) {
			if( colliders[i] != null )
			{
				Destroy(colliders[i]);
			}
		}
		int index = 0;
		for (int i = 1; i < objects.Count; i += numPoints + 1) {
			// Counts are unboxed as int and coordinates as float, the same boxed types that
			// Serialize writes.
			numPoints = (int)objects[i-1] * 2;
			if( colliders[index] == null )
			{
				colliders[index] = gameObject.AddComponent<PolygonCollider2D>();
			}
			Vector2 [] points = new Vector2[numPoints/2];
			for( int j = 0; j < numPoints; j+=2 )
			{
				points[j/2] = new Vector2((float)objects[i+j],(float)objects[i+j+1]);
			}
			colliders[index].points = points;
			index++;
		}

		if( gameObject.GetComponent<Rigidbody2D>() == null )
		{
			Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D>();
			rb.isKinematic = true;
		}
	}

    public override List<object> Serialize()
	{
		List<object> retval = new List<object>();
		PolygonCollider2D [] poly = this.GetComponents<PolygonCollider2D>();
		foreach (PolygonCollider2D p in poly) {
			retval.Add (p.points.Length);
			for( int i = 0; i < p.points.Length; i++ )
			{
				retval.Add(p.points[i].x);
				retval.Add(p.points[i].y);
			}
		}
        return retval;
    }
}
