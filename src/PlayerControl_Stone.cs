/*
 * Runs the stone powerup. Holding jump turns the player into a heavy stone that, after a short
 * delay, can smash obstacles away; releasing jump turns the player back into a bouncing sphere.
 * Each frame NormalUpdate switches form on the jump button, tunes gravity, builds an energy value
 * from fall speed and tracks the hardest recent impact. Collision bounces off the crowd and
 * fall-layer objects, smashes obstacles while canSmash holds, or loses the powerup on hazards.
 * Init sets up the stone model, rigidbody and height collider, and Cleanup reverts the collider
 * and releases the model.
 */
using System.Collections;
using UnityEngine;
using galrerel;

public class PlayerControl_Stone : PlayerControl_Powerup {
    const float minVelocityForSmash = -3f;
    GameObject myStone;
    Stone stonescript;
    [SerializeField]
    AnimationCurve curve;
    /// <summary>
    /// Layer indices filled in Init. Entries 0 to 3 are layers the smash never touches, and entry 4
    /// is the layer whose contacts bounce the player.
    /// </summary>
    int[] masks;
    bool stoneactive;
    /// <summary>
    /// Set true 0.125 s after stone form starts if jump is still held, and set false 0.125 s after
    /// release if jump is still released. While true, collision is disabled and most hazards no
    /// longer cost the powerup.
    /// </summary>
    bool canSmash;
    /// <summary>
    /// Top y of the Elastic height collider, read in Init; bounces and impact tracking test against
    /// it.
    /// </summary>
    float crowdlvl;
    /// <summary>
    /// Most negative vertical velocity of the current descent, clamped to -26; zero means no
    /// descent is recorded.
    /// </summary>
    float lastImpactVel;
    /// <summary>
    /// Fall intensity in 0..1 that drives the lava glow and the smash shake; it rises with fall
    /// speed and decays at 0.75 per second.
    /// </summary>
    float energy;
    /// <summary>
    /// Seconds until a non-smash bounce may play its squash, sound and mission info again.
    /// </summary>
    float coolDown;

    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    protected override void Update() {
        // While the game is paused, nothing runs, including the base update and the cooldown
        // countdown.
        if(Time.timeScale != 0) {
            NormalUpdate();
            coolDown -= Time.deltaTime;
            base.Update();
        }
    }

