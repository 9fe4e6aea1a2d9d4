/*
 * Forwards a player's touch on this piece to the parent rope unless the player has the Stone
 * power-up, and passes SetShocked on to the rope.
 */
using UnityEngine;

public class ObstacleRopePiece : MonoBehaviour {

	ObstacleRope rope;

	StateSwitcher stateSwitcher;

	void Start () 
	{
		stateSwitcher = GameObject.Find("Player").GetComponent<StateSwitcher>();
		rope = transform.parent.GetComponent<ObstacleRope>();	
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.CompareTag("Player") && stateSwitcher.currentPowerupID != (int)StateSwitcher.PowerUps.Stone){
			rope.Collision(transform);
		}
	}

	public void SetShocked()
	{
		rope.SetShocked();
	}
}
