/*
 * Sets up one row of crowd members. Only row 0 gets a trigger collider and access to its eight arm
 * transforms, and other rows have their collider and rigidbody removed.
 */
using UnityEngine;

public class CrowdHands : MonoBehaviour 
{
	private Transform[] hands;
	private int row;

	// Use this for initialization
	public void Init(int row) 
	{
		this.row = row;
		if(row == 0)
		{
			// The collider and kinematic body are added only when missing, so calling Init again
			// does not duplicate them.
			if (gameObject.GetComponent<BoxCollider2D>() == null)
			{
				BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
				collider.isTrigger = true;
				collider.size = new Vector2(2.5f, 1f);
				collider.center = new Vector2(1.0f, -0.2f);
				gameObject.AddComponent<Rigidbody2D>();
				rigidbody2D.isKinematic = true;
			}
			hands = new Transform[8];

			hands[0] = transform.Find("Person01/ArmLeft");
			hands[1] = transform.Find("Person01/ArmRight");

			hands[2] = transform.Find("Person02/ArmLeft");
			hands[3] = transform.Find("Person02/ArmRight");

			hands[4] = transform.Find("Person03/ArmLeft");
			hands[5] = transform.Find("Person03/ArmRight");

			hands[6] = transform.Find("Person04/ArmLeft");
			hands[7] = transform.Find("Person04/ArmRight");
		}

		else
		{
			BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
			if (collider)
			{
				Destroy(collider);
				Destroy(gameObject.GetComponent<Rigidbody2D>());
			}
		}
	}
	
	public Transform[] GetHands()
	{
		// Callers on any row other than 0 get null.
		if (this.row == 0)
			return hands;
		else return null;
	}
}
