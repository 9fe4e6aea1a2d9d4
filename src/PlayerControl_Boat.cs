using galrerel;
using System;
using UnityEngine;

/// <summary>
/// The controller for the Boat power-up
/// </summary>
public class PlayerControl_Boat : PlayerControl_Powerup
{
    /// <summary>
    /// The max speed of the boat
    /// </summary>
	[Range(0, 30)]
    [SerializeField]
    private float MaxSpeed = 5f;
    /// <summary>
    /// The acceleration of the boat
    /// </summary>
	[Range(0, 25)]
    [SerializeField]
    private float Acceleration = 10f;
    /// <summary>
    /// The deceleration of the boat
    /// </summary>
	[SerializeField]
    [Range(0, 25)]
    private float Deceleration = 10f;
    /// <summary>
    /// The water's max height for elastic bounce
    /// </summary>
	private const float maxElasticTargetY = 8.125f;
    /// <summary>
    /// The GameObject that represents the piece of boat that flies off before
    /// the boat power-up expires
    /// </summary>
	[SerializeField]
    private GameObject boatLoss;
    /// <summary>
    /// The scroll controller for checking always keeping the boat on screen
    /// </summary>
	private ScrollController scrollController;
    /// <summary>
    /// The speed that the ramp shouldbe going
    /// </summary>
	private float rampSpeed;
    /// <summary>
    /// The time until the boat can ramp up
    /// </summary>
	private float rampCooldown;
    /// <summary>
    /// The threshold for the boat's ramping speed
    /// </summary>
	private const float rampThreshold = 2.5f;
    /// <summary>
    /// A cache of the offset from the edge of the screen on map start
    /// </summary>
	private float softBorderLeft;
    /// <summary>
    /// A cache of the offset from the edge of the screen on map end
    /// </summary>
	private float softBorderRight;
    /// <summary>
    /// A cache of the boat's speed
    /// </summary>
	private float boatSpeed;
    /// <summary>
    /// A cache of the height for elastic bounces
    /// </summary>
	private float elasticTargetY = -1f;
    /// <summary>
    /// A cache of the level of impact for elastic bounces
    /// </summary>
	private float elasticImpact;
    /// <summary>
    /// The flag for the boat loss effect
    /// </summary>
	private bool boatlossEffect = false;

    protected override void Awake()
    {
        // Replaces the prefab reference with its own instance, which is parented to the player and
        // hidden until the end animation.
        this.boatLoss = (GameObject)UnityEngine.Object.Instantiate(this.boatLoss);
        this.boatLoss.transform.parent = base.transform;
        this.boatLoss.transform.localPosition = Vector3.zero;
        this.boatLoss.SetActive(false);
        base.Awake();
    }

    protected override void Update()
    {
        bool tracking = PlayerControlLayer.isTracking();
        Vector3 controlPoint = new Vector3();
        if (tracking)
        {
            controlPoint = Camera.main.transform.position + PlayerControlLayer.GetControlAxisXY();
        }
        if ((InputController.JumpButtonDown(false) && !tracking) || (controlPoint.x > 0f && tracking))
        {
            this.animator.SetBool("BoolPaddling", true);
        }
        else if ((InputController.JumpButtonUp(false) && !tracking) || (controlPoint.x < 0f && tracking))
        {
            this.animator.SetBool("BoolPaddling", false);
        }
        // Past the right soft border (85% of screen width) while paddling, the boat brakes toward
        // -2 instead of accelerating.
        if (this.myTransform.position.x >= this.scrollController.GetGameOffset() + this.softBorderRight &&
                (InputController.JumpButton(false) || (controlPoint.x > 0f && tracking)))
        {
            this.BrakeAcceleration();
        }
        else if (this.myTransform.position.x <= this.scrollController.GetGameOffset() + this.softBorderLeft &&
                this.GetVelocity().x < 2f && (!InputController.JumpButton(false) || (controlPoint.x < 0f && tracking)))
        {
            this.BrakeDeceleration();
        }
        else if (InputController.JumpButton(false) || (controlPoint.x > 0f && tracking))
        {
            this.Accelerate();
        }
        else
        {
            this.Decelerate();
        }
        this.Ramp();
        base.Update();
    }

