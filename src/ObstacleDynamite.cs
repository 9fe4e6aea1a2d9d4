/*
 * Dynamite obstacle with up to two sticks. Explode disables the box collider and handles each
 * active stick: it hides the stick, plays its explosion, sends a touch event to missions and
 * flings nearby colliders with ObjectSmashAway. Update then presses the trigger down over about a
 * tenth of a second. Start caches the child transforms and OnEnable resets them for reuse.
 * Serialize and Deserialize store each active stick's local position as three floats.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleDynamite : SerializeLevelObject 
{
	private Transform[] dynamite;
	private Transform[] explosion;
    
    private Transform trigger;
	
	private bool disabled;
    private float triggerCounter;
	
	private float triggerStartHeight;
	private float triggerEndHeight;
	
	private int layermask = 33728513;

	public ObstacleDynamite()
	{
		
	}

    void OnEnable()
    {
        // These arrays are null on the very first enable, before Start runs, so the reset only
        // applies when the object is reused.
        if (explosion != null)
        {
            explosion[0].gameObject.SetActive(false);
            explosion[1].gameObject.SetActive(false);
        }
        if (dynamite != null)
        {
            // Both sticks stay hidden until Deserialize reactivates the ones that are stored.
            dynamite[0].gameObject.SetActive(false);
            dynamite[0].GetComponent<BoxCollider2D>().enabled = true;
            dynamite[0].GetComponent<SpriteRenderer>().enabled = true;
            dynamite[1].gameObject.SetActive(false);
            dynamite[1].GetComponent<BoxCollider2D>().enabled = true;
            dynamite[1].GetComponent<SpriteRenderer>().enabled = true;
        }
        if (trigger)
        {
            trigger.localPosition = new Vector3(trigger.localPosition.x, triggerStartHeight, trigger.localPosition.z);
        }
        GetComponent<BoxCollider2D>().enabled = true;
        disabled = false;
        // -1 means no trigger press is running.
        triggerCounter = -1f;
    }

	void Start()
	{
		dynamite = new Transform[2];
		dynamite[0] = transform.FindChild("Dynamite 1");
		dynamite[1] = transform.FindChild("Dynamite 2");
		
		explosion = new Transform[2];
		explosion[0] = dynamite[0].FindChild("Explosion");
		explosion[1] = dynamite[1].FindChild("Explosion");
        
        trigger = transform.FindChild("DynamiteBox/DynamiteBoxTrigger");
        triggerStartHeight = trigger.localPosition.y;
        // The trigger travels 1.15 units down from its starting height.
        triggerEndHeight = triggerStartHeight - 1.15f;
	}

    void Update()
    {
        if (disabled && triggerCounter != -1f)
        {
            // The progress grows by 10 per second, so the press lasts 0.1 s (about 6 frames at 60
            // fps). Clamping to exactly 1 ends the Lerp at the end height and lets the equality
            // check below stop the animation.
            triggerCounter += 10 * Time.deltaTime;
            if (triggerCounter > 1f) triggerCounter = 1f;
            trigger.localPosition = new Vector3(trigger.localPosition.x, Mathf.Lerp(triggerStartHeight, triggerEndHeight, triggerCounter), trigger.localPosition.z);
            if (triggerCounter == 1f)
            {
                triggerCounter = -1f;
            }
        }
    }
	
	public void Explode(bool moveTrigger)
	{
		// The disabled flag makes later calls do nothing until OnEnable resets it.
		if (!disabled)
        {
			disabled = true;
            
            triggerCounter = 0f;
			
			GetComponent<BoxCollider2D>().enabled = false;

			for (int i = 0; i < 2; ++i)
            {
                if (dynamite[i].gameObject.activeInHierarchy)
                {
                    dynamite[i].GetComponent<SpriteRenderer>().enabled = false;
                    dynamite[i].GetComponent<BoxCollider2D>().enabled = false;
                    explosion[i].gameObject.SetActive(true);
                    explosion[i].GetComponent<Animator>().SetTrigger("Explosion");
                    // One mission event is sent for each active stick that explodes.
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ExplosionTrigger));
                    BlastAway(explosion[i]);
                }
			}
		}
	}

    void BlastAway(Transform explosion)
    {
        // The buffer holds five entries, so each blast handles at most five colliders.
        Collider2D[] col = new Collider2D[5];
        int count = Physics2D.OverlapCircleNonAlloc(explosion.position, 1.0f, col, layermask);
        for (int i = 0; i < count; ++i)
        {
            ObjectSmashAway osa = col[i].gameObject.GetComponent<ObjectSmashAway>();

            if (osa == null)
            {
                osa = col[i].gameObject.AddComponent<ObjectSmashAway>();
            }

            // Each hit object is passed its current height and a value of 15.0.
            osa.SmashAway(col[i].transform.position.y, 15.0f);
        }
    }

    public override void Deserialize(List<object> objects)
    {
        Transform dynamiteOne = transform.Find("Dynamite 1");
        Transform dynamiteTwo = transform.Find("Dynamite 2");

        // Three values load stick one only and hide stick two; six load both. With fewer than
        // three, stick one's active state and position are left as they are.
        if (objects.Count >= 3)
        {
            dynamiteOne.gameObject.SetActive(true);
            dynamiteOne.localPosition = new Vector3((float)objects[0], (float)objects[1], (float)objects[2]);
        }

        if (objects.Count >= 6)
        {
            dynamiteTwo.gameObject.SetActive(true);
            dynamiteTwo.localPosition = new Vector3((float)objects[3], (float)objects[4], (float)objects[5]);
        }
        else
        {
            dynamiteTwo.gameObject.SetActive(false);
        }
    }

    public override List<object> Serialize()
    {
        List<object> version = new List<object>();

        Transform dynamite = transform.Find("Dynamite 1");
        // Positions are written in stick order with no marker, so a single triple always loads
        // back into stick one.
        if (dynamite.gameObject.activeInHierarchy)
        {
            version.Add(dynamite.localPosition.x);
            version.Add(dynamite.localPosition.y);
            version.Add(dynamite.localPosition.z);
        }

        dynamite = transform.Find("Dynamite 2");
        if (dynamite.gameObject.activeInHierarchy)
        {
            version.Add(dynamite.localPosition.x);
            version.Add(dynamite.localPosition.y);
            version.Add(dynamite.localPosition.z);
        }

        return version;
    }
}
