using UnityEngine;

public class SecurityGuy : MonoBehaviour
{
	//- PRIVATE CONSTANTS -// 
	private const float jumpSpeed = 10f;			//The base jump speed
	/// <summary>
	/// Cap on how far above its start the guard may rise during a jump.
	/// </summary>
	private const float maxJumpHeight = 4f;
	private const float playerYOffset = 0.5f;		//The offset at which the player's 'position in the air' is. The player mesh is not placed directly on the 0 coordinate

	//- PRIVATE VARIABLES -//
	private Animator animator;							//Reference to the guard's animation component
	private Transform player;							//Reference to the player's transform
	private Transform target;							//Reference to the target (the place where the dog is held)
	private Transform cloud;							//A cloud that covers the player and the capturer
	private BoxCollider2D bCollider;					//The trigger that determines when animation should play
	private ScrollController sController;				//Reference to the scrollcontroller

	private State state;								//The current state of the security guard
	private GameObject warning;							//The mark that ind-/despears after a certain distance

	private bool parented;								//True if the warning sign has been parented
	private bool spawned;								//Indicates whether the mark has been set in place yet
	private bool jumped;								//If the guard has already tried catching the player once

	private float jumpHeight;							//The current height while jumping (relative to the ground)
	private float midAirTimer;                          //The amount of time to spend mid-air before crashing the player
	private float maxHeight;							//The ymax of the jump

	private bool sendInfo;								//Indicates whether the dodge info has been sent yet

	private enum State {
		Idle,
		Jump,
		Catch,
		Fall,
		Disabled
	}

	void Start () {
		this.animator = this.transform.Find("Security_Guy").GetComponent<Animator>();
		this.player = GameController.Instance.Player.transform;
		this.target = this.transform.Find("Target");
		this.cloud = this.transform.Find("Cloud");
		this.bCollider = GetComponent<BoxCollider2D>();
		this.sController = GameController.Instance.ScrollController;
	}

	void OnEnable () {
	    state = State.Idle;
		this.jumpHeight = 0f;
		// Half a second the guard holds the player in the air before the crash fires.
		this.midAirTimer = .5f;
	    this.warning = null;
		this.parented = false;
		this.spawned = false;
		this.jumped = false;
		this.sendInfo = false;
        if (this.cloud) this.cloud.gameObject.SetActive(false);
        if (this.bCollider) this.bCollider.enabled = true;
	}

	void OnDisable () {
		this.state = State.Idle;
		this.animator.Play("Idle");
	}

