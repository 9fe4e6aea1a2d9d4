using UnityEngine;

/// <summary>
/// The scene object "HeightCollider": the floor over the crowd that catches the player. It is off
/// for the level-end leap and on again for a new run or a revive.
/// </summary>
public class HeightColliders : MonoBehaviour
{
	public void SetColliderActive(bool active)
	{
		foreach (Collider2D collider in GetComponentsInChildren<Collider2D>())
		{
			collider.enabled = active;
		}
	}
}
