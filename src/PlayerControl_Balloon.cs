/*
 * Drives the player while they hold the balloon bundle. The body is given a negative gravity
 * scale, taps trigger a downkick, holding the button sinks at a fixed speed, and a caught shark
 * drags the player down. Init takes a bundle from the asset loader and passes it the power-up
 * duration. Update watches the bundle's balloon count and ends the power-up once seven or fewer
 * remain. Collision decides, by obstacle tag and body part, whether the power-up is lost, coins
 * are taken or a shark is attached. Cleanup releases the shark and the bundle.
 */
using galrerel;
using System;
using UnityEngine;

/// <summary>
/// The controller for the Balloon power-up
/// </summary>
public class PlayerControl_Balloon : PlayerControl_Powerup
{
    /// <summary>
    /// The balloon's uplift factor
    /// </summary>
	[SerializeField]
    [Range(0, 10)]
    private float Uplift = 1.5f;
    /// <summary>
    /// The downkick power that applies a downwards force to the balloon
    /// </summary>
	[Range(0, 30)]
    [SerializeField]
    private float DownkickPower = 7f;
    /// <summary>
    /// Multiplier factor for floating down after downkicking
    /// </summary>
	[SerializeField]
    private float DownFloatFactor = 0.25f;
    /// <summary>
    /// The time that must pass before being able to downkick again
    /// </summary>
	[SerializeField]
    [Range(0, 10)]
    private float RecoverTime = 0.01f;

    /// <summary>
    /// The transform of the hand that has the balloons attached to it
    /// </summary>
	[SerializeField]
    public Transform HandTransform;

    /// <summary>
    /// A flag for whether or not a shark hangs on the player
    /// </summary>
	private bool sharked = false;

    /// <summary>
    /// The shark that was caught
    /// </summary>
	private Transform shark;

    /// <summary>
    /// Cached GameObject reference to the player's balloons
    /// </summary>
	private GameObject myBalloon;

    /// <summary>
    /// The BalloonScript for the player's balloons
    /// </summary>
	private PlayerBalloonBundleScript myBalloonScript;

    /// <summary>
    /// A recovery cooldown tracker for downkicking
    /// </summary>
	private float canDownkick;

    protected override void FixedUpdate()
    {
        if (!this.sharked)
        {
            // The cooldown fills by fixedDeltaTime/RecoverTime each step and is ready at 1. With
            // RecoverTime 0.01 and a 0.02 s step it gains 2 per step, so a downkick is ready again
            // one step later.
            if (this.canDownkick <= 1f)
            {
                this.canDownkick += Time.fixedDeltaTime/this.RecoverTime;
            }
            if (this.fixed_TriggerMouseButtonDown && this.canDownkick >= 1f)
            {
                // A downkick only starts while the player is rising or level, not while already
                // falling.
                if (this.GetVelocity().y >= 0f)
                {
                    this.Downkick();
                    // Weakens the upward scale after a kick: with the defaults it becomes
                    // -1.5·0.25 = -0.375 until the button is released.
                    this.SetGravityScale(-this.Uplift*this.DownFloatFactor);
                }
            }
            if (this.fixed_MouseButtonIsDown)
            {
                // While the button is held, upward or slow motion is replaced by a 2.5 downward
                // speed; faster falls are left alone.
                if (this.GetVelocity().y > -2.5f)
                {
                    this.SetVelocityY(-2.5f);
                }
            }
            if (this.fixed_TriggerMouseButtonUp)
            {
                // Releasing the button restores the full -Uplift scale that Init set.
                this.SetGravityScale(-this.Uplift);
            }
        }
        else
        {
            // While a shark is attached, input is ignored and the player falls at a fixed speed of
            // 7.
            this.SetVelocityY(-7f);
        }
        base.FixedUpdate();
    }

