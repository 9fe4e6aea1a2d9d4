/*
 * Holding jump pushes the player up each physics step and releasing it pulls them down, with
 * height capped below the camera top. Update turns the jump button into a surf state and sets
 * crowd-cheer volume from height. FixedUpdate applies that state's velocity change and shuts off
 * grinding sparks once the feet have been clear of a surface for sparkTime. The collision handlers
 * react to obstacle tags: several end the power-up, and scaffolds, piano keys and guitar necks
 * start sparks, scrape sounds and stat reports. Init must run first, because it creates the wave
 * and the sparks object that the other methods use.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class PlayerControl_Surfboard : PlayerControl_Powerup
{
    #region Editor variables
    /// <summary>
    /// Each physics step changes vertical velocity by these forces times surfStrength, so up gives
    /// 0.1125 and down gives 0.15.
    /// </summary>
    [Range(0, 30)]
    [SerializeField]
    float SurfForceUp = 7.5f, SurfForceDown = 10;

    /// <summary>
    /// Init overwrites this with camera top minus 1.5, so the inspector value only holds until
    /// then.
    /// </summary>
    [Range(0, 10)]
    [SerializeField]
    float MaxHeight = 6.25f;
    #endregion

    private const float trackSensitivity = 20;
    /// <summary>
    /// offset and surfStrength together scale the extra lift that SurfUp adds while the player is
    /// still falling.
    /// </summary>
    private const float offset = 5;
    private const float surfStrength = 0.015f;
    /// <summary>
    /// Seconds the sparks keep emitting after the feet leave a surface.
    /// </summary>
    private const float sparkTime = 0.2f;

    /// <summary>
    /// BoardWiggle writes this to BoolSurfing and then flips it; each walkable feet contact sets it
    /// back to true.
    /// </summary>
    private bool state = true;
    GameObject myWave;
    /// <summary>
    /// Countdown in seconds to the next BoardWiggle while the feet rest on a walkable surface.
    /// </summary>
    float time;
    GameObject mySparks;
    bool highTide = false;
    SurfStates surfState;
    /// <summary>
    /// Refilled to sparkTime on every step with feet contact and drained on every step without it.
    /// </summary>
    float sparksCooldown = 0;

    protected override void Update()
    {
        // A press wins over a release in the same frame; with neither, the previous surf state
        // stays.
        if (InputController.JumpButtonDown())
        {
            surfState = SurfStates.Up;
            animator.SetBool("BoolSurfing", true);
        }
        else if (InputController.JumpButtonUp(true))
        {
            surfState = SurfStates.Down;
            animator.SetBool("BoolSurfing", false);
        }

        // Volume runs from 0.5 at y 0 to 1.0 at MaxHeight; a position below y 0 drops it under
        // 0.5.
        float SoundFactor = myTransform.position.y / MaxHeight * 0.5f;
        MasterAudio.SetGroupVolume("sfx_surfboard_cheer", 0.5f + SoundFactor);

        base.Update();
    }
    protected override void FixedUpdate()
    {
        switch (surfState)
        {
            case SurfStates.Up:
                SurfUp();
                break;
            case SurfStates.Down:
                SurfDown();
                break;
            default:
            case SurfStates.Stationary:
                SetVelocity(Vector2.zero);
                break;
        }

        // The sparks stop only after sparkTime of unbroken airtime. When that time runs out, the
        // guitar scrape may fade and the scaffold scrape stops.
        if (mySparks.particleSystem.enableEmission)
        {
            if (!feetCollision)
            {
                if (sparksCooldown <= 0)
                {
                    mySparks.particleSystem.enableEmission = false;

                    CheckStopableSounds();
                    GameController.Instance.AudioController.StopSound(SoundClip.ScaffoldScrape);
                }
                else
                {
                    sparksCooldown -= Time.deltaTime;
                }
            }
            else
            {
                sparksCooldown = sparkTime;
            }
        }

        base.FixedUpdate();
    }

    protected override void Init()
    {
        // The base setup runs first, and the lines below then override its rigidbody and gravity
        // values for surfing.
        base.Init();

        powerUp = StateSwitcher.PowerUps.Surfing;
        myTransform.localEulerAngles = new Vector3(0, 0, 0);
        myTransform.Find("Player_Rig_Pivot").localEulerAngles = new Vector3(0, 0, 0);
        myRigidbody2D.mass = 1;
        myRigidbody2D.fixedAngle = true;
        myRigidbody2D.isKinematic = true;
        SetGravityScale(0);
        SetVelocity(Vector2.zero);

        SetLimitOffset(0f, 0f, 0f, 1.25f);
        EnableCollision();

        // The wave sits 0.1 behind the player on z; CleanupWave later tells it to exit.
        myWave = AssetLoaderSDL.Instance.GetAsset(4030);
        myWave.transform.position = myTransform.position + new Vector3(0, 0, 0.1f);

        // A camera top of 7.5, for example, gives a cap of 6.
        MaxHeight = ScreenInfo.cameraTop - 1.5f;

        animator.SetBool("BoolSurfing", false);
        // If jump is already held when the power-up starts, the player rises at once instead of
        // sinking.
        surfState = InputController.JumpButton() ? SurfStates.Up : SurfStates.Down;

        GameObject SparksObject = Resources.Load<GameObject>("Player/Fx_Sparks");
        mySparks = Instantiate(SparksObject, myTransform.position, Quaternion.identity) as GameObject;
        // Sparks sit 0.1 below the player and are parented to it so they follow the board.
        mySparks.transform.position = new Vector3(mySparks.transform.position.x, mySparks.transform.position.y-0.1f, 0.01f);
        mySparks.transform.parent = myTransform;
        mySparks.particleSystem.enableEmission = false;
        // Clears the shared scrape flag so that CheckStopableSounds does not act on a scrape from
        // before the power-up.
        AudioController.Instance.guitarScrape = false;

        GameController.Instance.AudioController.PlaySound(SoundClip.SurfboardCheer);

        UIEffectsController.Instance.PlayEffect(galrerel.Language.Get("T_UPGRADES_OVERLAY_SURFBOARD"));
    }

    public float getMaximumHeight()
    {
        return MaxHeight;
    }

    protected override void Cleanup()
    {
        // Update changes the cheer group's volume every frame, so this restores it to full volume
        // once surfing ends.
        base.Cleanup();
        mySparks.particleSystem.enableEmission = false;
        AudioController.Instance.StopSound(SoundClip.ScaffoldScrape);
        MasterAudio.SetGroupVolume("sfx_surfboard_cheer", 1f);
        CleanupWave();
    }

    /// <summary>
    /// Both the wave and its CrowdWaveScript_Base component may be missing; either case skips Exit.
    /// </summary>
    private void CleanupWave()
    {
        if (myWave != null)
        {
            CrowdWaveScript_Base myWaveBase = myWave.GetComponent<CrowdWaveScript_Base>();
            if (myWaveBase != null)
            {
                myWaveBase.Exit();
            }
        }
    }

    /// <summary>
    /// While falling, the lift grows with downward speed. For example, at vy -2 the extra is 2 * 5
    /// * 0.015 = 0.15, so vy becomes -2 + 0.1125 + 0.15 = -1.7375.
    /// </summary>
    private void SurfUp()
    {
        float velocityY = GetVelocity().y;

        float extra;
        if(velocityY < 0)
            extra = Mathf.Abs(velocityY) * offset * surfStrength;
        else
            extra = 0;

        SetVelocityY(velocityY + (SurfForceUp * surfStrength + extra));

        LimitMovement();
    }

    /// <summary>
    /// Subtracts 0.15 per physics step; no lower bound on speed or height is applied here.
    /// </summary>
    private void SurfDown()
    {
        SetVelocityY(GetVelocity().y - SurfForceDown * surfStrength);

        LimitMovement();
    }


    /// <summary>
    /// Only the top is clamped; zeroing velocity at the cap makes the next SurfUp start from rest.
    /// </summary>
    private void LimitMovement()
    {
        if (myTransform.position.y > MaxHeight)
        {
            SetVelocity(Vector2.zero);
            myTransform.position = new Vector3(myTransform.position.x, MaxHeight, myTransform.position.z);
        }
    }

    private enum SurfStates
    {
        Up,
        Down,
        Stationary
    }

    /// <summary>
    /// Acts only when airborne with a guitar scrape flagged on the neck variation. It fades the
    /// scrape to zero over 0.6 s and schedules StopGuitar for when the fade ends. Clearing the flag
    /// keeps later calls from scheduling again.
    /// </summary>
    public void CheckStopableSounds()
    {
        if (!feetCollision
            && AudioController.Instance.guitarScrape
            && SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck)
        {
            GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 0, 0.6f);
            Invoke("StopGuitar", 0.6f);
            AudioController.Instance.guitarScrape = false;
        }
    }

    /// <summary>
    /// Checks the variation again because it can change during the 0.6 s delay; a new neck contact
    /// cancels this call first.
    /// </summary>
    void StopGuitar()
    {
        if (SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck)
        {
            AudioController.Instance.StopSound(SoundClip.GuitarScrape);
        }
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        switch (tag)
        {
            case "Obstacle_Walkable":
                switch (bodyPart)
                {
                    // A body hit on a walkable obstacle ends the power-up and disables that
                    // collider so it cannot hit again.
                    case PlayerCollisionResponder.BodyPart.Body:
                        LosePowerup();

                        AudioController.Instance.PlayVocal(VocalClip.Death);
                        AudioController.Instance.PlaySound(SoundClip.DeathScaffold);

                        other.enabled = false;
                        break;
                    case PlayerCollisionResponder.BodyPart.Feet:
                        // Stats and missions are reported only when sparks were off, so a
                        // continuous grind counts once, but the scrape sound is played on every
                        // contact.
                        state = true;
                        if (!mySparks.particleSystem.enableEmission)
                        {
                            mySparks.particleSystem.enableEmission = true;
                            sparksCooldown = sparkTime;
                            HOFController.instance.SendInfo(new HOFInfo.HOFGrindingInfo(HOFInfo.HOFGrindingInfo.Target.Scaffold));
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Scaffold));
                        }
                        AudioController.Instance.PlaySound(SoundClip.ScaffoldScrape);

                        BoardWiggle();
                        break;
                }
                break;
            // Costs 15 coins through PlayerControl_Default on the same object and keeps the
            // power-up.
            case "Obstacle_Harmless":
                if (other.GetComponent<ThrownNonLethal>() != null)
                {
                    other.GetComponent<ThrownNonLethal>().Explode();
                }
                AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless);
                AudioController.Instance.PlayVocal(VocalClip.Death);
                GetComponent<PlayerControl_Default>().LoseCoins(15);
                break;
            case "Obstacle_Fire":
                LosePowerup();
                if (other != null)
                {
                    other.enabled = false;
                }
                break;
            case "Obstacle_Bomb": // Bomb
                AudioController.Instance.PlayVocal(VocalClip.Death);
                // Explodes
                if (other.GetComponent<ObstacleBomb>() != null)
                {
                    other.GetComponent<ObstacleBomb>().Explode();
                }
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Bomb));
                HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Bomb));
                LosePowerup();
                other.enabled = false;
                break;
            case "Obstacle_Electro":
                AudioController.Instance.PlayVocal(VocalClip.Death);
                AudioController.Instance.PlaySound(SoundClip.DeathElectro);
                LosePowerup();
                other.enabled = false;
                break;
            case "Obstacle_Slip":
                AudioController.Instance.PlayVocal(VocalClip.Death);
                AudioController.Instance.PlaySound(SoundClip.BananaSlip);
                LosePowerup();
                break;
            case "Obstacle_Bounce":
                AudioController.Instance.PlaySound(SoundClip.JumpDrum);
                break;
            case "Obstacle_PianoKeys":
                if (!mySparks.particleSystem.enableEmission)
                {
                    mySparks.particleSystem.enableEmission = true;
                    sparksCooldown = sparkTime;
                    HOFController.instance.SendInfo(new HOFInfo.HOFGrindingInfo(HOFInfo.HOFGrindingInfo.Target.Piano));
                }
                // Reports the distance scrolled this frame (scroll speed times distanceToMeter
                // times deltaTime) as piano sliding progress.
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.PianoKey, 
                    GameController.Instance.ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter*Time.deltaTime));
                break;
            case "Obstacle_GuitarNeck":
                if (!mySparks.particleSystem.enableEmission)
                {
                    mySparks.particleSystem.enableEmission = true;
                    sparksCooldown = sparkTime;
                    HOFController.instance.SendInfo(new HOFInfo.HOFGrindingInfo(HOFInfo.HOFGrindingInfo.Target.Guitar));
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.GuitarNeck));
                }
                // Cancelling the pending StopGuitar and fading back to full over 0.1 s keeps the
                // scrape going across brief gaps in contact.
                if (SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck)
                {
                    AudioController.Instance.guitarScrape = true;
                    CancelInvoke("StopGuitar");
                    AudioController.Instance.FadeSound(SoundClip.GuitarScrape, 1, 0.1f);
                    AudioController.Instance.PlaySound(SoundClip.GuitarScrape);
                }
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.GuitarSlide,
                    GameController.Instance.ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter * Time.deltaTime));
                break;
        }
    }

    /// <summary>
    /// Flips BoolSurfing and waits a random 0.01 to 0.05 s before the next flip, which makes the
    /// board jitter while grinding.
    /// </summary>
    private void BoardWiggle()
    {
        if (state)
        {
            animator.SetBool("BoolSurfing", state);
            state = false;
            time = UnityEngine.Random.Range(0.01f, 0.05f);
        }
        else
        {
            animator.SetBool("BoolSurfing", state);
            state = true;
            time = UnityEngine.Random.Range(0.01f, 0.05f);
        }
    }

    public override void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        // Inside a crowd, each stay call adds SurfUp's lift. Below the crowd's top (its y plus its
        // scale y), it also eases vertical velocity 10% toward 3.5.
        if (other.CompareTag("Obstacle_Crowd") && bodyPart == PlayerCollisionResponder.BodyPart.Body)
        {
            animator.SetBool("BoolSurfing", true);
            SurfUp();
            if (myTransform.position.y < other.transform.position.y + other.transform.localScale.y)
            {
                this.SetVelocityY(Mathf.Lerp(this.GetVelocity().y, 3.5f, 0.1f));
            }
        }
        else if (other.CompareTag("Obstacle_Walkable") && bodyPart == PlayerCollisionResponder.BodyPart.Feet)
        {
            // Counts down the random delay from BoardWiggle, so the wiggle repeats for as long as
            // the feet stay on the surface.
            if (time <= 0)
            {
                BoardWiggle();
            }
            else
            {
                time -= Time.deltaTime;
            }
        }
    }

    public override void CollisionExit(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null)
    {
        switch (tag)
        {
            case "Obstacle_Walkable":
                // Leaving a scaffold stops the sparks and scrape at once, without the sparkTime
                // delay.
                mySparks.particleSystem.enableEmission = false;
                AudioController.Instance.StopSound(SoundClip.ScaffoldScrape);
                break;
            case "Obstacle_GuitarNeck":
                // Sparks stay on so FixedUpdate turns them off after sparkTime and fades the guitar scrape.
                break;
            case "Obstacle_PianoKeys":
                mySparks.particleSystem.enableEmission = false;
                break;
        }
    }
}
