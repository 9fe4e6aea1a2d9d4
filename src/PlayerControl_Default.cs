using System;
using System.Collections;
using UnityEngine;

public class PlayerControl_Default : PlayerControl {
	private const float rotationRestoreSpeed = 2f;
	private const float maxElasticTargetY = 8.125f;
	private const float groundTime = 0.15f;
	[SerializeField]
	public Transform HandTransform;
	private Transform playerRigPivot;
	[SerializeField]
	private float velocityX;			// Current player horizontal speed
	[SerializeField]
	private float velocityY;			// Current player vertical speed
	[SerializeField]
	private int MaxJumps = 1;			// How many times the player is allowed to Jump
										// Default = 1
	[SerializeField]
	private float InvincibilityTime = 40f;	// Time (in seconds) a player is invincible and fall off crowd after finishing the level
											// Default = 40 seconds
	[SerializeField, Range(0, 30)]
	private float JumpPower = 13;			// How fast the player goes up when tapping or holding the screen
											// Default = 13 units
	[SerializeField, Range(1, 10)]
	private float JumpBrakePower = 2f;		// How fast the player decelerates while taping to the screen
											// Default = 2 units
	[SerializeField, Range(0, 10)]
	private float FlyingDescendSpeed = 1f;	// How fast the player falls down while holding the screen on "Flap" state
											// Default = 1 unit
	private PlayerCollisionResponder collisionResponder;
	private GameObject playerPivot;
	private GameObject jumpFx;
	private GameObject cloudFx;
	private GameObject invincibleEffect;
	private bool slipFromStage;				// Is player slipping down?
	private bool isSliding;					// Is player on slipping state?
	private bool flap;						// Is the player flapping?
	private bool swim;						// Is player touching the crowd?
	private bool boolWalk;					// Is the player touching the scaffold / gitar / piano?
	private bool burgerWalk;				// Is the player touching the burger?
	[SerializeField]
	private int jumpsCounter;				// How many times the player jumped in the air
	private float origGravityScale; 
	private float cheerSound = 50f;			// How many meters has to travel to reproduce a new cheer
	private float timeStep;					// Time when the next walking step sound may play
	private float drumCooldown = -1f;		// Time to jump again in the drum
	private float bumpCooldown = -1f;		// Time to hit the head again
	private float loseCoinsCooldown = -1f;	// Time to loose coins again
	private float atticReviveCooldown;		// Time to die again after getting the attic revive
	private float maximumHeight;			// Screen height
	private SoundClip walkSound;			// Which sound will be played next when walking
	private bool doRotate;					// Should rotate the player body?
	private float rotationSpeed;			// How fast the player body should rotate?
	private float rotRatio;
	public float jumpCooldown;				// Time to jump again
	public float elasticTargetY = -1f;
	private string causeOfDeath;			// Last tag player crashed with
	public bool canjump;
	private float lastJumpTry;				// Time player tapped down the screen to jump
	[SerializeField]
	private float scaffoldJumpTollerance = 0.23f;	// How fast on Scaffold player has to jump to make consecutive jumps
													// (until the point it is considered as 1 single jump).
	[SerializeField]
	private float crowdJumpTollerance = 0.3f;		// How fast on Crowd player has to jump to make consecutive jumps
													// (until the point it is considered as 1 single jump).
	private float elasticImpact;			// Total bounced velocity player gained when falling into the crown
	public float groundedTimer;				// Is the player on walkable object?
	public float currentRotSpeed;

	protected override void FixedUpdate() {
		base.FixedUpdate();
	}

	protected override void Update() {
		NormalUpdate();

		// forceSpeedX rises by 25 per second after Init sets it to 0, and never goes past 50; for
		// example it reaches 50 after 2 seconds.
		if (forceSpeedX < 50f) {
			forceSpeedX = Mathf.Min(forceSpeedX + Time.deltaTime * 25f, 50);
		}

		// A living player pushed behind the left camera edge is made invincible rather than
		// killed, so it can recover into view.
		if (!playerDead && !isInvincible && transform.position.x < ScreenInfo.cameraLeft) {
			SetInvincible();
		}

		// Walking state is dropped as soon as the feet stop touching, even when no CollisionExit
		// arrived.
		if (!feetCollision && boolWalk) {
			Walk(false);
		}
			
		if (groundedTimer > 0) {
			groundedTimer -= Time.deltaTime;
		}
			
		bumpCooldown -= Time.deltaTime;
		drumCooldown -= Time.deltaTime;
		loseCoinsCooldown -= Time.deltaTime;

		// revive cooldown time
		if (atticReviveCooldown > 0) {
			atticReviveCooldown -= Time.deltaTime;
		}

		base.Update();
	}

	private void NormalUpdate() {
		// GP rotation
		if (InputController.ActiveJoystickID > -1) {
			GPRotate();
		}

		// Living logic also runs while sliding when the slide came from the stage edge, so the
		// player can still jump out of a stage slip.
		if (!playerDead && !isSliding || !playerDead && slipFromStage) {
			// Player is living normally

			if (jumpCooldown == 0) {
				if (!isSliding) {
					slipFromStage = false;
				}

				// Jump!
				if (InputController.JumpButtonDown(false) && Time.timeScale != 0) {
					if (jumpsCounter < MaxJumps) {
						if (jumpsCounter == 0) {

							if (MaxJumps == 1) {
								// With a single allowed jump, a tap in mid-air does nothing;
								// groundedTimer gives a short grace window (groundTime, 0.15 s)
								// after leaving a walkable object.
								if (feetCollision || groundedTimer > 0) {
									FirstJump();
								}
							} else {
								if (feetCollision || groundedTimer > 0) {
									FirstJump();
								} else {
									// A first jump started in mid-air, with no feet contact and no
									// grounded grace time, counts as two jumps so the player keeps
									// only the air jumps left after the one already lost by
									// leaving the ground.
									FirstJump();
									jumpsCounter++;
								}
							}
						} else {
							DoubleJump();
						}
					} else if (!isSliding) {
							// A tap with no jumps left is stored so a landing within
							// scaffoldJumpTollerance or crowdJumpTollerance seconds can turn it
							// into a jump right away.
							lastJumpTry = Time.time;
					}
				}

				// Start flapping?
				if (!flap && GetVelocity().y < 0 
					&& (InputController.JumpButton(true))
					&& !isSliding) {
					animator.SetBool("BoolFlap", true);
					flap = true;
					doRotate = false;
					// Halving gravity while the button is held on the way down gives the glide;
					// the descent speed is also capped at FlyingDescendSpeed further down.
					SetGravityScale(origGravityScale * 0.5f);
				} else
					// Stop flapping?
					if (GetVelocity().y >= 0 
						|| (InputController.JumpButtonUp(true))
						|| isSliding) {
						animator.SetBool("BoolFlap", false);
						SetGravityScale(origGravityScale);
						flap = false;
					// Flapping movement
					} else if (flap) {
						float targetAngle = Mathf.LerpAngle(playerRigPivot.localEulerAngles.z, 0f, rotationRestoreSpeed * Time.deltaTime);
						playerRigPivot.localEulerAngles = new Vector3(playerRigPivot.localEulerAngles.x,
							playerRigPivot.localEulerAngles.y, targetAngle);
						SetVelocityY(Mathf.Max(GetVelocity().y, -FlyingDescendSpeed));
					}

				// Brake while falling
				if (jumpsCounter > 0 
					&& GetVelocity().y > 0) {
					if (InputController.JumpButtonUp(false)
							|| isSliding) {
						// Skipped while the game is paused, so a release over a pause panel does
						// not cut the jump.
						if (Time.timeScale != 0) {
							SetVelocity(GetVelocity() / JumpBrakePower);
						}
					}
				}

				// Stop rotating
				if (InputController.JumpButtonUp(true)) {
					doRotate = false;
				}

				// Straighten up body
				if (boolWalk) {
					SetRotationStraight(4f);
				}
			}

			// Play cheer sounds
			if (sController.GetMetersF() > cheerSound) {
				// The next cheer is scheduled 40 to 59 meters further on; the integer overload of
				// Random.Range excludes its upper bound.
				cheerSound = sController.GetMetersF() + UnityEngine.Random.Range(40, 60);
				GameController.Instance.AudioController.PlayVocal(VocalClip.Cheer);
			}

			// Force some delay before jumping
			if (jumpCooldown > 0) {
				jumpCooldown -= Time.deltaTime;
				if (jumpCooldown < 0) {
					jumpCooldown = 0;
				}
			}

			// Check if tied sounds should stop playing
			CheckStopableSounds();

			// Do rotation
			RandomRotation();
		}
	}

