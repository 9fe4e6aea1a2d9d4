/*
 * A swinging rope the player can grab. Its child pieces are kept top to bottom and redrawn from
 * ropeAngle. A piece's trigger calls Collision, which moves the state from Idle to Swing. Swing
 * carries the player to a release point, and Drag then lets the rope sway down to Used. Disabling
 * the rope resets it to Idle at -30 degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleRope : MonoBehaviour {

	enum RopeState
	{
		Idle,
		Swing,
		Released,
		Used
	}

	List<Transform> rope = new List<Transform>();

	RopeState state;

	[SerializeField]
	float ropeAngle;

	public float desiredAngle;
	float origAngle;

	float swingCounter;
	public float swingSpeed;

	float ScrollSpeedBeforeSwing;

	Transform target;

	PlayerControl pControl;

	Transform ropePiece;
	Transform hand;

	bool shockwaved = false;

	void Start () 
	{
		foreach (Transform child in transform) 
		{
			rope.Add(child);
		}

		// Highest piece first, so index 0 is the top of the rope.
		rope.Sort((Transform t1, Transform t2) => t2.position.y.CompareTo(t1.position.y));

		Init ();

		target = GameController.Instance.Player.transform;
	}

	void Init()
	{
		ropeAngle = - 30f;

		shockwaved = false;

		origAngle = ropeAngle;

		state = RopeState.Idle;

		SwingAnimation ();
	}

	void OnDisable(){
		Init ();
	}

	public void SetShocked()
	{
		shockwaved = true;
	}

	void Update () 
	{
		// A dead player freezes an idle or finished rope; a moving rope still runs once more so it
		// can switch to Used.
		if(GameController.Instance.stateSwitcher.GetCurrentControl().playerDead && (state == RopeState.Idle || state == RopeState.Used))
			return;

		// State machine - 1: Idle (player can catch rope), 2: Swing, 3: let go, play ends, 4: used, awaits deletion
		switch (state) 
		{
			case RopeState.Idle:

				break;
			case RopeState.Swing:
				if(GameController.Instance.stateSwitcher.GetCurrentControl().playerDead){
					if(state != RopeState.Used)
						state = RopeState.Used;

					// Lowers the stored original scroll speed by 5 when the player dies mid swing.
					GameController.Instance.ScrollController.SetOriginalScrollSpeed(GameController.Instance.ScrollController.GetOriginalScrollSpeed() - 5);
					return;
				}

				Swing();
				SwingAnimation();

				break;
			case RopeState.Released:
				if(GameController.Instance.stateSwitcher.GetCurrentControl().playerDead){
					if(state != RopeState.Used)
						state = RopeState.Used;
					return;
				}

				Drag();
				SwingAnimation();
				break;

		}
	}

	void UseRope(int index){
		state = RopeState.Swing;

		if (GameController.Instance != null) {
			// calculate swing speed as percentage of current scrollspeed
			swingSpeed = GameController.Instance.ScrollController.GetScrollSpeed () * 0.6f;
		}

		desiredAngle = 90f;
		// Starts the sine at -1 for a negative angle, so Swing's lerp factor 1 + sin begins at 0
		// and the rope starts from origAngle.
		swingCounter = ropeAngle < 0? 3f/2f * Mathf.PI : 1f/2f * Mathf.PI;
		AudioController.Instance.PlaySound(SoundClip.RopeSwing);
		MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Rope));
	}

	void Swing(){

		swingCounter += swingSpeed * Time.deltaTime;	

		float value = Mathf.Sin(swingCounter);

		// With origAngle -30 and desiredAngle 90, release comes at a lerp factor of 0.85, a rope
		// angle of about 72.
		if(value > -.15f) // about ~98°
		{
			state = RopeState.Released;

			target.parent = null;

			pControl.FreezeVelocity(false);

			target.localEulerAngles = Vector3.zero;
			target.position = new Vector3(target.position.x, target.position.y, 0);

			GameController.Instance.ScrollController.SetLerpSpeed(1.0f);
			GameController.Instance.ScrollController.ResetScrollSpeed();

			pControl.SetVelocity(Vector2.zero);

			swingCounter = ropeAngle < 0? 3f/2f * Mathf.PI : 1f/2f * Mathf.PI;

		}
		else
		{

			ropeAngle = Mathf.Lerp(origAngle, desiredAngle, 1f + value);

			// Offsets the player so its hand sits on the grabbed piece.
			Vector3 diff = target.position - hand.position;
			target.position = ropePiece.position + diff;

		}
	}

	void Drag(){

		swingCounter += swingSpeed*Time.deltaTime;
		// The amplitude decays exponentially at swingSpeed/5 per second; with swingSpeed 6, 90
		// falls to 1 in about 3.75 s.
		desiredAngle -= swingSpeed * (desiredAngle/5f) * Time.deltaTime;

		if(desiredAngle - 1f > 0)
			ropeAngle = Mathf.Sin(swingCounter) * desiredAngle;
		else 
			state = RopeState.Used;
	}

	void SwingAnimation(){

		// loop through all rope pieces and set their z angles
		for(int i = 0; i < rope.Count; i++) 
		{

			Transform tr = rope[i];
			// Each piece adds an equal share, so the bend builds downward: ten pieces at -30 give
			// -3 for the top piece and -30 for the bottom one.
			float a = ropeAngle/rope.Count*(i+1);
			tr.localEulerAngles = new Vector3(0,0,a);

			if(i > 0) 
			{
				Transform prev = rope[i-1];

				Vector3 prevEuler = prev.localEulerAngles;
				float rotRad = prevEuler.z * Mathf.Deg2Rad;

				float im = 0.275f;

				// Chains each piece 0.275 units from the previous one, along the previous piece's
				// angle.
				tr.localPosition = new Vector3(prev.localPosition.x + Mathf.Cos(rotRad) * im, prev.localPosition.y + Mathf.Sin(rotRad) * im, prev.localPosition.z);

			}


		}
	}

	public void Collision(Transform trans){

		if(GameController.Instance.stateSwitcher.GetCurrentControl().playerDead){
			return;
		}

		// if rope is ready - grab it and proceed to get dragged
		if(state == RopeState.Idle && !shockwaved && GameController.Instance.stateSwitcher.currentPowerupID == (int)StateSwitcher.PowerUps.Default)
		{

			// fetch player animator and set trigger for swing
			Animator animator = target.transform.FindChild("Player_Rig_Pivot").FindChild("Player_Rig").GetComponent<Animator>();
			animator.SetTrigger("TriggerCatchRope");

			// check which piece of the rope object has been hit - player should be like 90° in rope
			// depending on a childcount for each rope
			int index = rope.FindIndex (x => x == trans);
			// FindIndex gives -1 for an unknown piece, and any index below 4 grabs the fifth
			// piece, so the rope needs at least five children.
			if(index < 4)
				index = 4;
			ropePiece = rope [index];

			UseRope (index);

			GameController.Instance.ScrollController.IncrementScrollSpeed(5);

			hand = target.GetComponent<PlayerControl_Balloon>().HandTransform;
			// hand and pControl are set after UseRope; Swing first uses them on the next Update.
			pControl = target.GetComponent<StateSwitcher>().GetCurrentControl();
			pControl.FreezeVelocity(true);

		}
	}


}
