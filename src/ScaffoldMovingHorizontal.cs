/*
 * Moves a child scaffold back and forth between the leftmost and rightmost rail children, spinning
 * its gears and playing a clip for each direction. Init runs from Update after every enable and
 * retries each frame until rails are found. It resets the scaffold's body to kinematic, picks the
 * outer parts and the gears, and places the scaffold at percentX along the rails. Motion halts
 * while the player is dead or the scaffold collider is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaffoldMovingHorizontal : SerializeLevelObject
{
    bool readded;
	
	#region  unserialize variables
	[SerializeField][Range(-10f, 10f)]float speed = 4f;
	[SerializeField][Range(0f, 1f)] float percentX;
	[SerializeField] Transform scaffold;
	[SerializeField] Transform scaffoldLeft;
	[SerializeField] Transform scaffoldRight;
	[SerializeField] Transform railLeft;
	[SerializeField] Transform railRight;
    [SerializeField] float marginLeft;
    [SerializeField] float marginRight;
	StateSwitcher stateSwitcher;
	Collider2D scaffoldCollider;
	AudioSource source;
	[SerializeField] AudioClip clipLeft;
	[SerializeField] AudioClip clipRight;
	#endregion
	
	bool init = false;
	bool started = false;
	List<Gear> gears = new List<Gear>();
	float offset = float.MaxValue;

    /// <summary>
    /// Clearing init makes the next Update rebuild everything, so a reused object starts over.
    /// </summary>
    void OnEnable()
    {
        init = false;
    }

    void Init()
	{
		// The inspector references are cleared, so the scaffold, its parts and the rails always
		// come from searching the children.
		gears.Clear();
		scaffold = null;
		railLeft = null;
		railRight = null;
		scaffoldRight = null;
		scaffoldLeft = null;
        readded = false;
		started = false;
			
		// A speed of zero would never move or reverse, so it becomes 4. A nonzero sign left by
		// earlier reversals is kept across re-enables.
		if( speed == 0f ) speed = 4f;
		if(scaffold == null)
		{
			scaffold = transform.FindChild("Scaffold");
		}
		
		if (scaffold == null) {
            scaffold = transform.FindChild("Scaffold(Clone)");
		}

        scaffold.parent = transform;
        

        
		scaffold.gameObject.SetActive(true);
		scaffoldCollider = scaffold.GetComponent<Collider2D>();
		if( scaffoldCollider != null )  scaffoldCollider.enabled = true;
		scaffold.localEulerAngles = Vector3.zero;

		// Update reads a non-kinematic body as the signal to hand off to the scroll controller, so
		// the body is reset here along with any leftover velocity.
		scaffold.rigidbody2D.isKinematic = true;
		scaffold.rigidbody2D.velocity = Vector3.zero;
		scaffold.rigidbody2D.angularVelocity = 0f;

		stateSwitcher = GameController.Instance.Player.GetComponent<StateSwitcher>();

		source = transform.GetComponent<AudioSource>();
		source.clip = clipRight;
		source.Play();
		//extract the different parts of the scaffold
		foreach (Transform t in scaffold) {
			// Children whose names contain Scaffold give the outermost parts by local x, and the
			// first match seeds both ends. Children whose names contain Gear are stopped and
			// collected.
			if( t.name.Contains("Scaffold") )
			{
				if( scaffoldLeft == null || scaffoldRight == null )
				{
					scaffoldLeft = t;
					scaffoldRight = t;
				}
				else
				{
					if( t.localPosition.x < scaffoldLeft.localPosition.x ) scaffoldLeft = t;
					if( t.localPosition.x > scaffoldRight.localPosition.x ) scaffoldRight = t;
				}
			}
			else if( t.name.Contains("Gear") )
			{
				Gear g = t.GetComponent<Gear>();
				g.SetRotationSpeed(0f);
				gears.Add(g);
			}
		}

		// Direct children with no children of their own count as rails, and the two ends are
		// chosen by world x.
		foreach (Transform t in transform) {
			if( t.childCount == 0 )
			{
				if( railLeft == null || railRight == null )
				{
					railLeft = t;
					railRight = t;
				}
				else
				{
					if( t.position.x < railLeft.position.x ) railLeft = t;
					if( t.position.x > railRight.position.x ) railRight = t;
				}
			}
		}
		
		if( offset == float.MaxValue && railLeft != null )
		{
            float scaffoldY = scaffold.position.y;
            float railY = railLeft.position.y;
            offset = scaffoldY - railY;
		}

        if (railLeft == null)
        {
            return;
        }
        // Example: rails at x 0 and 10 with percentX 0.3 put the scaffold at x 3.
        float x = railLeft.position.x + (railRight.position.x - railLeft.position.x) * percentX;
        scaffold.position = new Vector3(x,scaffold.position.y, scaffold.position.z);
		init = true;
	}

	// Update is called once per frame
	void Update ()
	{
        if (!init) Init();
        if (!init) return;

        if (scaffold == null)
        {
            return;
        }


        if (scaffoldCollider)
        {
            if (stateSwitcher.GetCurrentControl().playerDead || !scaffoldCollider.enabled)
            {
                source.Stop();
                for( int i = 0; i < gears.Count; i++ )
                {
                    gears[i].SetRotationSpeed(0f);
                }
                return;
            }
        }

        // if the scaffold was added to the spawner
        if (scaffold.rigidbody2D.isKinematic == false)
        {
            if (!readded)
            {
                // hand the object over to the scroll controller
                GameController.Instance.ScrollController.AddMiscItem(gameObject, 0f);
                readded = true;
            }
        }
        else
        {
            // Motion begins once this object is within 0.75 screen widths right of the camera.
            // With the camera at x 0 and a screen width of 20, that means x 15 or less. Gears are
            // started only the first time.
            if (transform.position.x <= ScreenInfo.GetMainCamera().transform.position.x + ScreenInfo.screenWidth * 0.75f)
            {
                if (!started)
                {
                    for (int i = 0; i < gears.Count; i++)
                    {
                        gears[i].SetRotationSpeed(speed);
                    }
                    started = true;
                }

                
                // Moving right, it reverses when the right part reaches the right rail minus
                // marginRight. Moving left, it reverses when the left part reaches the left rail
                // plus marginLeft. The gears and the clip follow the new sign.
                if ((speed > 0f && scaffoldRight.position.x  >= railRight.position.x - marginRight) 
                    || (speed < 0f && scaffoldLeft.position.x <= railLeft.position.x + marginLeft))
                {
                    speed *= -1f;
                    for (int i = 0; i < gears.Count; i++)
                    {
                        gears[i].ChangeDirection();
                    }
                    if (speed > 0f)
                    {
                        source.clip = clipRight;
                        source.Play();
                    }
                    else if( speed < 0f )
                    {
                        source.clip = clipLeft;
                        source.Play();
                    }
                }
                scaffold.position += Vector3.right * speed * Time.deltaTime;
            }
        }
    }

	/// <summary>
	/// An empty list keeps the inspector values; otherwise four floats are read in the order
	/// Serialize writes them.
	/// </summary>
	public override void Deserialize (List<object> objects)
	{
        if (objects.Count > 0)
        {
            speed = (float)objects[0];
            percentX = (float)objects[1];
            marginLeft = (float)objects[2];
            marginRight = (float)objects[3];
        }
	}

	public override List<object> Serialize ()
	{
		List<object> retval = new List<object>();
		retval.Add(speed);
		retval.Add(percentX);
        retval.Add(marginLeft);
        retval.Add(marginRight);
		return retval;
	}
}