	// Straigthen body when walking or dead
	private void SetRotationStraight(float strength) {
		float rot = playerRigPivot.localEulerAngles.z;
		if (rot != 0f) {
			// Lerps toward 360 for angles above 180 so the body turns the short way back to
			// upright; values within 0.1 of a multiple of 360 are snapped to exactly zero.
			float targetAngle = rot > 180f ? 360 : 0f;
			playerRigPivot.localEulerAngles = new Vector3 (0f, 0f, Mathf.Lerp(rot, targetAngle, strength * Time.deltaTime));
			if (Mathf.Abs (playerRigPivot.localEulerAngles.z % 360) < 0.1f) {
				playerRigPivot.localEulerAngles = Vector3.zero;
			}
		}
	}

	// Do GamePad rotation
	private void GPRotate() {
		// Is the player dead?
		if (IsDead()) {
			// Return to normal
			SetRotationStraight(10f);
			return;

		}

		// Dissmis it if the game if paused behind a panel
		if (Time.timeScale == 0) {
			return;
		}

		// Rotate
		float sense = 0;
		if (InputController.IsLeft()) {
			sense = -1;
		} else if (InputController.IsRight()) {
			sense = 1;
		}

		// Rotation speed is reset and the body straightened whenever there is no left or right
		// input, or the player is swimming, falling, walking, gliding or pressing jump.
		if ((Mathf.Abs(sense) < 0.05 && !InputController.IsRight() && !InputController.IsLeft())
			|| swim || fallDown || boolWalk || flap || InputController.JumpButtonDown(true)) {
			// Stop rotation and trasition to idle position
			currentRotSpeed = 0;
			rotRatio = 0;
			if (boolWalk) {
				SetRotationStraight(8f);
			} else {
				SetRotationStraight(2f);
			}
		} else
		if (rotRatio < 1f) {
			rotRatio += Time.deltaTime * 0.75f;
			currentRotSpeed = Mathf.Lerp(currentRotSpeed, 80, Mathf.Clamp(rotRatio, 0.0f, 1.0f));
		}

		// Apply rotation
		transform.Find("Player_Rig_Pivot").Rotate(new Vector3 (0, 0, -sense * Time.deltaTime * currentRotSpeed * 10));
	}

	// Start things up
	protected override void Awake() {
		base.Awake();

		myTransform = transform;
		playerPivot = GameObject.Find("Player_Pivot");
		playerRigPivot = myTransform.Find ("Player_Rig_Pivot");

		// Load jump animation effect
		jumpFx = Resources.Load<GameObject>("Player/Fx_DoubleJump");

		// Load running cloud while playing on scaffold
		cloudFx = Resources.Load<GameObject>("Player/Fx_RunningCloud");

		sController = GameController.Instance.ScrollController;
		collisionResponder = GetComponent<PlayerCollisionResponder>();
	}
		
	protected override void Init() {
		base.Init();
		StopAllCoroutines();

		// The upgrade value is floored, so a fractional value such as 2.9 gives 2 jumps.
		MaxJumps = Mathf.FloorToInt(GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Jump));
		CancelInvoke("FallDown");
		forceSpeedX = 0;
		myTransform.localEulerAngles = new Vector3(0, 0, 0);
		myTransform.Find ("Player_Rig_Pivot").eulerAngles = new Vector3(0, 0, 0);
		myRigidbody2D.mass = 1;
		myRigidbody2D.angularVelocity = 0;
		myRigidbody2D.fixedAngle = true;
		myRigidbody2D.isKinematic = true;
		// Gravity is set before origGravityScale is read, so the glide and restore code always
		// work from 2.5.
		SetGravityScale(2.5f);
		SetVelocity(Vector2.zero);
		EnableCollision();
		SetLimitOffset(0, 0, 0, 0);
		origGravityScale = GetGravityScale();
		playerDead = false;
		forceToDefaultPos = true;
		isSliding = false;
		isInvincible = false;
		flap = false;
		boolWalk = false;
		doRotate = false;
		swim = false;
		jumpsCounter = 0;
		jumpCooldown = 0;
		bumpCooldown = 0;
		drumCooldown = 0;
		loseCoinsCooldown = 0;
		burgerWalk = false;
		walkSound = SoundClip.StageStepsTwo;
		myTransform.localEulerAngles = new Vector3(0, 0, 0);
		// The player may only jump while below the camera plus three quarters of the orthographic
		// size, which keeps it from leaving the top of the screen.
		maximumHeight = myCamera.orthographicSize * 0.75f;
		animator.SetBool("BoolWalk", false);
		animator.SetBool("BoolSwim", false);
		animator.SetBool("BoolFlap", false);
		animator.SetBool("BoolIsDead", false);

		// The invincibility effect is created once and parented to the head; later Init calls
		// reuse it.
		if (!invincibleEffect) {
			invincibleEffect = (GameObject)Instantiate(Resources.Load("Powerups/InvincibleEffect"));
			invincibleEffect.transform.parent = GetComponent<StateSwitcher>().Head;
			invincibleEffect.transform.localPosition = new Vector3(0f, -0.1f, -0.2f);
			invincibleEffect.transform.localScale = new Vector3(1f, 1f, 1f);
			invincibleEffect.SetActive(false);
		}

