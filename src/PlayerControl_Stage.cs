/*
 * Player for the stage intro. It holds its position, with no pull toward default x, until
 * StartRunning starts the game and fires the stage end animation. When that exit state finishes,
 * it leaves the Smash power-up state and restores the scroll speed. Feet contacts with
 * Obstacle_Walkable are recorded on the PlayerCollisionResponder.
 */
using UnityEngine;

public abstract class PlayerControl_Stage : PlayerControl {
	protected bool endAnimationIsInitiated = false;

    /// <summary>
    /// Must name the animator state that ends the intro. WatchForEndAnimationEnding waits for this
    /// state to reach normalized time 1.
    /// </summary>
    [SerializeField] protected string ExitAnimStateName = "[Required] Exit Anim. State's Name";
	private PlayerCollisionResponder collisionResponder;

    public bool smashGuitar = false;

	protected override void Awake() {
		base.Awake();

		collisionResponder = GetComponent<PlayerCollisionResponder>();
	}

	protected override void Update () {
		base.Update();
		
		//If the end animation is initiated then watch for the end of the animation
		if (endAnimationIsInitiated == true) {
			WatchForEndAnimationEnding();
		}
	}

	public void StartRunning () {
	    // The call is ignored once the intro is ending or the player is dead, so repeated calls
	    // start it only once.
	    if (endAnimationIsInitiated || playerDead)
	        return;

        // Starts only in the Game state and only when analyticsEnabled isn't -1.
        if (GameController.Instance.State() == GameController.GameState.Game
            && GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled != -1) {
	        GameController.Instance.SetGameStarted(true);
	        InitiateEndAnimation();
	    }
	}

	protected override void Init () {
		base.Init();

		// Keeps the player where it stands during the intro instead of pulling it to the default
		// x.
		forceToDefaultPos = false;

		endAnimationIsInitiated = false;
		smashGuitar = false;
	}

	protected override void Cleanup () {
		base.Cleanup();
	}

	private void InitiateEndAnimation () {
		smashGuitar = true;
		animator.SetTrigger("TriggerStageEnd");

		endAnimationIsInitiated = true;
	}

	private void WatchForEndAnimationEnding () {
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		
		if (stateInfo.normalizedTime >= 1 &&
		    stateInfo.IsName(ExitAnimStateName)){
			stateSwitcher.ExitPowerup(StateSwitcher.PowerUps.Smash);

		    float sc = GameController.Instance.ScrollController.startSpeed;

		    // A start speed below 1 is replaced by 10, so the level always scrolls after the
		    // intro.
		    if (sc < 1)
		        sc = 10;

            GameController.Instance.ScrollController.SetScrollSpeed(sc);
		}
	}

	/// <summary>
	/// Only feet contacts with Obstacle_Walkable are handled. Other tags and body parts are
	/// ignored.
	/// </summary>
	public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.None, Collider2D other = null) {
		switch (tag) {
			case "Obstacle_Walkable" :
				if (bodyPart == PlayerCollisionResponder.BodyPart.Feet)
					collisionResponder.walkableObject = other.gameObject;

				break;
		}
	}
}