	void Update () {
		switch (this.state) {
		case State.Idle:
			IdleState ();
			break;
		case State.Jump:
			JumpState ();
			break;
		case State.Catch:
			CatchState ();
			break;
		case State.Fall:
			FallState ();
			break;
		default:
			break;
		}

		//when appropriate, spawn a red mark next to him that wags alarmingly
		if (this.transform.position.x <= this.sController.GetGameOffset () + ScreenInfo.cameraRight * 1.75f && !this.spawned) {
			AudioController.Instance.PlaySound(SoundClip.SecurityGuy);
			// Audio and warning are spawned here, one time only; a shockwave hit sets spawned
			// early so they never appear.
			this.warning = AssetLoaderSDL.Instance.GetAsset (1101);
			this.warning.transform.position = new Vector3(this.sController.GetGameOffset() + ScreenInfo.cameraRight*.925f, this.transform.position.y + 2.75f, 0f);
		    this.warning.transform.eulerAngles = Vector3.zero;
            this.warning.transform.parent = null;
		    this.spawned = true;
		}
		// Once the guard is on screen, the warning is reparented so it scrolls along with him.
		if (this.transform.position.x <= this.sController.GetGameOffset() + ScreenInfo.cameraRight && !this.parented && this.warning != null && !this.parented) {
            this.warning.transform.parent = this.transform;
            this.parented = true;
        }
	    if (!this.sendInfo && this.jumped)
	    {
	        // The early return also skips all code below, so the dodge info is sent only once the
	        // guard is 4 units left of the game offset.
	        if (!(this.transform.position.x < (-4f + this.sController.GetGameOffset()))) return;
            this.sendInfo = true;
            MissionController.instance.SendInfo(
                new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Security)
            );
            AchievementController.instance.SendInfo(
                new AchievementInfo.AchievementSendInfo(
                    AchievementInfo.AchievementSendInfo.Target.SecurityGuy,
                    null)
            );
            HOFController.instance.SendInfo(
                new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.SecurityGuy)
            );
	    }
	}

	/*
	 * Idle
	 *  State wherein he's simply standing still but tracking the player
	 *  If he's gotten close enough he jumps
	 */
	private void IdleState ()	{
		// The guard only ever tries a single catch.
		if (this.jumped) return;

		//Determine the distance between the guard's hands and the player's mesh
		float dist = this.player.position.x - this.transform.position.x;

		//If he's close enough, start jumping
		if (dist > -3.5f) {
			// While the player is invincible, jumped is still set, so he stays idle and counts as
			// dodged.
			if(!GameController.Instance.stateSwitcher.IsInvincible()) {
				this.state = State.Jump;
				this.jumpHeight = 0f;
				// Peak height tracks the player's height above the hands plus 1, capped at
				// maxJumpHeight.
				this.maxHeight = Mathf.Min(this.player.position.y - this.target.position.y + 1f, maxJumpHeight);
				this.animator.SetTrigger ("Jump");
		    }
		    this.jumped = true;
		}
	}

	/*
	 * Jump
	 *  Makes him jump in the air a little
	 *  Will always jump to closely right before the player
	 */
	private void JumpState () {
		// Speed falls as height rises and stays positive at the peak; e.g. halfway up it is 10 *
		// (1.15 - 0.5) = 6.5.
		float curJumpSpeed = jumpSpeed*(1.15f - this.jumpHeight/this.maxHeight);
	    var delta = Vector3.up* curJumpSpeed * Time.deltaTime;
	    this.jumpHeight += delta.y;

		this.transform.position += delta;

		//Remove the warning sign if it hasn't been removed yet
		if (this.warning != null) {
			AssetLoaderSDL.Instance.RemoveAsset (this.warning.gameObject, true);
		}

		//Adjust the maxheight of the jump
		if (this.maxHeight != maxJumpHeight) {
			// Height is rechecked every frame with a 3-unit margin until it reaches the cap; once
			// at the cap it stays fixed.
			this.maxHeight = Mathf.Min (this.player.position.y - this.target.position.y + 3f, maxJumpHeight);
		}
		//Once it has reached it's peak, fall down
		if (this.jumpHeight >= this.maxHeight) {
			// A Catch call from outside replaces this state before the peak if the player is
			// reached.
			this.state = State.Fall;
		}
	}

	/*
	 * Catch
	 *  Ascend towards the players from-cloud position
	 *  Never go further than the player's insides, then switch to the falloff state
	 *  Once the guard has fallen far enough, disable the state
	 */
	//Starts the capturing process, called from outside
	public void Catch() {
        AudioController.Instance.PlaySound(SoundClip.DeathSecurityGuy);
		this.cloud.gameObject.SetActive(true);
		this.state = State.Catch;
	}

	private void CatchState() {
		if (this.midAirTimer > 0f) {
			this.midAirTimer -= Time.deltaTime;
			if (this.midAirTimer <= 0f) {
				// Crashes the player when the mid-air time runs out, passing the guard's tag as
				// the cause.
				this.player.GetComponent<StateSwitcher>().GetCurrentControl().Crash(this.transform.tag, null, true);
			}
		}
		float newJumpHeight = player.position.y + playerYOffset;
		float delta = this.target.position.y - newJumpHeight;
		
		// Moves the guard so the target sits at the player's body height, making the player follow
		// the guard down.
		this.jumpHeight -= delta;
		
		this.transform.position -= Vector3.up * delta;

		// Below y = -5 the guard is off screen, so the cloud hides and the state machine stops.
		if (this.transform.position.y < -5f) {
			this.cloud.gameObject.SetActive(false);
			this.state = State.Disabled;
		}
	}

	/*
	 * Fall
	 *  Fall down after missing the catch
	 */
	private void FallState ()
	{
		// Same speed curve as the ascent, so the fall starts slow near the peak and gets faster.
		float curJumpSpeed = jumpSpeed*(1.15f - this.jumpHeight/this.maxHeight);
		Vector3 delta = Vector3.up * curJumpSpeed * Time.deltaTime;
		this.jumpHeight -= delta.y;
		
		this.transform.position -= delta;
		
		// Lands back at ground height, measured from where the jump started.
		if (this.jumpHeight <= 0) {
			this.state = State.Disabled;
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
		if (col != null) {
			if (col.CompareTag("Shockwave")) {
				// Marking it spawned stops the warning from appearing after a shockwave has
				// passed.
				this.spawned = true;
				if (this.warning) {
					AssetLoaderSDL.Instance.RemoveAsset(this.warning.gameObject, true);
				}
			}
		}
	}
}
