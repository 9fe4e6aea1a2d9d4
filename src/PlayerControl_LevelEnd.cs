/*
 * Drives the player through an end-of-level sequence as a state machine. InitLevelEnd puts it in
 * Surf. UpdateSurf switches to Jump within 3 units of the last spawned gap, and UpdateJump runs a
 * 0.9-second backflip before switching to Walk. UpdateWalk makes a final hop toward the tour bus
 * and then switches to Stop, which halts scrolling and opens the score panel. Update dispatches on
 * the state before the base update, while crowd collisions keep the player buoyed with an elastic
 * upward push.
 */
using UnityEngine;
using galrerel;


public class PlayerControl_LevelEnd : PlayerControl_Powerup {
    enum State { None, Surf, Jump, Walk, Stop }
    /// <summary>
    /// Stays None until InitLevelEnd sets Surf, so until then Update runs only the base update; the
    /// transforms the state updates read are also assigned there.
    /// </summary>
    State state;

    const float maxElasticTargetY = 8.125f;
    const float rotationRestoreSpeed = 2f;
    const float jumpTime = 0.9f;

    Transform playerRigPivot;
    Transform gapPosition;
    Transform tourbusPosition;
    float elasticTargetY = -1;
    bool audiofaded;
    float jumpTimeCounter;
    float elasticImpact;
    bool swim;
    bool doFinalJump;
    bool walk;
    float timeStep;
    SoundClip walkSound;
    GameObject cloudFx;
    float oldScrollSpeed;

    protected override void Update() {
        switch(state) {
            case State.Surf:
                UpdateSurf();
                break;
            case State.Jump:
                UpdateJump();
                break;
            case State.Walk:
                UpdateWalk();
                break;
            case State.Stop:
                UpdateStop();
                break;
        }

        base.Update();
    }