    /// <summary>
    /// Handles the ramping of the boat
    /// </summary>
    private void Ramp()
    {
        // Excess ramp speed above 2.5 becomes a vertical launch of rampSpeed * 2.5 (for example 4
        // becomes 10), then rampSpeed is clamped to 2.5.
        if (this.rampSpeed > 0f && this.rampSpeed > rampThreshold)
        {
            this.SetVelocityY(this.rampSpeed*2.5f);
            this.rampSpeed = rampThreshold;
        }
        // Ramp speed decays only in the air. The cooldown must first run out, which keeps
        // successive obstacle contacts accumulating.
        if (!this.feetCollision)
        {
            if (this.rampCooldown > 0f)
            {
                this.rampCooldown -= Time.deltaTime;
            }
            else if (this.rampSpeed > 0f)
            {
                // Loses 5 per second, so a clamped 2.5 fades in half a second. It can dip slightly
                // below 0 and then stops decaying.
                this.rampSpeed -= 5f*Time.deltaTime;
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        this.powerUp = StateSwitcher.PowerUps.Boat;
        this.forceToDefaultPos = false;
        base.transform.Find("Player_Rig_Pivot").localEulerAngles = new Vector3(0f, 0f, 0f);
        this.SetGravityScale(1f);
        this.SetLimitOffset(0f, 0f, 0f, 0.5f);
        this.boatlossEffect = false;
        // Borders are cached as offsets from the camera's left edge. They are added to the scroll
        // offset each frame to get world positions.
        this.softBorderLeft = ScreenInfo.cameraLeft + 0.15f*(ScreenInfo.cameraRight - ScreenInfo.cameraLeft);
        this.softBorderRight = ScreenInfo.cameraLeft + 0.85f*(ScreenInfo.cameraRight - ScreenInfo.cameraLeft);
        // Syncs the paddling animation with whether the button is already held when the boat
        // starts.
        this.animator.SetBool("BoolPaddling", InputController.JumpButton(false));
        this.scrollController = GameController.Instance.ScrollController;
        UIEffectsController.Instance.PlayEffect(Language.Get("T_UPGRADES_OVERLAY_BOAT"));
    }

    protected override void Cleanup()
    {
        base.Cleanup();
    }

    protected override void InitiateEndAnimation()
    {
        MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo(StateSwitcher.PowerUps.Boat));
        base.InitiateEndAnimation();
    }

    protected override void WatchForEndAnimationEnding()
    {
        if (!this.boatlossEffect)
        {
            AnimatorStateInfo currentAnimatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
            // The flying-off piece appears near the end (90%) of the exit animation, and only once
            // per power-up because of the flag.
            if (currentAnimatorStateInfo.normalizedTime >= 0.9f && currentAnimatorStateInfo.IsName(this.ExitAnimStateName))
            {
                this.BoatLossEffect();
            }
        }
        base.WatchForEndAnimationEnding();
    }

    private void BoatLossEffect()
    {
        this.boatlossEffect = true;
        this.boatLoss.SetActive(true);
    }

    /// <summary>
    /// Accelerates the boat forwards
    /// </summary>
    private void Accelerate()
    {
        // Acceleration is skipped at or above MaxSpeed, but nothing clamps overshoot from a single
        // lerp step.
        if (this.GetVelocity().x < this.MaxSpeed)
        {
            this.LerpVelocity(this.Acceleration, Time.deltaTime);
        }
    }

    /// <summary>
    /// Decelerates the boat based on the scroll controller's 
    /// scroll speed and the boat's deceleration factor
    /// </summary>
    private void Decelerate()
    {
        // The target is minus the scroll speed, so when not paddling the boat drifts back relative
        // to the screen. The rate is a tenth of Deceleration per second.
        this.LerpVelocity(-this.scrollController.GetScrollSpeed(), this.Deceleration/10f*Time.deltaTime);
    }

    /// <summary>
    /// Brakes the boat to avoid going off of the screen ahead
    /// </summary>
    private void BrakeAcceleration()
    {
        this.LerpVelocity(-2f, 3.75f*Time.deltaTime);
    }

    /// <summary>
    /// Brakes the boat to avoid going off of the screen behind
    /// </summary>
    private void BrakeDeceleration()
    {
        this.LerpVelocity(this.scrollController.GetGameOffset() + this.softBorderLeft - this.myTransform.position.x,
                          3.75f*Time.deltaTime);
    }

    /// <summary>
    /// Takes care of lerping the boat's velocity
    /// </summary>
    /// <param name="targetVelocity">The velocity to lerp to</param>
    /// <param name="factor">The magnitude of the lerp</param>
    private void LerpVelocity(float targetVelocity, float factor)
    {
        // Only horizontal velocity is lerped. Vertical velocity is preserved.
        this.SetVelocity(new Vector2(Mathf.Lerp(this.GetVelocity().x, targetVelocity, factor), this.GetVelocity().y));
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        switch (tag)
        {
            case "Obstacle_Walkable":
                if (bodyPart == PlayerCollisionResponder.BodyPart.Body)
                {
                    this.LosePowerup();
                    other.isTrigger = true;
                }
                break;
            case "Obstacle_NoWalk":
            case "Obstacle_Electro":
            case "Obstacle_Bomb":
                this.LosePowerup();
                other.isTrigger = true;
                break;
            case "Obstacle_Harmless":
                if (other.GetComponent<ThrownNonLethal>() != null)
                {
                    other.GetComponent<ThrownNonLethal>().Explode();
                }
                AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless);
                AudioController.Instance.PlayVocal(VocalClip.Death, -1, 1f);
                base.GetComponent<PlayerControl_Default>().LoseCoins(15);
                break;
            case "Obstacle_Slip":
                this.LosePowerup();
                break;
            case "Obstacle_GuitarNeck":
                // Each contact frame adds speed scaled by forward velocity. Ramp turns any total
                // above 2.5 into a jump.
                rampSpeed += GetVelocity().x*5f*Time.deltaTime;
                if (rampCooldown <= 0f)
                {
                    // Within the 0.15 s cooldown, vertical speed is left alone. Otherwise a hard
                    // landing (falling at 4 or faster) bounces up at 3, and anything else is
                    // flattened to 0.
                    if (GetVelocity().y <= -4f)
                    {
                        this.SetVelocityY(3f);
                    }
                    else
                    {
                        this.SetVelocityY(0f);
                    }
                }
                rampCooldown = 0.15f;

                if (SpriteController.Instance.GetGuitarVariation() == 0)
                {
                    GameController.Instance.AudioController.PlaySound(SoundClip.GuitarScrape);
                }
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.GuitarSlide, new object[] {
                    GameController.Instance.ScrollController.GetScrollSpeed()*ScrollController.distanceToMeter*Time.deltaTime
                }));
                break;
            case "Obstacle_PianoKeys":
                this.rampSpeed += this.GetVelocity().x*5f*Time.deltaTime;
                if (this.rampCooldown <= 0f)
                {
                    if (this.GetVelocity().y <= -4f)
                    {
                        this.SetVelocityY(3f);
                    }
                    else
                    {
                        this.SetVelocityY(0f);
                    }
                }
                this.rampCooldown = 0.15f;
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.PianoKey, new object[] {
					GameController.Instance.ScrollController.GetScrollSpeed()*ScrollController.distanceToMeter*Time.deltaTime
				}));
                // Piano keys can be ridden only on the feet. Any other body part ends the power-up
                // after the ramp and achievement updates have already run.
                if (bodyPart != PlayerCollisionResponder.BodyPart.Feet)
                {
                    this.LosePowerup();
                    return;
                }
                break;
            case "Obstacle_Crowd":
                // Crowd contact reuses the elastic bounce logic on first touch as well as while
                // staying.
                this.CollisionStay(bodyPart, other);
                break;
            case "Obstacle_Dynamite":
                if (other.GetComponent<ObstacleDynamite>() != null)
                {
                    other.GetComponent<ObstacleDynamite>().Explode(true);
                }
                break;
        }
    }

    /// <summary>
    /// Handles the boat's collision stay with the elastic
    /// </summary>
    /// <param name="bodyPart">The body part that collided with it</param>
    /// <param name="other">The element that collided with it</param>
    public override void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        // Bounces only while falling or level, so a rising boat is not pushed again.
        if (this.GetVelocity().y <= 0f)
        {
            this.elasticImpact = Mathf.Abs(this.GetVelocity().y);
            if (UnityEngine.Random.value > 0.7f)
            {
                // 30% of the time the target is random in [3.5, 5). Otherwise it is fixed at 3.5.
                this.elasticTargetY = UnityEngine.Random.Range(maxElasticTargetY - 4.625f, maxElasticTargetY - 3.125f);
            }
            else
            {
                this.elasticTargetY = maxElasticTargetY - 4.625f;
            }
            // For example, impact 10 and target 3.5 give 5.5. The lerped value is used only while
            // still negative, so once it turns upward the full target speed applies at once.
            float targetVelocityY = this.elasticImpact/5f + this.elasticTargetY;
            float lerpedVelocityY = Mathf.Lerp(this.GetVelocity().y, targetVelocityY, 10f*Time.deltaTime);
            this.SetVelocityY((lerpedVelocityY < 0f) ? lerpedVelocityY : targetVelocityY);
        }
    }
}
