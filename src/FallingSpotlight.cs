/*
 * A hanging spotlight that wobbles after the player enters its trigger and drops after the player
 * leaves it. OnEnable resets its state each time the object is enabled. While the player is
 * inside, Update pulses the glow, swings the lamp along a cosine and flickers the light; after
 * release it turns the lamp back upright. It reports a dodge once, after it scrolls past, and
 * serializes swing speed before angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallingSpotlight : SerializeLevelObject {
	
	private Transform spotlight;
	
	[SerializeField]
	private float desiredAngle = -60, swingSpeed = 3.5f;
	private float swingCounter; 
	
	[SerializeField]
	private AudioClip clipRight;
	
	[SerializeField]
	private AudioClip clipLeft;
	
	[SerializeField]
	private AudioClip clipDown;

	private SpriteRenderer lightRenderer, glowRenderer;
	private AudioSource source;
	
	private bool instable, falling;
	private int direction;
	private int dimm;
	private float alpha;
	private float angle;
	private ScrollController sController;
	private bool sendInfo;
	private bool forceTrigger;
	
	void Start () {
		source = transform.GetComponent<AudioSource>();
		spotlight = transform.FindChild("FallingSpotlight");
		lightRenderer = spotlight.FindChild("Light").GetComponent<SpriteRenderer>();
		glowRenderer = spotlight.FindChild("Glow").GetComponent<SpriteRenderer>();
		sController = GameController.Instance.ScrollController;
	}
	
	void OnEnable()
	{
		swingCounter = 0;
		dimm = 3;
		falling= false;
		instable = false;
		sendInfo = false;
		forceTrigger = true;
		
		if (source)
			source.clip = clipRight;
		
		// Stays kinematic until OnTriggerExit2D releases it to fall under physics.
		transform.GetComponent<Rigidbody2D>().isKinematic = true;
		
		if(!spotlight)
			spotlight = transform.FindChild("FallingSpotlight");
		
		spotlight.eulerAngles = new Vector3(0,0, desiredAngle);
		
		if(glowRenderer)
			glowRenderer.color  = new Color(glowRenderer.color.r,glowRenderer.color.g,glowRenderer.color.b,0);
		
		if(lightRenderer)
			lightRenderer.color  = new Color(lightRenderer.color.r, lightRenderer.color.g,lightRenderer.color.b,1);
		
		// direction records the side of the last swing sound. With the default -60 it starts at 1,
		// so the first sound is clipLeft, when the cosine turns negative.
		if(desiredAngle < 0)
			direction = 1;
		else direction = -1;
	}
	
	void Update()
	{
		// The collider is made a trigger on the first frame after each enable.
		if (forceTrigger) {
			BoxCollider2D collider = GetComponent<BoxCollider2D>();
			if (collider)
				collider.isTrigger = true;
			forceTrigger = false;
		}
		if (instable)
		{
			// Glow alpha rises or falls by 3 per second and reverses at 1 or 0, so a full fade
			// takes about a third of a second.
			if(dimm > 0)
			{
				if(glowRenderer.color.a >= 1)
					dimm = -3;
			}
			
			if(dimm < 0)
			{
				if(glowRenderer.color.a <= 0)
					dimm = 3;
			}
			glowRenderer.color = new Color(glowRenderer.color.r,glowRenderer.color.g,glowRenderer.color.b,glowRenderer.color.a + dimm*Time.deltaTime);
			
			if(!falling)
			{
				Swing();
				alpha = Random.Range (0.0f, 1.0f);
				lightRenderer.color  = new Color(lightRenderer.color.r,lightRenderer.color.g,lightRenderer.color.b,alpha);
			}
			
			else Rotate();
		}
		
		if(!sendInfo)
		{
			if(spotlight.position.x - sController.GetGameOffset() < -4.0f)
			{
				HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.FallingSpotlight));
				sendInfo = true;
			}
		}
	}
	
	void Swing()
	{
		swingCounter += swingSpeed * Time.deltaTime;
		
		float factor = Mathf.Cos(swingCounter);
		
		// A sound plays only when the cosine changes sign, which happens once per half swing.
		if(factor > 0 && direction < 0)
		{
			source.Stop();
			source.PlayOneShot(clipRight);
			direction = 1;
		}
		
		else if(factor < 0 && direction > 0)
		{
			source.Stop();
			source.PlayOneShot(clipLeft);
			direction = -1;
		}
		
		angle = desiredAngle*factor;
		spotlight.localEulerAngles = new Vector3(0,0,angle);
	}
	
	void Rotate()
	{
		if(spotlight.rotation.z < 0)
		{
			// The lamp turns back toward upright at swingSpeed * 20 degrees per second, which is
			// 70 with the default 3.5. For a tilt of -30 the local angle reads 330 and climbs;
			// once the rotation's z component turns positive, the lamp has crossed zero and is
			// snapped to 0.
			spotlight.eulerAngles = new Vector3(0,0,spotlight.localEulerAngles.z + swingSpeed*Time.deltaTime *20);
			if(spotlight.rotation.z > 0)
				spotlight.eulerAngles = new Vector3(0,0,0);
		}
		
		else if(spotlight.rotation.z > 0)
		{
			spotlight.eulerAngles = new Vector3(0,0,spotlight.localEulerAngles.z - swingSpeed*Time.deltaTime *20);
			if(spotlight.rotation.z < 0)
				spotlight.eulerAngles = new Vector3(0,0,0);
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D myCollider)
	{
		if(myCollider.CompareTag ("Player"))
		{
			instable = true;
		}
	}
	
	void OnTriggerExit2D (Collider2D myCollider)
	{
		if(myCollider.CompareTag ("Player"))
		{
			falling = true;
			source.Stop ();
			source.PlayOneShot(clipDown);
			transform.GetComponent<Rigidbody2D>().isKinematic = false;
			// The light beam is hidden while the lamp falls.
			lightRenderer.color  = new Color(1,1,1,0);
		}
	}
	
	public override void Deserialize (System.Collections.Generic.List<object> objects) {
		// An empty list keeps the current values.
		if (objects.Count > 0) {
			this.swingSpeed = (float)objects[0];
			this.desiredAngle = (float)objects[1];
		}
	}
	
	public override System.Collections.Generic.List<object> Serialize () {
		List<object> objects = new List<object> ();
		
		objects.Add (this.swingSpeed);
		objects.Add (this.desiredAngle);
		return objects;
	}
}
