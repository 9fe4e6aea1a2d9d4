/*
 * A ball waits weightless until its x is at most 16.5 units ahead of the player's, then falls
 * under gravity. Touching the player knocks it away and gives it a timed bounce. Any collision
 * replays its scale tween. Only the speed value goes through serialization.
 */
using UnityEngine;

public class BouncingBall : SerializeLevelObject {

	// Variables
	public enum State { Idle, Fall, Bounce }
	[SerializeField]
	State state;
	float maxDistance = 16.5f;
	float bounceIntensity = 0.8f;
	UITweener scaleTween;
	GameObject player;
	Vector3 ballPosition, playerPosition;
	float deltaPosition, speed, velocity;
	Vector3 direction;

	// Methods
	void Awake ()
	{
		scaleTween = transform.GetComponent<TweenScale>();
		player = GameObject.Find("Player");
		gameObject.tag = "BouncingBall";
		state = State.Idle;
	}

	void Start () 
	{
		speed = 0;
		// With zero gravity the ball stays put while Idle; the Idle branch in Update raises this
		// to 0.8.
		gameObject.rigidbody2D.gravityScale = 0;
		playerPosition = player.transform.position;
		ballPosition = transform.position;		
	}

	void Update () 
	{
		// Idle state - bouncing ball waits until the player is close enough, then starts falling
		if (state == State.Idle) {
			playerPosition = player.transform.position;
			ballPosition = transform.position;
			// Positive when the ball is right of the player, so for example 20 units ahead it
			// keeps waiting, while at 10 units ahead or anywhere behind it starts falling.
			deltaPosition = ballPosition.x - playerPosition.x;
			if (deltaPosition > maxDistance) {
				return;
			}
			else {
				gameObject.rigidbody2D.gravityScale = 0.8f;
				state = State.Fall;
			}
		}

		// Bounce state - bouncing ball counts down its bounce time, then falls again
		else if (state == State.Bounce) {
			// This counts down seconds from bounceIntensity, so a bounce lasts about 0.8 seconds
			// before the state returns to Fall, where Update does nothing.
			velocity -= Time.deltaTime;
			if (velocity <= 0) {
				state = State.Fall;
			}
		}
	}

	public void OnCollisionEnter2D (Collision2D myCollider)
	{
		// A tween that is still enabled is left alone; otherwise it restarts from its beginning.
		if (!scaleTween.enabled) {
			scaleTween.enabled = true;
			scaleTween.ResetToBeginning();
			scaleTween.PlayForward();
		}

		if (myCollider.collider.CompareTag("Player")) {
			DoBounceOfTarget(myCollider.transform.position);
		}
	}

	// Serialization - deserialize State object
	public override void Deserialize (System.Collections.Generic.List<object> objects)
	{
		if (objects.Count > 0) {
			speed = (float) objects[0];
		}
	}

	// Serialization - serialize State object
	public override System.Collections.Generic.List<object> Serialize ()
	{
		System.Collections.Generic.List<object> objects = new System.Collections.Generic.List<object>();
		objects.Add(speed);
		return objects;
	}

	public void DoBounceOfTarget (Vector3 targetPosition)
	{
		state = State.Bounce;
		velocity = bounceIntensity;

		direction = (transform.position - targetPosition).normalized;
		// Halving x before renormalizing tilts the push upward, for example (0.6, 0.8) becomes
		// about (0.35, 0.94); the impulse then has magnitude 0.5.
		direction = new Vector3(direction.x * 0.5f, direction.y, direction.z).normalized;

		rigidbody2D.AddForce(direction * 0.5f, ForceMode2D.Impulse);	
	}
}
