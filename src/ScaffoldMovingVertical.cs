/*
 * Moves a child scaffold up and down between the lowest and highest rail children, and a positive
 * speed moves it down. Init runs after each enable and retries until a rail exists. The Gear
 * children are both the parts that spin and the points tested against the rails. The starting
 * height is clamped inside the margins, and Deserialize also accepts a two-entry list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaffoldMovingVertical : SerializeLevelObject
{
    bool readded;
	
	#region unserialized variables
	[SerializeField][Range(-10f, 10f)]float speed = 4f;
	[SerializeField] Transform scaffold;
	[SerializeField][Range(0f, 1f)] float percentY;
	[SerializeField] float marginTop;
	[SerializeField] float marginBottom;
	[SerializeField] Transform railTop;
	[SerializeField] Transform railBottom;
	[SerializeField] Transform scaffoldTop;
	[SerializeField] Transform scaffoldBottom;
	StateSwitcher stateSwitcher;
	Collider2D scaffoldCollider;
	AudioSource source;
	[SerializeField] AudioClip clipUp;
	[SerializeField] AudioClip clipDown;
	#endregion
	
	bool init = false;
	bool started = false;
	List<Gear> gears = new List<Gear>();
	float offset = float.MaxValue;
	
	void OnEnable()
	{
		init = false;
	}

	void Init()
	{
		// The inspector references are cleared, so everything comes from searching the children
		// each time.
		gears.Clear();
		scaffoldTop = null;
		scaffoldBottom = null;
		railTop = null;
		railBottom = null;
		scaffold = null;
        readded = false;
		started = false;


        // Zero is replaced by 4, and a nonzero sign left by earlier reversals is kept.
        if (speed == 0f) speed = 4f;
        if(scaffold == null)
		{
			scaffold = transform.FindChild("Scaffold");
		}
		
        if (scaffold == null)
        {
            scaffold = transform.FindChild("Scaffold(Clone)");
        }

        scaffold.parent = transform;

        
		scaffold.gameObject.SetActive(true);
		scaffoldCollider = scaffold.GetComponent<Collider2D>();
		if( scaffoldCollider != null )  scaffoldCollider.enabled = true;
		scaffold.localEulerAngles = Vector3.zero;

		// Update treats a non-kinematic body as the hand-off signal, so the body is reset here.
		scaffold.rigidbody2D.isKinematic = true;
		scaffold.rigidbody2D.velocity = Vector3.zero;
		scaffold.rigidbody2D.angularVelocity = 0f;

		stateSwitcher = GameController.Instance.Player.GetComponent<StateSwitcher>();

		source = transform.GetComponent<AudioSource>();
		source.clip = clipDown;
		source.Play();
		// Only Gear children are scanned. They are stopped and collected, and they give the top
		// and bottom ends by local y, with the first one seeding both.
		foreach (Transform t in scaffold) {
			if( t.name.Contains("Gear") )
			{
				Gear g = t.GetComponent<Gear>();
				g.SetRotationSpeed(0f);
				gears.Add(g);
				if( scaffoldTop == null || scaffoldBottom == null ) 
				{
					scaffoldTop = t;
					scaffoldBottom = t;
				}
				else
				{
					if( t.localPosition.y < scaffoldBottom.localPosition.y ) scaffoldBottom = t;
					if( t.localPosition.y > scaffoldTop.localPosition.y ) scaffoldTop = t;
				}
			}
		}

		foreach (Transform t in transform) {
            // Every direct child other than the scaffold is treated as a rail.
            if (t != scaffold)
            {
				if( railTop == null || railBottom == null )
				{
					railTop = t;
					railBottom = t;
				}
				else
				{
					if( t.position.y < railBottom.position.y ) railBottom = t;
					if( t.position.y > railTop.position.y ) railTop = t;
				}
			}
		}

        // With no rail, init stays false and Update tries again next frame.
        if (railTop == null)
        {
            return;
        }

		if( offset == float.MaxValue )
		{
            float scaffoldX = scaffold.position.x;
            float railX = railTop.position.x;
            offset = scaffoldX - railX;
		}

        float y = railBottom.position.y + (railTop.position.y - railBottom.position.y) * percentY;
        // Example: rails at y 0 and 10, percentY 0.9 and marginTop 2 give y 9, which is clamped to
        // 8.
        scaffold.position = new Vector3(scaffold.position.x,Mathf.Clamp(y,railBottom.position.y + marginBottom, railTop.position.y - marginTop), scaffold.position.z);
		init = true;
	}

	// Update is called once per frame
	void Update () {
        if (!init) Init();
        if (!init) return;

        if (scaffold == null)
        {
            return;
        }


        // While the player is dead or the collider is off, the sound and gears stop and nothing
        // moves.
        if (scaffoldCollider)
        {
            if (stateSwitcher.GetCurrentControl().playerDead || !scaffoldCollider.enabled)
            {
                source.Stop();
                for (int i = 0; i < gears.Count; i++)
                {
                    gears[i].SetRotationSpeed(0f);
                }
                return;
            }
        }

        // if the scaffold was added to the spawner
        if( scaffold.rigidbody2D.isKinematic == false )
		{
			if( !readded )
			{
                // hand the object over to the scroll controller
                GameController.Instance.ScrollController.AddMiscItem(gameObject, 0f);
				readded = true;
			}
		}
		else
		{
	        // Motion begins once this object is within 0.75 screen widths right of the camera, and
	        // the gears are started on the first such frame.
	        if(transform.position.x <= ScreenInfo.GetMainCamera().transform.position.x +
                ScreenInfo.screenWidth*0.75f)
			{
                if (!started)
                {
                    for (int i = 0; i < gears.Count; i++)
                    {
                        gears[i].SetRotationSpeed(speed);
                    }
                    started = true;
                }
                //switch direction
				if((speed < 0f && scaffoldTop.position.y >= railTop.position.y - marginTop) 
                    || (speed > 0f && scaffoldBottom.position.y <= railBottom.position.y +marginBottom))
				{
                    speed *= -1f;
					for( int i = 0; i < gears.Count; i++ )
					{
						gears[i].ChangeDirection();
					}
					// A positive speed now means downward travel, so it gets clipDown.
					if( speed > 0f )
					{
						source.clip = clipDown;
						source.Play();
					}
					else if( speed < 0f )
					{
						source.clip = clipUp;
						source.Play();
					}
				}
				// do the forward movement
                scaffold.position += Vector3.down * speed * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Speed and percentY are always read. The margins are read only when more than two entries
	/// arrive; otherwise they keep their values.
	/// </summary>
	public override void Deserialize (List<object> objects)
	{
        speed = (float)objects[0];
        percentY = (float)objects[1];
        if (objects.Count > 2)
        {
            marginTop = (float)objects[2];
            marginBottom = (float)objects[3];
        }
	}

	/// <summary>
	/// Always writes four floats, so the margins round-trip.
	/// </summary>
	public override List<object> Serialize ()
	{
		List<object> retval = new List<object>();
		retval.Add(speed);
		retval.Add(percentY);
		retval.Add(marginTop);
		retval.Add(marginBottom);
		return retval;
	}
}
