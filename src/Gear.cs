using UnityEngine;

/// <summary>
/// A gear of a moving scaffold; it turns as if it rolled along at the scaffold's speed.
/// </summary>
public class Gear : MonoBehaviour
{
	[SerializeField] private float radius = 0.5f;

	private float rotationSpeed;
	private int direction = 1;

	public void SetRotationSpeed(float speed)
	{
		rotationSpeed = speed;
	}

	public void ChangeDirection()
	{
		direction = -direction;
	}

	private void Update()
	{
		// Rolling right turns clockwise, by speed / radius radians a second.
		transform.Rotate(0f, 0f, -direction * rotationSpeed / radius * Mathf.Rad2Deg * Time.deltaTime);
	}
}
