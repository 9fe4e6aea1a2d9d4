/*
 * Base for timed power-ups. Each Update counts down from the upgrade-dependent duration and fires
 * the end animation once when time runs out. It then waits for the exit state to finish, reports a
 * timeout to MissionController and leaves through StateSwitcher.
 */
using UnityEngine;

public abstract class PlayerControl_Powerup : PlayerControl {
	protected float startTime;
	[SerializeField] protected string ExitAnimStateName;
	protected bool endAnimationIsInitiated = false;
    protected StateSwitcher.PowerUps powerUp;
	[SerializeField] private GameController.Upgradeable UpgradeableType;
    [HideInInspector] public float timeLeft;
	protected float PowerupDuration = -1;

	protected override void Update () {
		base.Update();

		// Time elapsed since Init is subtracted from the duration. A duration of 8, enabled 5 s
		// ago, gives 3.
		timeLeft = PowerupDuration - (Time.time - startTime);

		if (timeLeft <= 0
		&& endAnimationIsInitiated == false) {
			InitiateEndAnimation();
		}
		
		if (endAnimationIsInitiated == true) {
			WatchForEndAnimationEnding();
		}
	}

	protected override void Init () {
		base.Init();

		startTime	= Time.time;

		endAnimationIsInitiated = false;

		timeLeft = PowerupDuration;
		// The duration is read from the current upgrade level each time the power-up is enabled.
		PowerupDuration = GameController.Instance.GetUpgradeValue(UpgradeableType);

		// Clears a trigger left set by an earlier run, so the end animation doesn't start straight
		// away.
		animator.ResetTrigger("TriggerPowerupEnd");
	}

	private void SetUpgradeLevel(int level) {
		
	}
	
	protected override void Cleanup () {
		animator.ResetTrigger("TriggerPowerupEnd");

		base.Cleanup();
	}

	public float TimeLeft() {
		return timeLeft;
	}
	
	public string TimeLeftAsString() {
		// Shows whole seconds and hundredths, clamped at 0. 3.456 gives "3:46", and negative time
		// gives "0:0".
		float seconds = Mathf.Max(0, Mathf.Floor(timeLeft));
		float milliSeconds = Mathf.Max(0, (timeLeft - seconds) * 100);
		string timeAsString = seconds + ":" + Mathf.RoundToInt(milliSeconds);

		return timeAsString;
	}

	protected virtual void InitiateEndAnimation() {
		// With no exit state name no trigger is fired, and WatchForEndAnimationEnding then
		// exits without waiting for a state.
		if (ExitAnimStateName.Length > 0) {
			animator.SetTrigger("TriggerPowerupEnd");
		}

		endAnimationIsInitiated = true;
	}

	protected virtual void WatchForEndAnimationEnding() {
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		
		// The power-up is finished once the named exit state is playing and has reached normalized
		// time 1.
		if (ExitAnimStateName.Length == 0 ||
		    (stateInfo.normalizedTime >= 1 &&
		    stateInfo.IsName(ExitAnimStateName))){
            MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo(this.powerUp));
		    stateSwitcher.ExitPowerup(powerUp);	
		}
	}

	protected virtual void ExitPowerup() {
        MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo(this.powerUp));
		// Unlike LosePowerup, this reports a timeout and passes false as the last
		// StateSwitcher.ExitPowerup flag.
		stateSwitcher.ExitPowerup(powerUp, true, false);
	}

	protected void LosePowerup() {
		MissionController.instance.SendInfo(new MissionInfo.MissionLosePowerupInfo(this.powerUp));
		stateSwitcher.ExitPowerup(powerUp, true, true);
	}
}