		CheckStopableSounds();

		var mySliderJoint = GetComponent<SliderJoint2D>();
		if (mySliderJoint != null) {
			JointTranslationLimits2D limit = new JointTranslationLimits2D();
			limit.min = mySliderJoint.limits.min;
			// Only the upper slider limit is changed; the lower limit is kept as set on the joint.
			limit.max = 12;
			mySliderJoint.limits = limit;
		}
	}

	protected override void Cleanup() {
		base.Cleanup();
		playerPivot.SetActive(true);
	}

	// Play walking sounds according to right time
	public void CreateWalkSounds() {
		if (playerDead || !boolWalk || Time.time < timeStep) {
			return;
		}

		// Steps play at most every 0.25 seconds and alternate between the two clips of the current
		// surface.
		timeStep = Time.time + 0.25f;
		if (burgerWalk) {
			if (walkSound != SoundClip.BurgerStepsOne) {
				walkSound = SoundClip.BurgerStepsOne;
			} else {
				walkSound = SoundClip.BurgerStepsTwo;
			}
		} else {
			if (walkSound != SoundClip.StageStepsOne) {
				walkSound = SoundClip.StageStepsOne;
			} else {
				walkSound = SoundClip.StageStepsTwo;
			}
		}

		GameController.Instance.AudioController.PlaySound(walkSound);

		// The dust effect is parented to the walked-on object so it scrolls with it.
		if (collisionResponder.walkableObject != null) {
			var fx = (GameObject)Instantiate(cloudFx);
			fx.transform.parent = collisionResponder.walkableObject.transform;
			fx.transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y,
				transform.position.z);
		}
	}

	// Check if guitar scrape sound should be stop
	public void CheckStopableSounds() {
		// Stop playing the guitar sound, unless there's another collision
		if (!feetCollision
			&& AudioController.Instance.guitarScrape
			&& SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck) {
			GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 0, 0.6f);
			// The scrape fades over 0.6 s and is stopped when the fade ends; a new guitar contact
			// cancels this Invoke.
			Invoke("StopGuitar", 0.6f);
			AudioController.Instance.guitarScrape = false;
		}
	}

    /// <summary>
    /// Stops the guitar sound.
    /// </summary>
    private void StopGuitar() {
		if (SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck) {
			AudioController.Instance.StopSound(SoundClip.GuitarScrape);
		}
	}

	/// <summary>
	/// Do random rotation while jumping of walking
	/// </summary>
	private void RandomRotation() {
		if (InputController.ActiveJoystickID > -1) {
			return;
		}
		// Rotation is cleared to zero at once when dead, sliding or in jump cooldown; the gamepad
		// path handles its own rotation instead.
		if (playerDead || isSliding || jumpCooldown > 0) {
			doRotate = false;
			playerRigPivot.localEulerAngles = Vector3.zero;
		}

		if (doRotate) {
			playerRigPivot.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
			if (flap) {
				doRotate = false;
			}
		} else {
			if (!IsDead()) {
				SetRotationStraight(2f);
			} else {
				SetRotationStraight(10f);
			}
		}	
	}

	/// <summary>
	/// Randomize character rotation
	/// </summary>
	private void SetRandomRotationspeed() {
		doRotate = true;

		// Spin speed is -112.5 to 111.25 degrees per second, and one time in four it is four times
		// as fast.
		rotationSpeed = UnityEngine.Random.Range(-90, 90) * 1.25f;

		if (UnityEngine.Random.value < 0.25f) {
			rotationSpeed *= 4;
		}
	}

	/// <summary>
	/// Start/Stop swim sequence
	/// </summary>
	/// <param name="doInitiate">If set to <c>true</c> then player will start swimming.</param>
	private void Swim(bool doInitiate) {
		if (doInitiate) {
			animator.SetBool("BoolSwim", true);
			Walk(false);
			// Touching the crowd restores all jumps and ends any slip.
			jumpsCounter = 0;

			if (isSliding) {
				isSliding = false;
			}
		} else {
			animator.SetBool("BoolSwim", false);
		}

		swim = doInitiate;
	}


	/// <summary>
	/// Start/Stops Walking on scaffold / guitar / piano
	/// </summary>
	/// <param name="doInitiate">If set to <c>true</c> then player will start walking.</param>
	private void Walk(bool doInitiate) {
		if (doInitiate && !playerDead) {
			animator.SetBool("BoolWalk", true);
			boolWalk = true;
			Swim(false);
			// Landing on a walkable prop restores all jumps and leaves the swim state.
			jumpsCounter = 0;
		} else {
			boolWalk = false;
			animator.SetBool("BoolWalk", false);
		}
	}

	/// <summary>
	/// When player get hit by a Scaffold or Guitar / Piano neck
	/// </summary>
	/// <param name="bodyPart">Which body part player hit the crowd</param>
	private void Hit(PlayerCollisionResponder.BodyPart bodyPart) {
		int rand = UnityEngine.Random.Range(0, 2);
		if (rand != 1) {
			animator.SetTrigger("TriggerHitTop");
		} else {
			animator.SetTrigger("TriggerHitBottom");
		}
	}

	/// <summary>
	/// When player has been touched by the crowd
	/// </summary>
	/// <param name="other">The object player touched</param>
	private void OnTopOf(GameObject other) {
		collisionResponder.walkableObject = other;
	}

	public bool 	IsDead(){ 
		return playerDead; 
	}

	/// <summary>
	/// Start very first jump
	/// </summary>
	private void FirstJump() {
		lastJumpTry = -1;
		SetRandomRotationspeed();
		animator.SetTrigger("TriggerJump");
		Jump();
	}

    /// <summary>
    /// Start a double jump
    /// </summary>
	private void DoubleJump() {
		lastJumpTry = -1;
		doRotate = false;
		animator.SetTrigger("TriggerDoubleJump");
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("JumpingUp") ||
				animator.GetCurrentAnimatorStateInfo(0).IsName("Falling") ||
				animator.GetCurrentAnimatorStateInfo(0).IsName("Flying"))
		{
			Instantiate(jumpFx, myTransform.position, Quaternion.identity);
		}
		Jump();
	}

	/// <summary>
	/// Jump!
	/// </summary>
	/// <param name="selfInduced">If set to <c>true</c> means jump is start from player's own will.</param>
	/// <param name="jumpForce">How high the player should jump</param>
	public void Jump(bool selfInduced = true, float jumpForce = -1) {
		// -1 marks an unset force and means JumpPower.
		if (jumpForce == -1) {
			jumpForce = JumpPower;
		}

		// Above the height limit the jump still counts and still ends walking and swimming, but
		// adds no upward speed.
		if (myTransform.position.y <= myCameraTransform.position.y +  maximumHeight) {
			SetVelocityY(jumpForce);
		}

		if (selfInduced) {
			jumpsCounter++;
		} else {
			// Bounces from drums, pads and the attic box are not self-induced and give back every
			// jump.
			jumpsCounter = 0;
		}

		if (elasticTargetY != -1) {
			elasticTargetY = -1;
		}

		Walk(false);
		Swim(false);
	}

	/// <summary>
	/// Player starts slipping on something
	/// </summary>
    /// <param name="loseCoins"> True if the player should lose coins</param>
    private void Slip(bool loseCoins = true) {
		animator.SetTrigger("TriggerSlip");
		animator.SetBool("BoolFlap", false);
		animator.SetBool("BoolWalk", false);
		boolWalk = false;
		isSliding = true;
		lastJumpTry = -1;

		// Any upward speed is turned into equal downward speed so a slip cannot carry the player
		// up.
		if (GetVelocity().y > 0) {
			SetVelocityY(-GetVelocity().y);
		}
			
		if (loseCoins) {
			GameController.Instance.AudioController.PlaySound(SoundClip.LooseCoins);
			LoseCoins(5);
		}
	}

	/// <summary>
	/// Player head was hit by something
	/// </summary>
	private void BumpHead() {
		// bumpCooldown of 0.4 s plus the animation check keep one head contact from firing many
		// bumps and mission reports.
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HeadKnocking") && bumpCooldown < 0) {
			bumpCooldown = 0.4f;
			animator.SetTrigger("TriggerHeadBump");
			starAnimator.SetTrigger("HeadBump");
			GameController.Instance.AudioController.PlaySound(SoundClip.Bump);
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.HeadBump));
			AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.HeadBump));
		}
	}

	/// <summary>
	/// How long should the player be invincible
	/// </summary>
	/// <returns>Invincibility time</returns>
	public float GetInVincibleTime() {
		return InvincibilityTime;
	}

	/// <summary>
	/// How long should the player be invincible
	/// </summary>
	/// <param name="time">Invincibility time (in seconds)</param>
	public void  SetInVincibleTime(float time) {
		InvincibilityTime = time;
	}

	/// <summary>
	/// Is the player invincible?
	/// </summary>
	/// <returns><c>true</c> if this instance is invincible; otherwise, <c>false</c>.</returns>
	public bool IsInvincible() {
		return isInvincible;
	}

	/// <summary>
	/// Makes the player invincible
	/// </summary>
	public void SetInvincible() {
		CancelInvoke("StopInvincible");
		// Calling again restarts the full InvincibilityTime; the effect is only asked to stop once
		// that time runs out.
		Invoke("StopInvincible", InvincibilityTime);

		if (invincibleEffect != null) {
			invincibleEffect.SetActive(true);
		}
			
		isInvincible = true;
	}

	/// <summary>
	/// Removes player's invincibility
	/// </summary>
	public void SetVincible() {
		isInvincible = false;
	}

	/// <summary>
	/// Stops invincibility
	/// </summary>
	public void StopInvincible() {
		invincibleEffect.transform.GetComponent<InvincibleEffect>().StopEffect();
	}

	/// <summary>
	/// The player loses coins
	/// </summary>
	/// <param name="count">how many coins the player should loose</param>
	public void LoseCoins(int count) {
		// Loosing coins is disabled on invincibility time
		if (isInvincible || loseCoinsCooldown > 0 || playerDead) {
			return;
		}

		loseCoinsCooldown = 0.4f;

		// The loss is clamped to the in-game coins, so the counters can't go below zero through
		// this count; a count below zero becomes 0.
		count = Mathf.Clamp(count, 0, GameController.Instance.GetPlayerGameCoins());

		CoinBar.Instance.Decrement(count);
		GameController.Instance.SetPlayerCoins(Mathf.Max(0, GameController.Instance.GetPlayerCoins() - count));
		GameController.Instance.DecrementPlayerInGameCoins(count);

		for (int i = 0; i < count; i++) {
			var go = AssetLoaderSDL.Instance.GetAsset(1063);
			var position = myTransform.position + new Vector3(0f, UnityEngine.Random.Range(-0.25f, 0.5f));
			go.transform.position = position;
		}
	}

    /// <summary>
    /// Opens the game over panel once the player crashes
    /// </summary>
    /// <returns>Coroutine</returns>
	private IEnumerator OpenGameOverPanels() {
		PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
		AudioController.Instance.PlaySound(SoundClip.CrowdDeath);

		// A revive is offered only while revives remain and the run was not given up from the
		// menu.
		bool canRevive = PanelsController.Instance.Revive.TimesRevived < PanelsController.Instance.Revive.MaxRevives && causeOfDeath != "gave up";

		// Zoom to the dead player
		if (!canRevive) {
			GameController.Instance.CameraController.LerpVignetteAlpha(0.6f, 1f);
		}

		// The panel waits 1.75 s for the death animation, except for gaps and when scrolling is
		// already stopped.
		if (GameController.Instance.ScrollController.GetScrollSpeed() > 0 && causeOfDeath != "Obstacle_Gap") {
			yield return new WaitForSeconds(1.75f);
		}

		if (canRevive) {
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive);
		} else {
			GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, 1.5f);
			yield return new WaitForSeconds(0.75f);
			if (GameController.Instance.IsEndlessLevel()) {
				PanelsController.Instance.OpenPanel(PanelsController.Instance.Score);
			} else {
				PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore);
			}
		}
	}

    /// <summary>
    /// Revives the player after dying. Player will be placed in height collider location.
    /// </summary>
	public void Reanimate() {
		AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1.0f, 0.4f, 0f);
		AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 1.0f, 0.4f, 0f);

		GameController.Instance.HeightCollider.SetColliderActive(true);

		GetComponent<StateSwitcher>().GetPowerup(StateSwitcher.PowerUps.Default, false);
		GameController.Instance.Player.GetComponent<StateSwitcher>().SetInvincible();

		// Heck, I'm alive!
		atticReviveCooldown = 1f;

		var speaker = AssetLoaderSDL.Instance.GetAsset(1073);
		speaker.transform.position = new Vector3(ScreenInfo.cameraLeft + sController.GetGameOffset(), 3.5f, 0f);
		speaker.GetComponent<ShockWave>().collectCoins = true;

		reanimateTimer = 0.1f;
		fallDown = false;
	}

	public void FallDown(bool force = false) {
		// Without force, this only runs once the obstacle death idle animation is playing, so an
		// early Invoke does nothing.
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Dead_ObstacleIdle") && !force)
			return;
		SetGravityScale(origGravityScale * 0.5f);
		SetVelocity(new Vector2(-1, 3.5f));
		FreezeVelocity(false, false);
		animator.SetTrigger("FallDead");

		fallDown = true;
	}

	public void StopRun() {
		playerDead = true;
		forceToDefaultPos = false;
		animator.SetBool("BoolIsDead", true);
		SetVelocity(Vector2.zero);
		FallDown(true);
		GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();
		animator.SetTrigger("TriggerDeathNormal");
		GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
	}

	/// <summary>
	/// Called when player crashes
	/// </summary>
	/// <param name="tag">The last object's tag player touched before dying</param>
	/// <param name="other">The last object player touched before dying</param>
	/// <param name="ignorePlayerDead">True if the player is already dead or still alive</param>
	/// <param name="manualGameAbort">True if the player killed himself by leaving the game</param>
	public override void Crash(string tag, Collider2D other = null, bool ignorePlayerDead = false,
			bool manualGameAbort = false) {
		// A manual abort kills the player and opens the panels, then goes on to the shared check
		// below, which returns because playerDead is now true.
		if (manualGameAbort) {
			// Dont kill powerUps ;)
			stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Default, false);
			playerDead = true;
			forceToDefaultPos = false;
			animator.SetBool("BoolIsDead", true);
			SetVelocityX(0f);
			GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();
			CoinBar.Instance.Reset();
			stateSwitcher.RemoveGadget(StateSwitcher.PowerUps.DoubleCoin);
			AudioController.Instance.PlayVocal(VocalClip.Death);
			causeOfDeath = "gave up";
			animator.SetTrigger("TriggerDeathNormal");
			StartCoroutine(OpenGameOverPanels());
			GameController.Instance.ScrollController.SetScrollSpeed(0f);
			AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 0.25f, 0.4f);
			AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 0.1f, 0.4f);
			AudioController.Instance.FadeMusic(0.25f, 0.4f);
		}

		// ignorePlayerDead lets callers that already set playerDead, such as the security guard,
		// still run the death handling.
		if (playerDead && !ignorePlayerDead || !activeCollision) {
			return;
		}

		// While invincible nothing kills the player; solid obstacles outside the player, crowd,
		// misc and crowd wave layers are knocked away instead.
		if (isInvincible) {
			if (other != null) {
				other.gameObject.SetActive(true);
				if (other.gameObject.layer != LayerMask.NameToLayer("Player") &&
					other.gameObject.layer != LayerMask.NameToLayer("Crowd") &&
					other.gameObject.layer != LayerMask.NameToLayer("Misc") &&
					other.gameObject.layer != LayerMask.NameToLayer("CrowdWave")) {
					if (other.gameObject.name.Contains("Scaffold")) {
						MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Scaffold));
					}
					if (!other.gameObject.name.Contains("SoundBoxCollider") &&
						!other.gameObject.name.Contains("FallingSpotlight")) {
						var shockWave = other.gameObject.AddComponent<ObjectSmashAway>();
						shockWave.SmashAway(other.transform.position.y, 15);
					} else if (other.gameObject.name.Contains("SoundBoxCollider") &&
						other.transform.parent.parent != null) {
							var shockWave = other.transform.parent.parent.gameObject.AddComponent<ObjectSmashAway>();
							shockWave.SmashAway(other.transform.position.y, 15);
						}
				}
			}
			return;
		}
		// Get back on stage if player is in attic
		if (GameController.Instance.ScrollController.useAttic) {
			AudioController.Instance.PlayVocal(VocalClip.Death, percent:0.85f);
			jumpCooldown = 2;
			if (!stateSwitcher.HasShieldLayer()) {
				stateSwitcher.SetInvincible();
			}
			return;
		}
		// A held shield layer absorbs the hit and gives invincibility instead of death.
		if(ShieldUsed()) return;
		playerDead = true;
		AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 0.25f, 0.4f);
		AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 0.1f, 0.4f);
		AudioController.Instance.FadeMusic(0.25f, 0.4f);
		forceToDefaultPos = false;
		animator.SetBool("BoolIsDead", true);
		SetVelocityX(0f);
		GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();
		CoinBar.Instance.Reset();
		stateSwitcher.RemoveGadget(StateSwitcher.PowerUps.DoubleCoin);
		switch (tag) {
		case "Obstacle_Walkable":
		case "Obstacle_PianoKeys":
		case "Obstacle_Burger":
		case "Obstacle_GuitarNeck":
		case "Obstacle_Cactus":
			if (tag == "Obstacle_Burger") {
				GameController.Instance.AudioController.PlaySound(SoundClip.DeathBurger);
			} else if (tag == "Obstacle_Cactus") {
				GameController.Instance.AudioController.PlaySound(SoundClip.Cactus);
			} else {
				GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold);
			}

			animator.SetTrigger("TriggerDeathNormal");
			animator.SetBool("BoolIsDead", true);
			GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
			SetVelocity(Vector2.zero);
			FreezeVelocity(true, true);
			playerDead = true;
			// The position fix waits until after physics so the raycasts see the settled
			// colliders.
			StartCoroutine(InvokeCrashPosition(other));
			GameController.Instance.CameraController.Shake(0.3f, 0.075f);
			// other is dereferenced here, so this branch needs a collider; Collision passes it for
			// these tags.
			if (other.CompareTag("Obstacle_Walkable")) {
				HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Scaffold));
			} else if (other.CompareTag("Obstacle_GuitarNeck")) {
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(
					AchievementInfo.AchievementSendInfo.Target.GuitarSlide,
					GameController.Instance.ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter * Time.deltaTime));
			} else if (other.CompareTag("Obstacle_PianoKeys")) {
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(
					AchievementInfo.AchievementSendInfo.Target.PianoKey,
					GameController.Instance.ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter * Time.deltaTime));
			}
			break;
		case "Obstacle_Soundbox":
			if (GameController.Instance.ScrollController.useAttic) {
				GameController.Instance.ScrollController.SwitchStage(false, true);
			}
			GameController.Instance.AudioController.PlaySound(SoundClip.DeathSpeaker);
			GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
			animator.SetTrigger("TriggerDeathNormal");
			SetVelocity(Vector2.zero);
			FreezeVelocity(true, true);
			StartCoroutine(InvokeCrashPosition(other));
			break;
		case "Obstacle_Thrown":
			animator.SetTrigger("TriggerDeathNormal");
			GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
			AssetLoaderSDL.Instance.RemoveAsset(other.gameObject);
			break;
		case "Obstacle_Electro":
			GameController.Instance.AudioController.PlaySound(SoundClip.DeathElectro);
			HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Electro));
			GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
			animator.SetTrigger("TriggerDeathElectro");
			SetVelocity(Vector2.zero);
			FreezeVelocity(true, false);
			StartCoroutine(InvokeCrashPosition(other));
			break;
		case "Obstacle_Fire":
			GameController.Instance.AudioController.PlaySound(SoundClip.DeathPyro);
			HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Fire));
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Volcano));
			GameController.Instance.ScrollController.SetScrollSpeed(0f);
			var newFx = Instantiate(Resources.Load<GameObject>("Player/Fx_DeadPyro"), myTransform.position,
				Quaternion.identity) as GameObject;
			newFx.transform.parent = myTransform;
			animator.SetTrigger("TriggerDeathFlames");
			foreach (CustomizablePart cp in GetComponentsInChildren<CustomizablePart>()) {
				if (cp.type != Customizable.Eyes) {
					StartCoroutine(cp.Burn(0.1f));
				}
			}

			break;
		case "TNT":
		case "Obstacle_Bomb":
			if(other.GetComponent<ObstacleBomb>()!=null)
				other.GetComponent<ObstacleBomb>().Explode();
			else if (tag == "TNT"){// Es dynamit
				other.transform.parent.GetComponent<ObstacleDynamite>().Explode(false);
			}
			GameController.Instance.AudioController.PlaySound(SoundClip.Revive);
			GameController.Instance.ScrollController.SetScrollSpeed(0f);
			var bombFx = Instantiate(Resources.Load<GameObject>("Player/Fx_DeadPyro"), myTransform.position,
				Quaternion.identity) as GameObject;
			bombFx.transform.parent = transform;
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Bomb));
			HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Bomb));

			animator.SetTrigger("TriggerDeathBomb");
			fallDown = true;
			foreach (var cp in GetComponentsInChildren<CustomizablePart>()) {
				if (cp.type != Customizable.Eyes) {
					StartCoroutine(cp.Burn(0.1f));
				}
			}

			break;
		case "Obstacle_Gap":
			GameController.Instance.AudioController.PlaySound(SoundClip.DeathFloor);
			HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Gap));
			animator.SetTrigger("TriggerDeathGap");
			GameController.Instance.ScrollController.SetScrollSpeed(0f);
			SetVelocity(Vector2.zero);
			break;

		case "Obstacle_NoWalk":
			animator.SetTrigger("TriggerDeathNoWalk");
			GameController.Instance.ScrollController.SetScrollSpeed(0f);

			if (other != null && other.name.Contains("Glass")) {
				GameController.Instance.AudioController.PlaySound(SoundClip.Glass);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Glass));
				HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Glass));
				SetVelocityY(0);
				fallDown = true;
			}

			break;
		case "SecurityGuy":
			FreezeVelocity(false, false);
			fallDown = true;
			break;
		}

		AudioController.Instance.PlayVocal(VocalClip.Death);
		causeOfDeath = tag;
		StartCoroutine(OpenGameOverPanels());
	}

	/// <summary>
	/// Reposition player after crashing with a obstacle
	/// </summary>
	/// <param name="other">Object player crashed into</param>
	private IEnumerator InvokeCrashPosition(Collider2D other) {
		yield return new WaitForFixedUpdate();
		yield return 1;
		SetCrashPosition(other);
	}

	// Reposition player after crashing with a obstacle 
	private void SetCrashPosition(Collider2D other) {
		if (other != null) {
			// Casts 1 unit left at body height, then 0.3 above and below; the player is moved only
			// when the hit is the collider that killed it.
			RaycastHit2D rayCast = Physics2D.Raycast(playerRigPivot.position, -Vector2.right, 1, LAYERMASK_BODY);

			if (rayCast.collider == null) {
				rayCast = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, 0.3f), -Vector2.right, 1, LAYERMASK_BODY);
			}
				
			if (rayCast.collider == null) {
				rayCast = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, -0.3f), -Vector2.right, 1, LAYERMASK_BODY);
			}

			if (rayCast.collider != null) {
				if (rayCast.collider == other) {
					// The player is placed groundTime (0.15) units left of the hit point, so it
					// rests just in front of the obstacle.
					transform.position = new Vector3(rayCast.point.x - groundTime, transform.position.y, transform.position.z);
				}
			} else {
				rayCast = Physics2D.Raycast(playerRigPivot.position, Vector2.right, 1, LAYERMASK_BODY);

				if (rayCast.collider == null) {
					rayCast = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, 0.3f), Vector2.right, 1, LAYERMASK_BODY);
				}

				if (rayCast.collider == null) {
					rayCast = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, -0.3f), Vector2.right, 1, LAYERMASK_BODY);
				}

				if (rayCast.collider != null && rayCast.collider == other) {
					transform.position = new Vector3(rayCast.point.x - groundTime, transform.position.y, transform.position.z);
				}
			}
		}
	}
		
	/// <summary>
	/// Called when player collides with something (to do effects)
	/// </summary>
	/// <param name="tag">The last object's tag player touched</param>
	/// <param name="bodyPart">The body part player has collided as far as crashing method is concerned</param>
	public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null) {
		if (playerDead || !enabled || !activeCollision) {
			return;
		}

		switch (tag) {
		// When speaker collides with attic surfing trigger
		case "SurfingTrigger":
			// Clean up because slider has stopped
			Destroy(other.gameObject);

			GameController.Instance.AudioController.PlayVocal(VocalClip.Start);
			GameController.Instance.AudioController.PlaySound(SoundClip.JumpOffStage);
			GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
			Jump(true, 12.5f);
			break;

		case "MusicTrigger":
			Destroy(other.gameObject);
			break;

		case "StageEndTrigger":
			// Slip off the stage edge when not jumping
			if (jumpsCounter == 0) {
				slipFromStage = true;
				Slip(false);
				SetVelocity(new Vector2(5f, 6f));
			}
			break;

		case "StageLeftTrigger":
			break;

		case "CrowdTile":
			if (GetVelocity().y < 0 && !swim) {
				Swim(true);
			}

			// Land on crowd stops all jumps
			if (jumpCooldown > 0) {
				jumpCooldown = 0;
			}

			// Double jumped when touching the crowd, make it rose immediately
			if (lastJumpTry > Time.time - crowdJumpTollerance) {
				if (!playerDead && !isSliding || !playerDead && slipFromStage) {
					FirstJump(); 
				}
			}
			break;

		case "Obstacle_Harmless":
			Hit(bodyPart);

			// If it was thrown, trigger the explosion
			if (other.GetComponent<ThrownNonLethal>() != null)
				other.GetComponent<ThrownNonLethal>().Explode();


			// Play sound according to the actual thrown object hit player
			switch (other.transform.name) {
			case "ThrownBanana(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownBanana);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBanana));
				break;
			case "ThrownBottle(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownBottle);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBottle));
				break;
			case "ThrownBowlingBall(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownBowlingBall);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBowling));
				break;
			case "ThrownFootball(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownFootball);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownRugby));
				break;
			case "ThrownShoe(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownShoe);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownShoe));
				break;
			case "ThrownTomato(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownTomato);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownTomato));
				break;
			case "ThrownIceskate(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownIceSkate);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownIceSkate));
				break;
			case "ThrownCurl(Clone)":
				AudioController.Instance.PlaySound(SoundClip.ThrownCurl);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownCurl));
				break;
			default:
				AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless); 
				break;
			}

			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Thrown));
			AudioController.Instance.PlayVocal(VocalClip.Death, percent:0.85f);

			// Ignore losing coins if player is playing the onboarding tutorial!
			if (!TutorialController.Instance.IsActive()) {
				LoseCoins(15);
			}
			break;

		case "Obstacle_Slip":

			if (other != null) {
				if (other.gameObject.GetComponent<Animator>() != null) {
					other.gameObject.GetComponent<Animator>().enabled = true;
					other.gameObject.GetComponent<Animator>().Play(0);
				}

				if (other.gameObject.GetComponent<BoxCollider2D>() != null) {
					other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
				}
			}

			if (other.name.Contains("Trash")) {
				GameController.Instance.AudioController.PlaySound(SoundClip.Rubbish);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Trash));
			} else if (other.name.Contains("Rope")) {
				GameController.Instance.AudioController.PlaySound(SoundClip.RopeStumble);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.RolledRope));
			} else if (other.name.Contains("Puddle")) {
				GameController.Instance.AudioController.PlaySound(SoundClip.Puddle);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Puddle));
				HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Puddle));
			} else {
				GameController.Instance.AudioController.PlaySound(SoundClip.BananaSlip);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Banana));
				HOFController.instance.SendInfo(
					new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Banana));
			}

			Slip();
			break;

		case "Obstacle_Burger":
		case "Obstacle_PianoKeys":
		case "Obstacle_Walkable":
			switch (bodyPart) {
			case PlayerCollisionResponder.BodyPart.Feet:
				groundedTimer = groundTime;
				// Walking only starts when not rising fast; for example with JumpPower 13, above
				// 9.75 upward the player is still treated as jumping through.
				if (GetVelocity().y <= JumpPower * 0.75f) {
					Walk(true);
				}
				OnTopOf(other.gameObject);

				if (other.CompareTag("Obstacle_Burger")) {
					other.GetComponent<Burger>().OnTriggerEnter2D(myCollider);

					if (SpriteController.Instance.GetBurgerVariation() == SpriteController.BurgerVariantionType.Burger ||
						SpriteController.Instance.GetBurgerVariation() == SpriteController.BurgerVariantionType.Pizza) {
						burgerWalk = true;
					} else {
						burgerWalk = false;
					}
				} else if (other.CompareTag("Obstacle_PianoKeys")) {
					other.GetComponent<Piano>().Hit(myCollider);
					burgerWalk = false;
				} else {
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Scaffold));
					burgerWalk = false;
				}

				// Delay the double jump with reactions greater than the
				// scaffoldJumpTollerance time constant
				if (lastJumpTry > Time.time - scaffoldJumpTollerance) {
					if (!playerDead && !isSliding || !playerDead && slipFromStage) {
						FirstJump(); 
					}
				}
				break;
			case PlayerCollisionResponder.BodyPart.Head:
				BumpHead();
				break;
			case PlayerCollisionResponder.BodyPart.Body:
				Crash(tag, other);
				if (GameController.Instance.ScrollController.useAttic) {
					if (other.transform.name.Contains("Scaffold")) {
						GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold);
					} else {
						GameController.Instance.AudioController.PlaySound(SoundClip.DeathSpeaker);
					}
				}
				break;
			}
			break;

		case "Obstacle_GuitarNeck":
			switch (bodyPart) {
			case PlayerCollisionResponder.BodyPart.Feet:
				groundedTimer = groundTime;

				if (GetVelocity().y <= JumpPower * 0.75f) {
					Walk(true);
				}

				OnTopOf(other.gameObject);
				if (SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck) {
					CancelInvoke("StopGuitar");
					AudioController.Instance.guitarScrape = true;
					GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 1, 0.1f);
					GameController.Instance.AudioController.PlaySound(SoundClip.GuitarScrape);
				}
				break;
			case PlayerCollisionResponder.BodyPart.Head:
				BumpHead();
				break;
			}
			break;

		case "Obstacle_Soundbox":
			Crash(tag);
			break;
		case "Obstacle_Thrown":
			Crash(tag, other);
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Thrown));
			break;
		case "Obstacle_Electro":
			if (GameController.Instance.ScrollController.useAttic) {
				LoseCoins(15);
				AudioController.Instance.PlaySound(SoundClip.DeathElectro, volume:0.85f);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ElectricCable));
			}

			Crash(tag);
			break;
		case "Obstacle_Gap":
			Crash(tag);
			break;
		case "Obstacle_Fire":
			if (GameController.Instance.ScrollController.useAttic) {
				LoseCoins(15);
				AudioController.Instance.PlaySound(SoundClip.DeathPyro, volume:0.85f);
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Volcano));
			}
			Crash(tag);
			break;
		case "TNT":
		case "Obstacle_Bomb":
			Crash(tag, other);
			break;

		case "Obstacle_NoWalk":
			if (bodyPart == PlayerCollisionResponder.BodyPart.Feet || bodyPart == PlayerCollisionResponder.BodyPart.Body) {
				Crash(tag, other);
			} else if (bodyPart == PlayerCollisionResponder.BodyPart.Head) {
				BumpHead();
			}
			break;

		case "Obstacle_Bounce":
			Jump(false);
			break;
		case "Obstacle_Drum":
			if (bodyPart == PlayerCollisionResponder.BodyPart.Feet) {
				if (drumCooldown < 0) {
					GameController.Instance.AudioController.PlaySound(SoundClip.JumpDrum);
					MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Drum));

					// Make the attic drums copntrollable
					if (other.transform.parent != null) {
						var animator = other.gameObject.transform.parent.GetComponent<Animator>();
						animator.SetTrigger("TriggerJump");
					}
					Jump(false);
					drumCooldown = 0.4f;
				}
			} else if (IsInvincible()) {
				Crash(tag, other);
			}
			break;

		case "Obstacle_BounceToAttic":
			// Jump up to Attic
			if (bodyPart == PlayerCollisionResponder.BodyPart.Feet && atticReviveCooldown <= 0f) {
				StopInvincible();
				// The force is chosen from the current height so the jump aims for the same attic
				// height from any start point.
				Jump(false, 31 - myTransform.position.y);
				GameController.Instance.AudioController.PlaySound(SoundClip.JumpSoundbox);
				jumpCooldown = 1.75f;
				SetGravityScale(origGravityScale);
				if (other != null) {
					other.GetComponent<SoundBoxCollider>().OnTriggerEnter2D(myCollider);
				}
				GameController.Instance.ScrollController.SwitchStage();
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.AtticBox));
			} else if (IsInvincible()){
				// While invincible, a hit not from the feet (or during the revive cooldown) knocks
				// the box's grandparent away instead.
				var shockWave = other.gameObject.transform.parent.parent.gameObject.AddComponent<ObjectSmashAway>();
				shockWave.SmashAway(other.transform.position.y, 15);
			}
			break;

		case "Obstacle_Dynamite":
			if (other.GetComponent<ObstacleDynamite>() != null) {
				other.GetComponent<ObstacleDynamite>().Explode(true);
			}
			break;

		case "SecurityGuy":
			// The guard's collider is turned off first so the guard can only catch or be dodged
			// once.
			other.GetComponent<BoxCollider2D>().enabled = false;

			if (!ShieldUsed() && !isInvincible) {
				other.GetComponent<SecurityGuy>().Catch();
				GameController.Instance.ScrollController.SetScrollSpeed(0f, false);
				SetVelocity(Vector2.zero);
				FreezeVelocity(true, false);
				playerDead = true;
				Crash(tag);
			}
			break;

		case "Obstacle_Crowd":
			if (!swim) {
				if (GetVelocity().y < 0f) {
					Swim(true);
				}
			}
			CollisionStay(bodyPart, other);
			break;

		case "BouncingBall":
			if(bodyPart == PlayerCollisionResponder.BodyPart.Feet) {
				Jump(false);
			}
			break;

		case "Obstacle_Cactus":
			if (bodyPart != PlayerCollisionResponder.BodyPart.Feet) {
				Crash(tag, other);
			} else if(!ShieldUsed()){
				animator.SetTrigger("TriggerDeathNoWalk");
				GameController.Instance.ScrollController.SetScrollSpeed(0f);
				GameController.Instance.AudioController.PlaySound(SoundClip.Glass);
				SetVelocityY(0);
				fallDown = true;
				playerDead = true;
				// A feet landing on a cactus dies here directly, without going through Crash.
				causeOfDeath = tag;
				StartCoroutine(OpenGameOverPanels());
			}

			break;
		case "Icicles":
			BumpHead();
			LoseCoins(5);
			break;
		}
	}

	/// <summary>
	/// Checks if player should die or not because of last crash did use the shield
	/// </summary>
	/// <returns>True if player didn't die</returns>
	private bool ShieldUsed() {
		if (stateSwitcher.HasShieldLayer()) {
			stateSwitcher.DecreaseShieldLayer();
			stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Default, true);
			SetInvincible();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called when player is stuck to something
	/// </summary>
	/// <param name="bodyPart">The body part player collided from (if needed)</param>
	/// <param name="other">The object player is stuck into</param>
	public override void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null) {

		// A dead player still bounces on the crowd so the body keeps riding it.
		if (playerDead) {
			if (other.CompareTag("Obstacle_Crowd") && bodyPart == PlayerCollisionResponder.BodyPart.Body) {
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Elastic));
				isSliding = false;
				ElasticEffect(other.transform);
			}
			return;
		}

		// Colision with Crowd is turning off (if the player comeback to the
		// stage because of use the double jump before touching the endl of 
		//the stog "PlayerSlipTimes > 0)
		if (other.CompareTag("Obstacle_Crowd") && bodyPart == PlayerCollisionResponder.BodyPart.Body) {
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Elastic));
			isSliding = false;
			ElasticEffect(other.transform);
		}else if ((other.CompareTag("Obstacle_Walkable") 
			|| other.CompareTag("Obstacle_GuitarNeck") 
			|| other.CompareTag("Obstacle_PianoKeys")) 
			&& GameController.Instance.ScrollController.GetScrollSpeed() > 0f
			&& bodyPart == PlayerCollisionResponder.BodyPart.Feet
			) {
			
			OnTopOf(other.gameObject);
				if (other.gameObject.name.Contains ("PianoCollider") == true) 
			{
				
				switch (bodyPart)
				{
				case PlayerCollisionResponder.BodyPart.Feet:
					groundedTimer = 0.3f;
					if (GetVelocity().y <= JumpPower * 0.75f) {
						Walk(true);
					}
					OnTopOf(other.gameObject);
					GameController.Instance.AudioController.PlayPianoSound(SoundClip.PianoKey);
					break;
				case PlayerCollisionResponder.BodyPart.Head:
					BumpHead();
					break;
				case PlayerCollisionResponder.BodyPart.Body:
					if (tag == "Obstacle_Walkable")
					{
						Crash(tag, other);
					}	
					break;
				}

			}

				if (GetVelocity().y <= JumpPower * 0.75f) {
					Walk(true);
				}

			if (!isSliding) {
					slipFromStage = false;
				}

				// Make sure player is always visible, and crash if he's out of screen
				if (transform.position.x < ScreenInfo.cameraLeft) {
					if (!isInvincible) {
						SetInvincible();
					}
					Crash(tag, other);
				}
			}
	}

	/// <summary>
	/// Called when player is not colliding anymore to some objects
	/// </summary>
	/// <param name="tag">The last object's tag player touched</param>
	/// <param name="bodyPart">The body part player stopped to collides as far as crashing method is concerned</param>
	/// <param name="other">The object player is not colliding anymore</param>
	public override void CollisionExit(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Body, Collider2D other = null) {
		switch (tag) {
			case "Obstacle_Crowd":
				Swim(false);
				break;
			case "Obstacle_Walkable":
			case "Obstacle_PianoKeys":
				Walk(false);
				break;
			case "Obstacle_GuitarNeck":
				if (SpriteController.Instance.GetGuitarVariation() == SpriteController.GuitarVariantionType.GuitarNeck) {
					GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 0, 0.6f);
				}
				Walk(false);
				break;
		}
	}

	/// <summary>
	/// Bounce Effect on crowd
	/// </summary>
	/// <param name="other">Speaker transform</param>
	private void ElasticEffect(Transform other) {
		// The bounce target is set while falling, mostly 3.5 and three times in ten up to 5; the
		// speed eases toward a tenth... toward impact/5 plus target, for example falling at 10
		// with target 3.5 aims at 5.5.
		if (GetVelocity().y <= 0) {
				elasticImpact = Math.Abs(GetVelocity().y);
				if (UnityEngine.Random.value > 0.7) {
					elasticTargetY = UnityEngine.Random.Range(3.5f, 5f);
				} else {
					elasticTargetY = 3.5f;
				}

			float totalVelocity = elasticImpact / 5f + elasticTargetY;
			float newVelocity = Mathf.Lerp(GetVelocity().y, totalVelocity, 10 * Time.deltaTime);
			// While the eased speed is still downward it is used; once it crosses zero the full
			// target speed is applied at once.
			SetVelocityY(newVelocity < 0f ? newVelocity : totalVelocity);
		}
		// Riding the crowd keeps the jump grace time at one second.
		groundedTimer = 1f;
	}
}