    protected override void Update()
    {
        base.Update();
        // Checked every frame against the number of balloons remaining. timeLeft decides whether
        // this counts as losing the power-up or as a normal exit.
        if (this.myBalloonScript.GetBalloonCount() <= 7)
        {
            this.myBalloonScript.FlyAway();
            if (this.timeLeft > 0f)
            {
                this.LosePowerup();
            }
            else
            {
                this.ExitPowerup();
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        this.powerUp = StateSwitcher.PowerUps.Balloon;
        base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        base.transform.Find("Player_Rig_Pivot").localEulerAngles = new Vector3(0f, 0f, 0f);
        // The bundle comes from the asset loader and is placed at the player; its own OnEnable and
        // Init reset its scale, ropes and counters.
        this.myBalloon = AssetLoaderSDL.Instance.GetAsset(4031);
        this.myBalloon.transform.position = this.myTransform.position;
        this.myBalloonScript = this.myBalloon.GetComponent<PlayerBalloonBundleScript>();
        // The bundle adds one second to this duration for its release schedule.
        this.myBalloonScript.SetBundleLifetime(this.PowerupDuration);
        this.myRigidbody2D.mass = 1f;
        this.myRigidbody2D.angularVelocity = 0f;
        this.myRigidbody2D.fixedAngle = true;
        this.myRigidbody2D.isKinematic = true;
        this.SetGravityScale(-this.Uplift);
        this.SetVelocityY(0f);
        this.SetLimitOffset(0f, 0f, 0.75f, 0f);
        this.EnableCollision();
        this.sharked = false;
        // The power-up starts with a downkick ready.
        this.canDownkick = 1f;
        UIEffectsController.Instance.PlayEffect(Language.Get("T_UPGRADES_OVERLAY_BALLOONS"));
    }

    private void OnDrawGizmosSelected()
    {
        // Editor gizmo hook: while this component is enabled, it copies the current Uplift into
        // the rigidbody's gravity scale whenever the selected object is drawn.
        if (base.transform.GetComponent<PlayerControl_Balloon>().enabled)
        {
            base.rigidbody2D.gravityScale = -this.Uplift;
        }
    }

    protected override void Cleanup()
    {
        // The shark is removed first, while sharked still shows whether one is attached.
        this.RemoveShark();
        this.sharked = false;
        if (this.myBalloonScript != null)
        {
            // The bundle reference stays null until Init has run once.
            this.myBalloonScript.FlyAway();
        }
        base.Cleanup();
    }

    protected override void InitiateEndAnimation()
    {
        // Reports the timeout to missions before the base end animation starts.
        MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo(StateSwitcher.PowerUps.Balloon));
        base.InitiateEndAnimation();
    }

    /// <summary>
    /// Removes the sharky from the player's balloon, which happens
    /// when the player gets instant-killed with a balloon
    /// </summary>
    private void RemoveShark()
    {
        if (this.sharked)
        {
            this.sharked = false;
            // The shark's body becomes non-kinematic and its pivot is detached from the player, so
            // physics moves it from here on. The bundle is released as well.
            this.transform.FindChild("SharkyPivot").FindChild("Sharky").GetComponent<Rigidbody2D>().isKinematic = false;
            this.transform.FindChild("SharkyPivot").parent = null;
            this.myBalloonScript.FlyAway();
        }
    }

    /// <summary>
    /// Handles the player losing all of their balloons (overpowered)
    /// </summary>
    public void LostAllBallons()
    {
        this.LosePowerup();
    }

    /// <summary>
    /// Handles downkicking
    /// </summary>
    private void Downkick()
    {
        // Sets a fixed downward speed and empties the cooldown that FixedUpdate refills.
        this.SetVelocityY(-this.DownkickPower);
        this.canDownkick = 0f;
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        switch (tag)
        {
            case "Obstacle_Harmless":
                // A thrown harmless object explodes. Any harmless hit costs 15 coins through the
                // default controller, but the power-up is kept.
                if (other.GetComponent<ThrownNonLethal>() != null)
                {
                    other.GetComponent<ThrownNonLethal>().Explode();
                }
                AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless);
                AudioController.Instance.PlayVocal(VocalClip.Death, -1, 1f);
                base.GetComponent<PlayerControl_Default>().LoseCoins(15);
                break;
            case "Obstacle_Bomb":
                other.GetComponent<ObstacleBomb>().Explode();
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Bomb));
                HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Bomb));
                this.LosePowerup();
                // Making the obstacle's collider a trigger lets the player pass through it after
                // the hit.
                other.isTrigger = true;
                break;
            case "Obstacle_Walkable":
            case "Obstacle_GuitarNeck":
            case "Obstacle_PianoKeys":
            case "Obstacle_Soundbox":
            case "Obstacle_Thrown":
            case "Obstacle_Electro":
            case "Obstacle_Gap":
                // These obstacles end the power-up only when they hit the body; other body parts
                // are ignored.
                if (bodyPart == PlayerCollisionResponder.BodyPart.Body)
                {
                    this.LosePowerup();
                    other.isTrigger = true;
                }
                break;
            case "Obstacle_NoWalk":
                // For this tag, contact with the feet counts as well.
                if (bodyPart == PlayerCollisionResponder.BodyPart.Body || bodyPart == PlayerCollisionResponder.BodyPart.Feet)
                {
                    this.LosePowerup();
                    other.isTrigger = true;
                }
                break;
            case "Obstacle_Fire":
                this.LosePowerup();
                break;
            case "Obstacle_Shark":
                // A second shark is ignored while one is already hanging on.
                if (!this.sharked)
                {
                    this.shark = other.transform.parent;
                    // The collider's parent is treated as the shark, and its grandparent's
                    // SharkWithBalloons is told to PlopAndFall. The shark is then parented to the
                    // player, matched to the player's Z rotation, and placed half a unit left of
                    // the hand at hand height, keeping its own local Z. After that, sharked forces
                    // the fall in FixedUpdate.
                    if (this.shark != null && this.shark.parent != null)
                    {
                        this.shark.parent.GetComponent<SharkWithBalloons>().PlopAndFall(true);
                        this.shark.parent = base.transform;
                        this.shark.rotation = Quaternion.Euler(new Vector3(0f, 0f, base.transform.rotation.eulerAngles.z));
                        this.shark.position = base.transform.position;
                        this.shark.localPosition = new Vector3(this.HandTransform.localPosition.x - 0.5f, this.HandTransform.localPosition.y, this.shark.localPosition.z);
                        this.sharked = true;
                    }
                }
                break;
            case "Obstacle_Slip":
                this.LosePowerup();
                break;
            case "Obstacle_Crowd":
                // The crowd ends the power-up only when a shark is attached, and the mission touch
                // is reported either way.
                if (this.sharked)
                {
                    this.RemoveShark();
                    this.LosePowerup();
                }
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Elastic));
                break;
        }
    }
}
