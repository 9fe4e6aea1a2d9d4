/*
 * Animates a swinging electric cable built from child segments and reports a dodge once the player
 * passes it without a hit. Update advances a sine swing into ropeAngle, and SwingAnimation bends
 * the segments to match. Serialized data holds the maximum angle, then the swing speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Electrocable : SerializeLevelObject
{
	[SerializeField]
	private float desiredAngle, swingSpeed;
	
	private List<Transform> rope = new List<Transform>();
	private float ropeAngle, swingCounter;
	private Transform myTransform;
	private ScrollController sController;
	private bool sendInfo;

	void Start () 
	{
		foreach (Transform child in transform)
		{
			rope.Add(child);
		}

		// Sorts the segments from highest to lowest, so index 0 is the top and each later segment
		// hangs from the one before it.
		rope.Sort((Transform t1, Transform t2) => { return t2.position.y.CompareTo(t1.position.y); }); 

		myTransform = transform;
		sController = GameController.Instance.ScrollController;
		Init();
	}
	
	private void Init()
	{
		ropeAngle = -30;
		sendInfo = false;
		SwingAnimation();
	}

	void OnDisable()
	{
		Init();
	}

	void Update ()
	{
		Swing();
		SwingAnimation();
		
		if(!sendInfo)
		{
			if(myTransform.position.x - sController.GetGameOffset() < -4.0f)
			{
				HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.ElectricCable));
				MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.ElectricCable));
				sendInfo = true;
			}
		}
	}

    private void Swing()
    {
        swingCounter += swingSpeed * Time.deltaTime;

        float factor = Mathf.Sin(swingCounter);

        ropeAngle = desiredAngle * factor;
    }

	private void SwingAnimation()
	{
		for(int i = 0; i < rope.Count; i++)
		{
			Transform child = rope[i];
			// The bend is spread evenly: with four segments and ropeAngle -30 the angles are
			// 262.5, 255, 247.5 and 240 degrees.
			float add = (ropeAngle / rope.Count) * ( i + 1) ;
			child.localEulerAngles = new Vector3 (0.0f,0.0f, 270 + add);
			
			if ( i > 0 ) {
				Transform pastChild = rope[i-1];
				float pastAngle =  pastChild.localEulerAngles.z;
				float pastAngleSize = 0.425f ;
				// Each segment after the first sits 0.425 units from the previous one, along that
				// segment's angle, which chains the cable together.
				child.localPosition = new Vector3(pastChild.localPosition.x + Mathf.Cos (pastAngle * Mathf.Deg2Rad) * pastAngleSize,
				                                  pastChild.localPosition.y + Mathf.Sin (pastAngle * Mathf.Deg2Rad) * pastAngleSize,
				                                  pastChild.localPosition.z);
			}
		}

	}

	public void Hit (Collider2D col) {
		// A player hit marks the info as sent, so no dodge is reported for this cable.
		if (col.CompareTag("Player"))
			sendInfo = true;
	}
	
	public override void Deserialize (List<object> objects)
	{
		desiredAngle = (float)objects[0];
		swingSpeed = (float)objects[1];
	}

	public override List<object> Serialize ()
	{
		List<object> objects = new List<object> ();
		objects.Add(desiredAngle);
		objects.Add(swingSpeed);
		return objects;
	}
}