    void UpdateSurf() {
        // Compares x only; the branch sets the state to Jump, so it fires once.
        if (gapPosition.position.x - myTransform.position.x < 3f) {
            state = State.Jump;
            animator.SetTrigger("TriggerJump");
            SetVelocityY(10f);
            GameController.Instance.HeightCollider.SetColliderActive(false);
            SetVelocityX(4f);

            sController.SetScrollSpeed(2.5f, true, true);
            // If the scroll speed reads back as 2.5, the lerp speed is 1.5 * (2.5 / 10 * 1.25) -
            // 0.15 = 0.31875.
            sController.SetLerpSpeed(1.5f * (sController.GetScrollSpeed() / 10f * 1.25f) - 0.15f);
        }

        if (playerRigPivot.localEulerAngles.z != 0) {
            // Euler z lies in [0, 360), so angles past 180 head to 360 and smaller ones head to 0,
            // taking the shorter way upright.
            float rot = playerRigPivot.localEulerAngles.z > 180 ? 360 : 0;
            playerRigPivot.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(playerRigPivot.localEulerAngles.z, rot , rotationRestoreSpeed * Time.deltaTime) );
            // Lerping by a fraction of deltaTime only approaches the target, so the angle is
            // snapped to zero once it is within 0.1 degrees of a full turn.
            if (Mathf.Abs(playerRigPivot.localEulerAngles.z % 360) < 0.1f) {
                playerRigPivot.localEulerAngles = Vector3.zero;
            }
        }
    }

    void UpdateJump() {
        FadeAudio();

        // Counts down from jumpTime, which Init sets, and is clamped so the rotation ends at
        // exactly -360.
        jumpTimeCounter -= Time.deltaTime;
        if (jumpTimeCounter < 0f) {
            jumpTimeCounter = 0f;
        }
        // Progress 1 - counter / 0.9 maps the countdown to one full backward turn; with 0.45 s
        // left, the pivot sits at -180.
        playerRigPivot.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(0f, -360f, 1f - jumpTimeCounter / jumpTime));

        // end jump
        if (jumpTimeCounter <= 0f) {
            state = State.Walk;
            animator.SetBool("BoolWalk", true);
        }
    }

    void FadeAudio() {
        // The flag makes the fades run only on the first jump frame after Init.
        if (!audiofaded) {
            AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 0.25f, 0.4f, 0f);
            AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 0.1f, 0.4f, 0f);
            AudioController.Instance.FadeMusic(0.25f, 1f);
            audiofaded = true;
        }
    }

    void UpdateWalk() {
        // Horizontal distance to a point 1.5 units past the bus.
        float toTour = tourbusPosition.position.x + 1.5f - myTransform.position.x;
        // Taking the min with the current speed means the player can only slow down; at toTour 2
        // the cap is 3.5.
        SetVelocityX(Mathf.Min(1.5f + toTour, GetVelocity().x));

        // The hop fires once. The scroll speed captured here is the base for the ramp-down below,
        // so it is always set before that ramp uses it, even in the same frame.
        if (toTour <= 9f && !doFinalJump) {
            animator.SetTrigger("TriggerJump");
            SetVelocityY(7.5f);
            // Invoke finds the method by its string name, so the method must keep the name
            // ChangeLimitOffset.
            Invoke("ChangeLimitOffset", 0.2f);
            doFinalJump = true;

            oldScrollSpeed = sController.GetScrollSpeed();
        }

        if (toTour <= 3f) {
            // Scales linearly; at toTour 1.5 the scroll speed is half the captured value.
            sController.SetScrollSpeed(oldScrollSpeed * (toTour / 3f), false, true);
        }

        // A stalled walk also ends the sequence, and switching to Stop makes this block run only
        // once.
        if (toTour <= 1f || GetVelocity().x == 0f) {//jump in
            state = State.Stop;

            animator.SetTrigger("TriggerStageEnd");
            sController.SetScrollSpeed(0f, false, true);
            SetVelocityX(0f);

            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.TourBus));
            PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore, true);
        }
    }

    void UpdateStop() {
    }

    protected override void Init() {
        jumpTimeCounter = jumpTime;
        swim = false;
        doFinalJump = false;
        audiofaded = false;
        forceToDefaultPos = false;

        SetGravityScale(2.5f);
        SetLimitOffset(0, 0, 0, 0.2f);

        cloudFx = Resources.Load<GameObject>("Player/Fx_RunningCloud");

        base.Init();
    }

    public void CreateWalkSounds() {
        // Steps sound only on the ground (near-zero vertical velocity), at most every 0.25 s, and
        // not once the player is stopped or dead.
        if(playerDead || Time.time < timeStep || Mathf.Abs(GetVelocity().y) > 0.001f || state == State.Stop) {
            return;
        }

        timeStep = Time.time + 0.25f;
        // Alternates between the two step clips, starting with StageStepsOne.
        if (walkSound != SoundClip.StageStepsOne) {
            walkSound = SoundClip.StageStepsOne;
        } else {
            walkSound = SoundClip.StageStepsTwo;
        }
        GameController.Instance.AudioController.PlaySound(walkSound);

        // The puff is parented to the bus so it moves with it, then placed in world space 0.5
        // units behind the player.
        if (tourbusPosition != null) {
            GameObject fx = (GameObject)Instantiate(cloudFx);
            fx.transform.parent = tourbusPosition;
            fx.transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
        }
    }

    public void InitLevelEnd() {
        state = State.Surf;
        myTransform = transform;
        playerRigPivot = myTransform.Find("Player_Rig_Pivot");
        // A TourBus-tagged object must exist; otherwise .transform on the null result throws.
        tourbusPosition = GameObject.FindGameObjectWithTag("TourBus").transform;

        animator.SetBool("BoolFlap", false);
        animator.SetBool("BoolWalk", false);

        // Builds the name of the last spawned gap; with 5 spawned gaps it looks up "Gap 4 0".
        gapPosition = GameObject.Find("Gap " + (sController.GetCrowdHandler().GetSpawnedGaps() - 1) + " 0").transform;
        // Starts the surf at startSpeed / 1.25, for example 8 for a start speed of 10.
        sController.SetScrollSpeed(sController.startSpeed / 1.25f, true, true);

        AudioController.Instance.PlaySound(SoundClip.CrowdCheer);
    }

    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null) {
        if (playerDead || !enabled)
            return;

        switch (tag) {
            case "Obstacle_Crowd":
                ElasticEffect(myTransform);
                break;
        }
    }

    void ChangeLimitOffset() {
        SetLimitOffset(0, 0, 0, 0.75f);
    }

    void ElasticEffect(Transform other) {
        if (!swim) {
            swim = true;
            animator.SetBool("BoolSwim", true);
        }

        // Only pushes while the player is falling or level, so upward motion is left alone.
        if (GetVelocity().y <= 0) {
            elasticImpact = Mathf.Abs(GetVelocity().y);

            // 30% of contacts pick a random rest height between 3.5 and 5; the rest use 3.5.
            if (Random.value > 0.7f) {
                elasticTargetY = Random.Range(3.5f, 5f);
            } else {
                elasticTargetY = 3.5f;
            }

            // Harder falls push higher; falling at 10 with base 3.5 gives a target of 5.5.
            float target = elasticImpact / 5f + elasticTargetY;
            float velocity = Mathf.Lerp(GetVelocity().y, target, 10f * Time.deltaTime);
            // Lerping eases the fall. At 10 * deltaTime = 0.16, a velocity of -10 becomes -7.52
            // and is kept; once the lerp crosses zero, the full target is applied at once.
            SetVelocityY(velocity < 0 ? velocity : target);
        }
    }

    /// <summary>
    /// The body is empty, so the base Cleanup is not called from here.
    /// </summary>
    protected override void Cleanup() {

    }
}
