/*
 * Moves a spinning bomb by its own gravity step instead of the physics engine and removes it once
 * it leaves the screen. It reports a dodge when it leaves past the left edge unexploded, and shows
 * its explosion child when Explode is called.
 */
using UnityEngine;

public class ObstacleBomb : MonoBehaviour 
{
	private const float GRAVITY = 9.81f;

	SpriteRenderer glowRenderer;
	Transform glow;

	Transform myTransform;

	ScrollController sController;

	float pulseTimer;

	float rotateSpeed;

	bool disabled;

	Vector2 velocity;
	float gravityScale;
	
	/// <summary>
	/// Undoes what Explode turned off, so an exploded bomb comes back whole when enabled again.
	/// </summary>
	void OnEnable () 
	{
		transform.FindChild("Explosion").gameObject.SetActive(false);

		foreach(SpriteRenderer sr in transform.GetComponentsInChildren<SpriteRenderer>())
			sr.enabled = true;

		gameObject.GetComponent<CircleCollider2D>().enabled = true;
		rigidbody2D.isKinematic = false;
		
		disabled = false;

		sController = GameController.Instance.ScrollController;
	}

	void Start () 
	{
		glow = transform.Find("Glow");
		glowRenderer = glow.GetComponent<SpriteRenderer>();

		glowRenderer.color = new Color(1,1,1,0);

		disabled = false;

		rotateSpeed = 250;

		myTransform = transform;
	}

	void Update () 
	{
		if(!disabled){

			myTransform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);

			if(Time.deltaTime > 0)
			{
				// The gravity step is capped at 0.033 s, so a 0.1 s frame with scale 1 lowers
				// velocity by about 0.32 instead of 0.98, while the move still uses the full frame
				// time.
				velocity -= Vector2.up * GRAVITY * gravityScale * Mathf.Min(Time.deltaTime, 0.033f);
				myTransform.Translate(velocity * Time.deltaTime, Space.World);
			}
		}


		if(myTransform.position.y < -10f || myTransform.position.x < -5f + sController.GetGameOffset())
		{
			AssetLoaderSDL.Instance.RemoveAsset(gameObject);

			// An exploded bomb is removed without a dodge; since -5 is left of -4, every left exit
			// counts, but a drop below -10 further right does not.
			if(!disabled)
			{
				if(myTransform.position.x < -4f + sController.GetGameOffset())
				{
					MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Bomb));
					HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.Bomb));
				}
			}
		}
	}

	public void Explode(){


		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		rigidbody2D.isKinematic = true;

		glowRenderer.enabled = false;
		gameObject.transform.Find("Fuse").GetComponent<SpriteRenderer>().enabled = false;

		disabled = true;
		
		Transform explosion = transform.Find("Explosion");
		explosion.gameObject.SetActive(true);

	}

	public void SetVelocity(Vector2 velocity)
	{
		this.velocity = velocity;

		// The rigidbody's gravity scale is taken once and then zeroed, so physics adds no second
		// gravity on top of Update's.
		if(this.gravityScale == 0)
		{
			this.gravityScale = rigidbody2D.gravityScale;
			rigidbody2D.gravityScale = 0;
		}

		rigidbody2D.velocity = Vector2.zero;
	}
}
