using galrerel;
using System;
using UnityEngine;

/// <summary>
/// The controller for the Boost power-up
/// </summary>
public class PlayerControl_Boost : PlayerControl_Powerup
{
    private const float trackSensitivity = 5f;

    private const float offset = 5f;

    /// <summary>
    /// The speed that the boost will equal
    /// </summary>
	[Range(1, 100)]
    [SerializeField]
    private float BoostSpeed = 50f;
    /// <summary>
    /// The speed that you'll go up when tapping the screen
    /// </summary>
	[SerializeField]
    [Range(0, 25)]
    private float GoUpSpeed = 10f;
    /// <summary>
    /// Cached reference to the crowd surfing portion of the boost
    /// </summary>
	[SerializeField]
    private GameObject BoostCollider;
    /// <summary>
    /// Variable that indicates whether or not up is being pushed
    /// </summary>
	public bool PushUp;
    /// <summary>
    /// Variable for the gravity while boosting
    /// </summary>
	[Range(0, 5)]
    [SerializeField]
    private float Gravity = 1f;
    /// <summary>
    /// Cached reference to the time that speedup should take
    /// </summary>
	private float speedUpTime;
    /// <summary>
    /// Cached reference to the speed up counter
    /// </summary>
	private float speedUpCounter;
    /// <summary>
    /// Cached reference to the scroll speed
    /// </summary>
	private float scrollSpeed;
    /// <summary>
    /// Cached reference to the components of the player
    /// </summary>
	private CircleCollider2D boost;

    private BoxCollider2D bCollider;

    /// <summary>
    /// Cached reference to the masks of items that should be ignored for 
    /// smashing away at boost time
    /// </summary>
	private int[] masks;

    /// <summary>
    /// Cached reference to the scroll speed to reset to on exiting the power-up
    /// </summary>
	private float prevScrollSpeed;

    /// <summary>
    /// Layers the boost never smashes: the player itself, crowd and misc.
    /// </summary>
    private void Start()
    {
        this.masks = new int[3];
        this.masks[0] = LayerMask.NameToLayer("Player");
        this.masks[1] = LayerMask.NameToLayer("Crowd");
        this.masks[2] = LayerMask.NameToLayer("Misc");
    }

    protected override void Update()
    {
        this.PushUp = InputController.JumpButton(false);
        // The scroll is stopped for speedUpTime (1 s) after Init, then jumps to BoostSpeed plus
        // the previous speed.
        if (this.speedUpCounter < this.speedUpTime)
        {
            this.speedUpCounter += Time.deltaTime;
            if (this.speedUpCounter > this.speedUpTime)
            {
                // Clamping to exactly speedUpTime is what lets FixedUpdate's equality test start
                // movement.
                this.speedUpCounter = this.speedUpTime;
                GameController.Instance.ScrollController.SetScrollSpeed(this.BoostSpeed + this.scrollSpeed, true, true);
            }
        }
        base.Update();
    }

    protected override void FixedUpdate()
    {
        if (this.speedUpCounter == this.speedUpTime)
        {
            this.MovementUpdate();
        }
        base.FixedUpdate();
    }

    /// <summary>
    /// Handles the motion of the player boosting upwards
    /// </summary>
    private void MovementUpdate()
    {
        if (this.PushUp)
        {
            this.SetGravityScale(0f);
            // Holding up removes gravity, drops any downward speed to 0, then eases toward
            // GoUpSpeed.
            this.SetVelocity(Vector3.Lerp(new Vector3(0f, Mathf.Max(GetVelocity().y, 0f), 0f),
                                                  new Vector3(0f, this.GoUpSpeed, 0f), 3f*Time.deltaTime));
        }
        else if (this.GetGravityScale() != this.Gravity)
        {
            this.SetGravityScale(this.Gravity);
        }
    }

    protected override void ExitPowerup()
    {
        base.ExitPowerup();
        // Boost always hands over to crowd surfing when it exits.
        this.stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Surfing, false);
        this.bCollider.isTrigger = false;
    }

    protected override void InitiateEndAnimation()
    {
        base.InitiateEndAnimation();
        // The end animation restores the pre-boost scroll speed. Cleanup skips doing it again in
        // that case.
        GameController.Instance.ScrollController.SetScrollSpeed(this.prevScrollSpeed, true, true);
    }

    protected override void Init()
    {
        base.Init();
        this.powerUp = StateSwitcher.PowerUps.Boost;
        this.forceToDefaultPos = false;
        base.transform.localEulerAngles = Vector3.zero;
        base.transform.Find("Player_Rig_Pivot").localEulerAngles = Vector3.zero;
        this.myRigidbody2D.mass = 1f;
        this.myRigidbody2D.fixedAngle = true;
        this.myRigidbody2D.isKinematic = true;
        this.SetGravityScale(-0.4f);
        this.SetVelocity(Vector2.zero);
        this.SetLimitOffset(0f, 0f, 0f, 0f);
        // Normal collision is off. Obstacles are handled through BoostCollider and the trigger box
        // collider instead.
        this.DisableCollision();
        this.BoostCollider.SetActive(true);

        if (bCollider == null)
        {
            bCollider = GetComponent<BoxCollider2D>();
        }
        // As a trigger, the box collider passes through obstacles so Collision can smash them.
        // Cleanup and ExitPowerup turn it back into a solid collider.
        bCollider.isTrigger = true;

        this.speedUpTime = 1f;
        this.speedUpCounter = 0f;
        // Saved before the scroll is set to 0. Both the boosted speed and the restore speed depend
        // on it.
        this.scrollSpeed = GameController.Instance.ScrollController.GetScrollSpeed();
        this.prevScrollSpeed = this.scrollSpeed;
        GameController.Instance.ScrollController.SetScrollSpeed(0f, true, true);
        UIEffectsController.Instance.PlayEffect(Language.Get("T_UPGRADES_OVERLAY_BOOST"));
    }

    protected override void Cleanup()
    {
        if (!this.endAnimationIsInitiated)
        {
            GameController.Instance.ScrollController.SetScrollSpeed(this.prevScrollSpeed, true, true);
        }
        this.bCollider.isTrigger = false;
        base.Cleanup();
        this.BoostCollider.SetActive(false);
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        // Anything not on an ignored layer is knocked away 10 faster than the scroll and dropped
        // from the scroll pattern.
        if (other != null && other.gameObject != null && other.gameObject.layer != this.masks[0] && other.gameObject.layer != this.masks[1] && other.gameObject.layer != this.masks[2])
        {
            ObjectSmashAway objectSmashAway = other.gameObject.AddComponent<ObjectSmashAway>();
            objectSmashAway.SmashAway(this.myTransform.position.y, GameController.Instance.ScrollController.GetScrollSpeed() + 10f);
            GameController.Instance.ScrollController.RemoveScrollItem(ScrollItemType.Pattern, GameController.Instance.ScrollController.GameObjectToScrollItem(ScrollItemType.Pattern, other.gameObject));
        }
    }
}