    protected override void InitiateEndAnimation() {
        MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo(StateSwitcher.PowerUps.Stone));
        LosePowerup();
    }

    void NormalUpdate() {
        // Stone form is entered on the first held frame and updated every held frame; release
        // switches back once.
        if (InputController.JumpButton(true)) {
            if (!stoneactive) {
                ActivateStone();
            }

            StoneUpdate();
        } else {
            if (stoneactive) {
                ActivateZorb();
            }
        }

        UpdateLastImpactSpeed();
    }

    void ActivateStone() {
        StopCoroutine(DeactivateSmashingDelayed());
        StopCoroutine(ActivateSmashingDelayed());
        animator.SetBool("BoolStoneCompress", true);
        stonescript.ActivateStone();
        stoneactive = true;
        // Energy restarts from zero on each new press.
        energy = 0;

        // A tap shorter than 0.125 s turns the player to stone without ever enabling smashing.
        StartCoroutine(ActivateSmashingDelayed());
        MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Stone));
    }

    void StoneUpdate() {
        // Above the crowd with smashing ready, gravity 5 drops the stone fast. Otherwise rising
        // resets gravity to 1.5, and a fall at or below crowd level keeps the previous scale.
        if (transform.position.y > crowdlvl && canSmash) {
            SetGravityScale(5f);
        } else if (GetVelocity().y > 0) {
            SetGravityScale(1.5f);
        }
        UpdateEnergy();
    }

    void UpdateEnergy() {
        // Fall speed maps to 0..1 over 0 to 26. Falling at 13 gives 0.5 and rising gives 0, so the
        // max keeps the highest value until decay lowers it.
        energy = Mathf.Max(energy, Mathf.Clamp(GetVelocity().y, -26, 0) / -26f);
        stonescript.UpdateLavaGlow(energy);

        if(energy > 0) {
            // Full energy drains in about 1.33 s; a small negative overshoot is lifted back to
            // zero by the max on the next frame.
            energy -= Time.deltaTime * 0.75f;
        }
    }

    void ActivateZorb() {
        StopCoroutine(DeactivateSmashingDelayed());
        StopCoroutine(ActivateSmashingDelayed());
        animator.SetBool("BoolStoneCompress", false);
        stonescript.ActivateSphere();
        SetGravityScale(1.5f);
        stoneactive = false;
        // Smashing stays on for 0.125 s after release, and a quick re-press keeps it on because
        // the check then sees jump held.
        StartCoroutine(DeactivateSmashingDelayed());
    }

    IEnumerator DeactivateSmashingDelayed() {
        yield return new WaitForSeconds(0.125f);
        if (!InputController.JumpButton(true)) {
            canSmash = false;
            EnableCollision();
        }
    }

    IEnumerator ActivateSmashingDelayed() {
        yield return new WaitForSeconds(0.125f);
        if (InputController.JumpButton(true)) {
            GameController.Instance.AudioController.PlaySound(SoundClip.HighscoreMedal, 1.5f);
            stonescript.PlayStoneEffect();
            canSmash = true;
            // DisableCollision here pairs with EnableCollision in the release coroutine, Init and
            // Cleanup.
            DisableCollision();
        }
    }

    void Bounce() {
        SetGravityScale(1.5f);
        // The stone's spin follows the current scroll speed.
        stonescript.SetRotationSpeed(GameController.Instance.ScrollController.GetScrollSpeed());

        if (canSmash) {
            GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold, null);
            CameraController cam = GameController.Instance.CameraController;
            // The shake grows with stored energy; at energy 1 the amplitude is 0.12 * 1.6 = 0.192.
            float amp = 0.12f * (energy * 1.6f);
            cam.Shake(0.3f, amp);
            // A smash landing leaves at least 0.8 energy, keeping the glow up.
            energy = Mathf.Max(energy, 0.8f);
        } else {
            // The cooldown limits squash, sound and mission info to once per second; the upward
            // push below still applies on every bounce.
            if (coolDown <= 0) {
                coolDown = 1f;
                stonescript.SquashSphere();
                GameController.Instance.AudioController.PlaySound(SoundClip.JumpSoundbox, null);
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.OrbBounce));
            }
        }
        // lastImpactVel lies in [-26, 0], so the curve reads 0..1; any curve value under 8 / 15.4
        // is raised to the floor of 8.
        float bounce = Mathf.Max(8f, curve.Evaluate(-lastImpactVel / 26f) * 15.4f);

        if (GetVelocity().y <= 0) {
            float fallSpeed = Mathf.Abs(GetVelocity().y);
            // Falling at 20 with bounce 8 gives target 12. At 5 * deltaTime = 0.1, the lerp yields
            // -16.8, which is kept; once the lerp passes -1, the full target is set at once.
            float target = fallSpeed / 5f + bounce;
            float velocity = Mathf.Lerp(GetVelocity().y, target, 5f * Time.deltaTime);
            SetVelocityY(velocity < -1f ? velocity : target);
        }
    }

    void UpdateLastImpactSpeed() {
        // Records the fastest fall, capped at -26.
        if (GetVelocity().y < lastImpactVel) {
            lastImpactVel = Mathf.Max(-26f, GetVelocity().y);
        }

        if (transform.position.y >= crowdlvl) { // when higher than crowd, set lastimpactvel to 0
            // Above the crowd, the value resets whenever vertical velocity exceeds it, such as on
            // the way up, so mainly the descent into the crowd is measured.
            if (GetVelocity().y > lastImpactVel) {
                lastImpactVel = 0;
            }
        }
    }

    protected override void Init() {
        // Making the Rigid height collider a trigger lets the player pass through it; Cleanup
        // makes it solid again.
        GameController.Instance.HeightCollider.transform.Find("HeightCol/Rigid").GetComponent<BoxCollider2D>().isTrigger = true;
        crowdlvl = GameController.Instance.HeightCollider.transform.Find("HeightCol/Elastic").GetComponent<BoxCollider2D>().bounds.max.y;
        base.Init();

        // Stops any delayed smash coroutines still running on this component before the form is
        // reset.
        this.StopAllCoroutines();

        masks = new int[5] {
            LayerMask.NameToLayer("Player"),
            LayerMask.NameToLayer("Crowd"),
            LayerMask.NameToLayer("Misc"),
            LayerMask.NameToLayer("CrowdWave"),
            LayerMask.NameToLayer("ObstacleFall")
        };

        myTransform.localEulerAngles = new Vector3(0, 0, 0);
        myTransform.Find("Player_Rig_Pivot").eulerAngles = new Vector3(0f, 0f, 0f);
        myRigidbody2D.mass = 1f;
        myRigidbody2D.angularVelocity = 0;
        myRigidbody2D.fixedAngle = true;
        // A kinematic body ignores physics forces, so motion comes from the velocities the
        // controller sets.
        myRigidbody2D.isKinematic = true;

        // Loads the stone model by asset id and hangs it at offset (0, -0.1, -0.2) from the head;
        // Cleanup removes it.
        myStone = AssetLoaderSDL.Instance.GetAsset(4037);
        myStone.transform.parent = GameController.Instance.stateSwitcher.Head;
        myStone.transform.localPosition = new Vector3(0f, -0.1f, -0.2f);
        myStone.transform.localScale = Vector3.one;
        stonescript = myStone.GetComponent<Stone>();

        SetGravityScale(1.5f);
        SetVelocity(Vector2.zero);
        EnableCollision();

        SetLimitOffset(0, 0, 0, 0);

        playerDead = false;
        forceToDefaultPos = true;

        //set mouth search distance
        SliderJoint2D mouth = GetComponent<SliderJoint2D>();
        // Raises the joint's maximum translation to 12 and keeps its minimum; if no joint is
        // present, this step is skipped.
        if (mouth != null) {
            mouth.limits = new JointTranslationLimits2D {
                min = mouth.limits.min,
                max = 12f
            };
        }

        // Starts in sphere form, which also queues the delayed clearing of canSmash.
        ActivateZorb();

        stoneactive = false;

        UIEffectsController.Instance.PlayEffect(Language.Get("T_UPGRADES_OVERLAY_STONE"));
    }

    protected override void Cleanup() {
        // Undoes Init: the Rigid collider becomes solid again, the model is released and collision
        // is restored before the base cleanup.
        GameController.Instance.HeightCollider.transform.Find("HeightCol/Rigid").GetComponent<BoxCollider2D>().isTrigger = false;
        AssetLoaderSDL.Instance.RemoveAsset(myStone, true);

        EnableCollision();

        base.Cleanup();
    }

    public bool isStone() {
        return stoneactive;
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null) {
        if (playerDead || !enabled)
            return;

        if (other == null || other.gameObject == null)
            return;

        // gaps before bounce  
        if (other.gameObject.layer == masks[4]) {
            Vector3 pos = transform.position;
            // Only bounces at or below crowd level; above it the contact is ignored.
            if (pos.y <= crowdlvl) { // low enough
                Bounce();
            }
            return;
        }

        // Smashes anything not on the player, crowd, misc or crowd-wave layers; objects on those
        // layers fall through to the tag switch below.
        if (canSmash && other != null && other.gameObject.layer != masks[0] && other.gameObject.layer != masks[1] && other.gameObject.layer != masks[2] && other.gameObject.layer != masks[3]) {
            other.gameObject.SetActive(true);

            // Disable colliders in order to prevent other behaviour in the obstacle script
            Collider2D[] objCol = other.gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var childCollider in objCol) {
                childCollider.enabled = false;
            }

            ObjectSmashAway smashAway = null;
            // Picks which object flies away: the parent for burgers, the grandparent for
            // bounce-to-attic objects and drums, and the hit object otherwise. Walkables report
            // the scaffold mission target only when their name contains Scaffold.
            switch (other.gameObject.tag) {
                case "Obstacle_Burger":
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Burger));
                    smashAway = other.transform.parent.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                case "Obstacle_BounceToAttic":
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.BounceToAttic));
                    smashAway = other.transform.parent.parent.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                case "Obstacle_Drum":
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Drum));
                    smashAway = other.transform.parent.parent.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                case "Obstacle_Walkable":
                    if (other.gameObject.name.Contains("Scaffold"))
                        MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Scaffold));
                    smashAway = other.transform.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                case "Obstacle_PianoKeys":
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.PianoKeys));
                    smashAway = other.transform.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                case "SecurityGuy":
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Security));
                    smashAway = other.transform.gameObject.AddComponent<ObjectSmashAway>();
                    break;
                default:
                    smashAway = other.gameObject.AddComponent<ObjectSmashAway>();
                    break;
            }

            GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold, null);
            float yVel = GetVelocity().y;
            // Rising hits count 1.5 times as hard.
            if(yVel > 0) {
                yVel *= 1.5f;
            }
            Vector2 dir = (Vector2)other.transform.position - (Vector2)transform.position;
            dir = dir.normalized;
            // Strength is 20 * |yVel| / 27 with a floor of 10; a fall at 27 gives 20, and slow
            // hits give 10.
            float str = 20f * Mathf.Max(Mathf.Abs(yVel) / 27f, 0.5f);

            // Pushes along the player-to-object direction, plus a quarter of the scroll speed
            // forward, for example +2 at speed 8.
            smashAway.SmashAway(other.transform.position.y, new Vector2(str * dir.x + GameController.Instance.ScrollController.GetScrollSpeed() / 4f,
                str * dir.y));


            GameController.Instance.CameraController.Shake(0.3f, 0.1f);

            return;
        }

        // Reached when smashing is off or the object is on an excluded layer, so each loss path
        // still checks canSmash.
        switch (tag) {
            case "Obstacle_Harmless":
                if (!canSmash) {//hit veggie
                    // Outside smash mode, a harmless obstacle costs 15 coins through the
                    // PlayerControl_Default on the same object.
                    GetComponent<PlayerControl_Default>().LoseCoins(15);
                }
                break;
            case "Obstacle_Burger":
            case "Obstacle_PianoKeys":
            case "Obstacle_Walkable":
                switch (bodyPart) {
                    case PlayerCollisionResponder.BodyPart.Feet:
                        // Landing feet first forwards the contact to the Burger or Piano
                        // component, or reports a scaffold distance; outside smash mode, each case
                        // also bounces.
                        if (other.CompareTag("Obstacle_Burger")) {//mission
                            other.GetComponent<Burger>().OnTriggerEnter2D(this.myCollider);
                            if (!canSmash)
                                Bounce();
                        } else if (other.CompareTag("Obstacle_PianoKeys")) {
                            other.GetComponent<Piano>().Hit(this.myCollider);
                            if (!canSmash)
                                Bounce();
                        } else {
                            HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Scaffold));
                            if (!canSmash)
                                Bounce();
                        }
                        break;
                    case PlayerCollisionResponder.BodyPart.Body:
                        if (!canSmash) {
                            MissionController.instance.SendInfo(new MissionInfo.MissionLosePowerupInfo(StateSwitcher.PowerUps.Stone));
                            LosePowerup();
                        }
                        break;
                }
                break;
            case "Obstacle_GuitarNeck":
                switch (bodyPart) {
                    case PlayerCollisionResponder.BodyPart.Body:
                        if (!canSmash) {
                            MissionController.instance.SendInfo(new MissionInfo.MissionLosePowerupInfo(StateSwitcher.PowerUps.Stone));
                            LosePowerup();
                        }
                        break;
                }
                break;
            case "Obstacle_Soundbox":
            case "Obstacle_Thrown":
            case "Obstacle_Electro":
            case "Obstacle_Gap":
            case "Obstacle_Fire":
            case "TNT":
            case "Obstacle_Bomb":
            case "Obstacle_Slip":
            case "Obstacle_NoWalk":
                if (!canSmash) {
                    MissionController.instance.SendInfo(new MissionInfo.MissionLosePowerupInfo(StateSwitcher.PowerUps.Stone));
                    LosePowerup();
                }
                break;
            case "Obstacle_Crowd":
                // Only body contacts with the crowd bounce; feet contacts do nothing here.
                if (other.CompareTag("Obstacle_Crowd")) {
                    switch (bodyPart) {
                        case PlayerCollisionResponder.BodyPart.Body:
                            Bounce();
                            break;
                    }
                }
                break;
        }
   }
}
