/*
 * Abstract base for player movement that moves the transform itself, from a stored velocity plus
 * the level's scroll speed. Each Update runs Physics unless time is paused, applies any delayed
 * velocity freeze, then records jump button edges in flags that FixedUpdate clears. FixedUpdate
 * also pulls the player back toward its default x. Physics casts a ray down for the feet, a ray up
 * for the head and a small circle for the body. It reports each hit to the virtual Collision hooks
 * that subclasses override, moves, and keeps the player inside the camera borders. OnEnable and
 * OnDisable call Init and Cleanup, which subclasses extend.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(StateSwitcher))]
[RequireComponent (typeof(Rigidbody2D))]
public abstract class PlayerControl : MonoBehaviour {

	/// <summary>
	/// Bit n selects layer n. Body overlaps and AttachToObject use LAYERMASK_BODY, while the foot
	/// and head rays use LAYERMASK_HEAD_FEET.
	/// </summary>
	protected const int LAYERMASK_BODY = (1 << 0) | (1 << 9) | (1 << 10) | (1 << 20) | (1 << 25);
	private const int LAYERMASK_HEAD_FEET = (1 << 0) | (1 << 9) | (1 << 17) | (1 << 24) | (1 << 25);
	/// <summary>
	/// Feet landing on a layer in this mask keep some vertical speed instead of stopping (see
	/// Physics).
	/// </summary>
	private const int LAYERMASK_EXCLUSION = (1 << 17);

	const float GRAVITY = 9.81f;
	
	protected bool feetCollision = false;
	
	protected float defaultPositionX;

	protected bool forceToDefaultPos = true;							//should the player return to his normal x position
	protected float forceSpeedX = 50;							//the speed at witch the player returns the his normal x position
	
	protected bool fixed_TriggerMouseButtonDown;		//Bool in the fixedUpdated to see if the left mousebutton is pressed
	protected bool fixed_TriggerMouseButtonUp;		//Bool in the fixedUpdated to see if the left mousebutton is realeased

	protected bool fixed_MouseButtonIsDown;			//Bool in the fixedUpdated to check the current left mousebutton state

	protected bool activeCollision = true;			//When false for example the player can walk through objects(GOD-MODE)

    protected Animator animator;
	protected Animator starAnimator;
    protected static int runState = Animator.StringToHash("Default.Running");
	protected AnimatorStateInfo stateInfo;
    protected ScrollController sController;
    protected Camera myCamera;
    protected Transform myCameraTransform;
    protected Rigidbody2D myRigidbody2D;
    protected BoxCollider2D myCollider;
	protected StateSwitcher stateSwitcher;
	protected Transform myTransform;

	/// <summary>
	/// These result buffers are reused for the NonAlloc queries. Their sizes cap results at 7
	/// overlaps and 5 ray hits per query.
	/// </summary>
	private Collider2D[] overlapCircleColliders = new Collider2D[7];
	private RaycastHit2D[] raycastHits = new RaycastHit2D[5];
	/// <summary>
	/// Physics snaps the transform's y onto the ground, so the position is at the feet and queries
	/// start 0.6 above them.
	/// </summary>
	private readonly Vector3 rayOffset = new Vector3(0, 0.6f, 0);
	private Rect limitOffset;

	private Vector2 myVelocity;
	/// <summary>
	/// This starts at 0, so nothing falls until a subclass calls SetGravityScale.
	/// </summary>
	private float gravityScale;

	private bool freezeVelocity = false;
	/// <summary>
	/// FreezeVelocity(active, false) stores a pending freeze state here, and Update applies it.
	/// </summary>
	private bool freezeVelWaitforFrame = false;
	private bool newFreezeVel;

	public bool doShockwave = false;
    protected bool isInvincible;
	/// <summary>
	/// While this is positive, Physics skips the body overlap check, so no Body collisions are
	/// reported.
	/// </summary>
	protected float reanimateTimer;
	protected bool fallDown;
	public bool playerDead;

    protected virtual void Awake() {
        animator = GameObject.Find("Player_Rig").GetComponent<Animator>();
		starAnimator = GameObject.Find("Fx_HeadBump_Pivot").GetComponent<Animator>();
        myRigidbody2D = rigidbody2D;
        myCollider = GetComponent<BoxCollider2D>();
        sController = GameController.Instance.ScrollController;
		stateSwitcher = GetComponent<StateSwitcher>();
        myCamera = Camera.main;
        myCameraTransform = myCamera.transform;      
    }

    protected virtual void Update() {
		// Skipped while Time.timeScale is 0, so no movement or collision reports happen during a
		// pause.
		if (Time.timeScale > 0)
		    Physics();

		// A delayed freeze is applied after this frame's Physics, so at least one more Physics
		// call runs with the old state.
		if (freezeVelWaitforFrame == true) {
			freezeVelocity = newFreezeVel;
			freezeVelWaitforFrame = false;
		}

        InputControl();
    }

    protected virtual void FixedUpdate() {
        // One-shot jump flags set by InputControl last until the next fixed step reaches this
        // reset.
        fixed_TriggerMouseButtonDown = false;
		fixed_TriggerMouseButtonUp = false;

		if (forceToDefaultPos == true)
			ForceToDefaultX();
    }

    private void Physics() {
		int hits = 0;
		Vector2 totalVelocity = Vector2.right * sController.GetScrollSpeed();
		
		if (freezeVelocity == false) {
			totalVelocity += GetVelocity();
			// The gravity step uses at most 0.033 s, so one long frame can't add a large jump in
			// falling speed.
			myVelocity -= Vector2.up * GRAVITY * gravityScale * Mathf.Min(Time.deltaTime, 0.033f);
		}

		// The ray starts 0.6 above the feet and reaches past them by this frame's fall distance.
		// For example, falling at 10 with deltaTime 0.02 gives a length of 0.6 + 0.2 = 0.8.
		hits = Physics2D.RaycastNonAlloc(myTransform.position + rayOffset, -Vector2.up, raycastHits, rayOffset.y - totalVelocity.y * Time.deltaTime, LAYERMASK_HEAD_FEET);
		
		if (hits > 0) {
			// Only the nearest hit (index 0) decides landing, and only for a solid collider while
			// collision is active and the player is alive. Trigger hits are still reported below.
			if (activeCollision == true && playerDead == false && raycastHits[0].collider.isTrigger == false) {
				// Ordinary ground stops the fall. On an excluded layer, vertical speed is only
				// clamped to -5..5, so falling at -12 continues at -5.
				if ((LAYERMASK_EXCLUSION & (1 << raycastHits[0].collider.gameObject.layer)) == 0) {
					SetVelocityY(0);
					// totalVelocity is rebuilt so this frame's move uses the corrected vertical
					// speed.
					totalVelocity = GetVelocity() + Vector2.right * sController.GetScrollSpeed();
				}
				else {
					SetVelocityY( Mathf.Clamp(totalVelocity.y, -5, 5) );
					totalVelocity = GetVelocity() + Vector2.right * sController.GetScrollSpeed();
				}
				myTransform.position = new Vector3(myTransform.position.x, raycastHits[0].point.y, myTransform.position.z);/*** Added becausee player could be under ground level ***/
			}
		
			// Every hit, solid or trigger, is reported as a Feet collision, even when the player
			// is dead or collision is off.
			for (int i = 0; i < hits; ++i) {
				Collision(GetTag(raycastHits[i].collider), PlayerCollisionResponder.BodyPart.Feet, raycastHits[i].collider);
			}
		}
		// This is true whenever the ray hit anything, triggers included.
		feetCollision = (hits > 0);

		// The head ray reaches 1.41 above the feet plus this frame's travel. If the player is
		// moving up, a solid hit sets vertical speed to -2 so the player drops away.
		hits = Physics2D.RaycastNonAlloc(myTransform.position + rayOffset, Vector2.up, raycastHits, rayOffset.y * 1.35f + totalVelocity.magnitude * Time.deltaTime, LAYERMASK_HEAD_FEET);

		if (hits > 0) {
			if (activeCollision == true && raycastHits[0].collider.isTrigger == false) {
				if (GetVelocity().y > 0) {
					SetVelocityY(-2);
					totalVelocity = GetVelocity() + Vector2.right * sController.GetScrollSpeed();
				}
			}

			for (int i = 0; i < hits; ++i) {
				Collision(GetTag(raycastHits[i].collider), PlayerCollisionResponder.BodyPart.Head, raycastHits[i].collider);
			}
		}

		if (reanimateTimer > 0) {
			reanimateTimer -= Time.deltaTime;
		}
		else {
			// The circle has radius 0.125, sits 0.6 above the feet and is shifted ahead by this
			// frame's x movement. This way it catches what the player is about to run into.
			hits = Physics2D.OverlapCircleNonAlloc(myTransform.position + rayOffset + Vector3.right * totalVelocity.x * Time.deltaTime, 0.125f, overlapCircleColliders, LAYERMASK_BODY);

			for (int i = 0; i < hits; ++i) {
				Collision(GetTag(overlapCircleColliders[i]), PlayerCollisionResponder.BodyPart.Body, overlapCircleColliders[i]);
			}
		}
		
		//Move player
		if (freezeVelocity == false) {
			myTransform.Translate(totalVelocity * Time.deltaTime);
		}

		//Keeps player on screen
		LimitPosition();
    }

	protected void AttachToObject() {
		// Looks 1 unit to the right from 0.3 above the feet and moves x onto the first solid
		// body-layer hit.
		int hits = Physics2D.RaycastNonAlloc(myTransform.position + Vector3.up * 0.3f, Vector2.right, raycastHits, 1, LAYERMASK_BODY);

		if (hits > 0 && activeCollision == true && raycastHits[0].collider.isTrigger == false) {
			myTransform.position = new Vector3(raycastHits[0].point.x, myTransform.position.y, myTransform.position.z);/*** Added becausee player could be under ground level ***/
		}
	}

	private void OnDrawGizmosSelected () {
	}

	private void LimitPosition() {
		float newX, newY = 0;
		// The bottom limit is -5 while fallDown is set; otherwise it is -1.5 raised by
		// limitOffset.height. The top limit follows the camera's y, and with the camera at 3.5 it
		// is cameraTop - 1 - limitOffset.yMin.
		float cameraAdjustment = myCameraTransform.position.y - 3.5f;	//ADJUST OUT OF SCREEN ELAMINATION IN CASE CAMERA IS MOVED IN Y BY ANYTHING'S ELSE THAN THE PLAYER(ALL THE NON-INFIFINITE STAGES CUTSIENES WITH THE CAMERA V-SHAPED-MOVMENT)
		
		//left+, right-
		if (Clamp(myTransform.position.x, GetBorderLeft(), GetBorderRight(), out newX)) {
			// Hitting a border zeroes motion along that axis, so velocity does not keep building
			// against the border.
			SetVelocityX(0);
		}
		
		//up-, down+
		if (Clamp(myTransform.position.y, fallDown ? -5 : -1.5f + limitOffset.height, ScreenInfo.cameraTop - 1 + cameraAdjustment - limitOffset.yMin, out newY))
			SetVelocityY(0);
		
		myTransform.position = new Vector3(newX, newY, myTransform.position.z);
	}

	protected float GetBorderLeft() {
		// The left border moves with the scrolled game offset. Offset 10 and cameraLeft -2.5 with
		// no limit offset give 8.
		return sController.GetGameOffset() + ScreenInfo.cameraLeft + 0.5f + limitOffset.width;
	}

	protected float GetBorderRight() {
		return sController.GetGameOffset() + ScreenInfo.cameraRight - 0.5f - limitOffset.xMin;
	}

	private bool Clamp(float value, float min, float max, out float newvalue) {
		newvalue = Mathf.Clamp(value, min, max);

		// Exact comparison works because Mathf.Clamp returns an in-range value unchanged. True
		// means the value was moved to a bound.
		if (newvalue == value) //no clamp
			return false;
		else
			return true;
	}

    protected void OnEnable() {
        Init();
    }

    protected void OnDisable() {
        Cleanup();
    }

	protected virtual void ForceToDefaultX() {
		float tolerance = 0.5f;
		// The target is the screen-relative default x plus the scrolled game offset.
		float defaultX = GetDefaultPositionX() + sController.GetGameOffset();
		float toDefaultX = defaultX - myTransform.position.x;

        if (toDefaultX > tolerance || toDefaultX < -tolerance) {
			// Inside ±0.5 the x velocity keeps its last value. Outside, it is proportional to the
			// distance: 2 units away with forceSpeedX 50 and a 0.02 s fixed step gives 2.
			SetVelocityX( toDefaultX * forceSpeedX * Time.deltaTime );
		}
	}

	protected virtual void Init() {
		//Calculate an absolute centered x position(depending on the width of the screen)
		defaultPositionX = 2.5f + ScreenInfo.cameraLeft;					//2.5f = the width if the screen divided by 2

	    fixed_TriggerMouseButtonDown = false;
		fixed_TriggerMouseButtonUp = false;

		playerDead = false;
		fallDown = false;

		freezeVelocity = false;

		// Reads the live button state, so a button already held when the object is enabled counts
		// as down.
		fixed_MouseButtonIsDown = InputController.JumpButton();

		// This is the first assignment of myTransform, so Physics relies on OnEnable having run.
		myTransform = transform;
    }

    protected virtual void Cleanup() {
		//Left mousebutton variables
		fixed_TriggerMouseButtonDown = false;
		fixed_TriggerMouseButtonUp = false;

		fixed_MouseButtonIsDown = InputController.JumpButton();
    }

	private void InputControl() {
		// Only button edges are recorded. In frames with neither edge, the flags keep their
		// values.
		if (InputController.JumpButtonDown()) {
			fixed_TriggerMouseButtonDown = true;
			fixed_MouseButtonIsDown = true;
		}
		else if (InputController.JumpButtonUp()) {
			fixed_TriggerMouseButtonUp = true;
			fixed_MouseButtonIsDown = false;
		}
	}

	//Getters & setters//
	public static float GetDefaultPositionX() {
		// Returns the same value that Init stores in defaultPositionX, computed without needing an
		// instance.
		return 2.5f + ScreenInfo.cameraLeft;
	}

	public void SetVelocity(Vector2 velocity) {
		myVelocity = velocity;
	}

	protected void SetVelocityX(float x) {
		myVelocity = new Vector2(x, myVelocity.y);
	}

	protected void SetVelocityY(float y) {
		myVelocity = new Vector2(myVelocity.x, y);
	}

	public Vector2 GetVelocity() {
		return myVelocity;
	}

	protected void SetGravityScale(float scale) {
		gravityScale = scale;
	}

	protected float GetGravityScale() {
		return gravityScale;
	}


	//******** Activate things ********//
	public void EnableCollision() {
		activeCollision = true;
	}

	public void DisableCollision() {
		activeCollision = false;
	}

	public void FreezeVelocity(bool active, bool immediate = false) {
		if (immediate)
			freezeVelocity = active;
		else {
			newFreezeVel = active;
			freezeVelWaitforFrame = true;
		}
	}

	//******** collisions ********//
	protected void SetLimitOffset(float left, float right, float top, float bottom) {
		// The Rect serves as four plain numbers: x holds left, y top, width right and height
		// bottom. LimitPosition and the border getters read them back.
		limitOffset = new Rect(left, top, right, bottom);
	}


	//******** NEW collisions ********//
	private static Dictionary<int, string> IdStringMap = new Dictionary<int, string>();
	/// <summary>
	/// The cache is shared by all player instances. Each collider's tag is read once per instance
	/// ID, so a tag changed after that first lookup is not seen.
	/// </summary>
	private string GetTag(Collider2D col) {
		string s = string.Empty;

		if (IdStringMap.TryGetValue(col.GetInstanceID(), out s) == false) {
			s = col.tag;
			IdStringMap.Add(col.GetInstanceID(), s);
		}

		return s;
	}

	/// <summary>
	/// These hooks are empty here and are meant for subclasses to override. Physics reports Feet,
	/// Head and Body hits to them, and PlayerCollisionResponder forwards trigger events.
	/// </summary>
	public virtual void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart, Collider2D other) { }
	public virtual void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart, Collider2D other) { }
	public virtual void CollisionExit(string tag, PlayerCollisionResponder.BodyPart bodyPart, Collider2D other) { }


	//******** SPECIAL ********//
	public virtual void Crash(string tag, Collider2D other = null, bool ignorePlayerDead = false, bool manualGameAbort = false) { }
}
