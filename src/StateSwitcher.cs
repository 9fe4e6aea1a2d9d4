/*
 * Switches the player between movement modes and keeps timed pickups and the shield visual. Each
 * mode is a PlayerControl component on the same object, looked up by the enum's integer value, and
 * GetPowerup is the single entry point. GetPowerup disables every control, enables the chosen one,
 * carries the velocity over and drives the animator, shockwave, pattern handler and HOF reporting.
 * Magnet and DoubleCoin are timed gadgets that run alongside the active mode: they are kept in a
 * list that Update counts down, and they never change the current control. Shield rings are only a
 * counter plus a visual that is created the first time the count is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateSwitcher : MonoBehaviour 
{	
	/// <summary>
	/// The integer value of each entry is the key into playerControls and the value written to the
	/// animator's CurrentPowerupID parameter.
	/// </summary>
	public enum PowerUps {Default, Balloon, Boat, Boost, Surfing, Smash, Magnet, DoubleCoin, LevelEnd, Stone, SimpleShield, DoubleShield, RandomPowerUp, RandomGadget, Snail, Hover, FallingTombstone};

	string[] powerupClipNames;
	/// <summary>
	/// Powerups whose collect sound PlayPowerupSound skips.
	/// </summary>
	List<PowerUps> excludedClips = new List<PowerUps>();

	Animator animator;

	/// <summary>
	/// Keyed by (int)PowerUps; only modes with a registered component can become the current
	/// control.
	/// </summary>
	Dictionary<int, PlayerControl> playerControls = new Dictionary<int, PlayerControl>();
	PlayerControl currentPlayerControl;

	[SerializeField] public Transform Head;

	/// <summary>
	/// Always a key of playerControls, because it is only assigned from a value that was just
	/// looked up there.
	/// </summary>
	public int currentPowerupID;

	/// <summary>
	/// Pickups routed to GetGadget instead of switching the control; RandomGadget is included so
	/// IsGadget treats it as a gadget too.
	/// </summary>
	List<PowerUps> gadgetIds = new List<PowerUps>()
	{
		PowerUps.Magnet,
		PowerUps.DoubleCoin,
		PowerUps.RandomGadget
	};
	/// <summary>
	/// Active timed gadgets, at most one entry per powerup, since GetGadget refreshes an existing
	/// entry instead of adding another.
	/// </summary>
	List<GadgetInfo> gadgets = new List<GadgetInfo>();
	GameObject magnetEffect;
	/// <summary>
	/// Kept in step with the gadgets list by GetGadget and RemoveGadget, and read by HasGadget
	/// instead of searching the list.
	/// </summary>
	bool hasMagnet = false;
	bool hasDoubleCoin = false;
	ShieldEffect shieldEffect;
	/// <summary>
	/// Can drop below zero through DecreaseShieldLayer; HasShieldLayer treats any value up to zero
	/// as no shield.
	/// </summary>
	int shieldLayers = 0;
	ScrollController sController;

	void Start()
	{
		animator =  GameObject.Find("Player_Rig").GetComponent<Animator>();

		playerControls[0] = GetComponent<PlayerControl_Default>();
		playerControls[1] = GetComponent<PlayerControl_Balloon>();
		playerControls[2] = GetComponent<PlayerControl_Boat>();
		playerControls[3] = GetComponent<PlayerControl_Boost>();
		playerControls[4] = GetComponent<PlayerControl_Surfboard>();
		playerControls[5] = GetComponent<PlayerControl_SmashGuitar>();
		playerControls[8] = GetComponent<PlayerControl_LevelEnd>();
		playerControls[9] = GetComponent<PlayerControl_Stone>();

		// currentPlayerControl must be set before GetPowerup, which reads its velocity to pass on
		// to the next control.
		currentPowerupID = 5;
		currentPlayerControl = playerControls[currentPowerupID];
	
		powerupClipNames = Enum.GetNames(typeof(PowerUps));
		powerupClipNames[2] = "BoatInflate";
		
		// Added before the GetPowerup call below so the sound check there already sees it.
		excludedClips.Add(PowerUps.Smash);
		this.GetPowerup(PowerUps.Smash);

	    magnetEffect = (GameObject)Instantiate(Resources.Load("Powerups/Magnet01_Pivot"));
		magnetEffect.transform.parent = Head;
		magnetEffect.transform.localPosition = new Vector3(0,-0.15f,0f);
		magnetEffect.SetActive(false);

		sController = GameController.Instance.ScrollController;
	}

	/// <summary>
	/// Returns the player to the Smash mode, clears its rotation, drops every gadget and sets the
	/// shield to zero, which also creates the shield visual if it is missing.
	/// </summary>
	public void Reset()
	{
		GetPowerup(PowerUps.Smash);
		this.transform.localEulerAngles = Vector3.zero;
		this.transform.Find("Player_Rig_Pivot").localEulerAngles = Vector3.zero;
		// Each RemoveGadget call removes the first entry, because that entry's powerup is found in
		// the list, so the loop ends once the list is empty.
		while (gadgets.Count > 0)
		{
			RemoveGadget(gadgets[0].powerup);
		}
		SetShieldLayers(0);
	}

	/// <summary>
	/// Steps to the next registered mode after the current one, wrapping around and skipping Smash
	/// and LevelEnd. With keys [0,1,2,3,4,5,8,9] and current 4, it tries 5 (skipped), then 8
	/// (skipped), and picks 9; from 9 it wraps to 0.
	/// </summary>
	public void NextPowerup()
	{
		List<int> controlIds = new List<int>(playerControls.Keys);
		int index = controlIds.IndexOf(currentPowerupID);
		do {
			index = (index + 1) % controlIds.Count;
		}
		while(
			controlIds[index] == (int)PowerUps.Smash
			|| controlIds[index] == (int)PowerUps.LevelEnd
			);
		GetPowerup((PowerUps)controlIds[index]);
	}

	public string GetPowerupName()
	{
		// For example PlayerControl_Surfboard gives "Surfboard", so the result follows the
		// component's class name, not the enum name.
		return currentPlayerControl.GetType().Name.Replace("PlayerControl_", string.Empty);
	}

	public string GetTimeLeftString()
	{
		// Every other mode's control is cast to PlayerControl_Powerup, so any new timed mode must
		// derive from it.
		if(currentPowerupID == (int)PowerUps.Default || currentPowerupID == (int)PowerUps.Smash)
		{
			return "-:-";
		}
        else
		{
			PlayerControl_Powerup thisControl = (PlayerControl_Powerup)currentPlayerControl;
			return thisControl.TimeLeftAsString();
		}
	}

	/// <summary>
	/// Switches back to Default, then makes the player invincible unless the mode being left is
	/// Smash and startInvincible is false. The optional shockwave is spawned at the left camera
	/// edge plus the scroll offset with powerup 0. The HOF distance reports mirror the ones
	/// GetPowerup sends on entry, with false in place of true.
	/// </summary>
	public void ExitPowerup(PowerUps lastPowerUp, bool startInvincible = false, bool doShockwave = false)
	{
		if (lastPowerUp == PowerUps.Surfing)
		{
			GameController.Instance.AudioController.FadeSound(SoundClip.SurfboardCheer,0f, 0.5f);
		}
		if(doShockwave)
		{
			GameObject shWave = AssetLoaderSDL.Instance.GetAsset(1073);
			shWave.transform.position = new Vector3(ScreenInfo.cameraLeft + sController.GetGameOffset() ,3.5f,0f);
			shWave.GetComponent<ShockWave>().collectCoins = true;
			shWave.GetComponent<ShockWave>().powerup = 0;
		}
		GetPowerup(PowerUps.Default);

		// SetInvincible only acts on the Default control, so it must run after the switch above.
		if (startInvincible || lastPowerUp != PowerUps.Smash)
		{
			SetInvincible();
		}

		switch (lastPowerUp)
		{
			case PowerUps.Boat:
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Boat, false, sController.GetMetersF()));
				break;
			case PowerUps.Boost:
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Boost, false, sController.GetMetersF()));
				break;
			case PowerUps.Balloon:
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Balloon, false, sController.GetMetersF()));
				break;
			case PowerUps.Surfing:
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Surfing, false, sController.GetMetersF()));
				break;
			case PowerUps.Stone:
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Stone, false, sController.GetMetersF()));
				break;
		}
	}

	/// <summary>
	/// Does nothing unless Default is the active control.
	/// </summary>
	public void SetInvincible()
	{
		if(currentPlayerControl is PlayerControl_Default)
		{
			PlayerControl_Default thisControl = (PlayerControl_Default)currentPlayerControl;
			thisControl.SetInvincible();
		}
	}

	public void SetVincible()
	{
		if(currentPlayerControl is PlayerControl_Default)
		{
			PlayerControl_Default thisControl = (PlayerControl_Default)currentPlayerControl;
			thisControl.SetVincible();
		}
	}

	/// <summary>
	/// False for every mode except Default.
	/// </summary>
	public bool IsInvincible()
	{
		if(currentPlayerControl is PlayerControl_Default)
		{
			PlayerControl_Default thisControl = (PlayerControl_Default)currentPlayerControl;
			return thisControl.IsInvincible();
		}
		return false;
	}

	/// <summary>
	/// Clears the matching flag even when the powerup has no list entry; removing an absent powerup
	/// is otherwise a no-op.
	/// </summary>
	public void RemoveGadget(PowerUps powerup)
	{
		switch (powerup)
		{
			case PowerUps.Magnet:
				MissionController.instance.SendInfo(new MissionInfo.MissionTimoutInfo (PowerUps.Magnet));
		        hasMagnet = false;
			    if (magnetEffect != null){
			        magnetEffect.GetComponent<MagnetEffect>().StopEffect();
				}
			    break;
			case PowerUps.DoubleCoin:
			    hasDoubleCoin = false;
			    break;
		}

		int outIndex = gadgets.FindIndex(x => x.powerup == powerup);

		if (outIndex != -1)
		{
			gadgets.RemoveAt(outIndex);
		}
	}

	/// <summary>
	/// Starts a gadget or refreshes its timer. A new Magnet or DoubleCoin gets its duration from
	/// the upgrade value, and that value is returned. A refresh resets the time to 30 seconds and
	/// returns 0, as does any other powerup.
	/// </summary>
	public float GetGadget(PowerUps powerup)
	{
		if (GameController.Instance.GetGameStarted()){
			switch (powerup){
				case PowerUps.Magnet:
					UIEffectsController.Instance.PlayEffect(galrerel.Language.Get("T_UPGRADES_OVERLAY_MAGNET"));
					break;
				case PowerUps.DoubleCoin:
					UIEffectsController.Instance.PlayEffect(galrerel.Language.Get("T_UPGRADES_OVERLAY_DOUBLECOINS"));
					break;
			}
		}
		
		int outIndex = gadgets.FindIndex(x => x.powerup == powerup);

		if (outIndex != -1)
		{
			gadgets[outIndex].time = 30f;
		}
		else
		{
			GadgetInfo newGadget = new GadgetInfo()
			{
				powerup = powerup,
		        time = 30f
			};
			gadgets.Add(newGadget);

			switch (powerup)
			{
				case PowerUps.Magnet:
					hasMagnet = true;
					// GadgetInfo is a class, so changing newGadget after Add also changes the
					// entry in the list.
					newGadget.time = GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Magnet);

					if (magnetEffect != null){
						magnetEffect.SetActive(true);
					}
					return newGadget.time;
				case PowerUps.DoubleCoin:
					hasDoubleCoin = true;
					newGadget.time = GameController.Instance.GetUpgradeValue(GameController.Upgradeable.DoubleCoin);
					GameController.Instance.AudioController.PlaySound(SoundClip.DoubleCoin);
					return newGadget.time;
			}
		}
		return 0;
	}

	/// <summary>
	/// Magnet and DoubleCoin are answered from their flags; anything else from the list.
	/// </summary>
	public bool HasGadget(PowerUps powerup)
	{
		if (powerup == PowerUps.Magnet)
		{
			return hasMagnet;
		}
		if (powerup == PowerUps.DoubleCoin)
		{
			return hasDoubleCoin;
		}

		return gadgets.FindIndex(x => x.powerup == powerup) != -1;
	}

	public bool HasMagnet()
	{
		return hasMagnet;
	}

	public bool HasDoubleCoin()
	{
		return hasDoubleCoin;
	}

	public bool IsGadget(PowerUps powerup)
	{
		return gadgetIds.Contains(powerup);
	}

	public void PlayPowerupSound(PowerUps desiredPowerup)
	{
	    if(!excludedClips.Contains(desiredPowerup)){
	        switch (desiredPowerup) 
	        {
    	        case PowerUps.Balloon:
					GameController.Instance.AudioController.PlaySound(SoundClip.BalloonCollect);
    	            break;
    	        case PowerUps.Boat:
					GameController.Instance.AudioController.PlaySound(SoundClip.BoatCollect);
    	            break;
    	        case PowerUps.Boost:
					GameController.Instance.AudioController.PlaySound(SoundClip.Boost);
    	            break;
    	        case PowerUps.DoubleCoin:
					GameController.Instance.AudioController.PlaySound(SoundClip.DoubleCoin);
    	            break;
    	        case PowerUps.Magnet:
					GameController.Instance.AudioController.PlaySound(SoundClip.Magnet);
    	            break;
    	        case PowerUps.Surfing:
					// The cheer is faded with 1f and 0.1f and then played; ExitPowerup fades it
					// with 0f and 0.5f.
					GameController.Instance.AudioController.FadeSound(SoundClip.SurfboardCheer,1f,0.1f);
					GameController.Instance.AudioController.PlaySound(SoundClip.SurfboardCheer);
    	            break;
    	    }
	    }
	}

	/// <summary>
	/// Random picks are resolved first, so sounds, mission info and every step after this use the
	/// concrete powerup. Random.Range with int bounds excludes the upper bound, so each of the five
	/// modes or two gadgets is equally likely. Any value that is neither a gadget nor a key of
	/// playerControls throws at the dictionary lookup.
	/// </summary>
	public void GetPowerup(PowerUps desiredPowerup, bool forceShockwave = false)
	{
		if (desiredPowerup.Equals(PowerUps.RandomPowerUp)){
			List<PowerUps> poss = new List<PowerUps>();
			poss.Add(PowerUps.Balloon);
			poss.Add(PowerUps.Boat);
			poss.Add(PowerUps.Boost);
			poss.Add(PowerUps.Surfing);
			poss.Add(PowerUps.Stone);
			desiredPowerup = poss[UnityEngine.Random.Range(0, poss.Count)];
		}

		if (desiredPowerup.Equals(PowerUps.RandomGadget))
		{
			List<PowerUps> poss = new List<PowerUps>();
			poss.Add(PowerUps.Magnet);
			poss.Add(PowerUps.DoubleCoin);
			desiredPowerup = poss[UnityEngine.Random.Range(0, poss.Count)];
		}

		PlayPowerupSound(desiredPowerup);
		MissionController.instance.SendInfo(new MissionInfo.MissionPowerupInfo (desiredPowerup));

		if(gadgetIds.Contains(desiredPowerup))
		{
			GetGadget(desiredPowerup);
		}
		else
		{
			// The velocity is read before the controls are disabled and is handed to the new
			// control, so motion carries across the switch.
			Vector2 vel = currentPlayerControl.GetVelocity();
			
			// Disabling every PlayerControl component, not only the current one, leaves exactly
			// one control enabled.
			foreach (PlayerControl control in GetComponents<PlayerControl>())
			{
				control.enabled = false;
			}

			currentPowerupID = (int)desiredPowerup;
			currentPlayerControl = playerControls[currentPowerupID];
			currentPlayerControl.SetVelocity(vel);
			currentPlayerControl.enabled = true;

			animator.SetInteger("CurrentPowerupID", currentPowerupID);
			animator.SetTrigger("TriggerPowerup");

			if (currentPlayerControl.doShockwave || forceShockwave)
			{
				GameObject shWave = AssetLoaderSDL.Instance.GetAsset(1073);
				shWave.transform.position = new Vector3(ScreenInfo.cameraLeft + sController.GetGameOffset() ,3.5f,0f);
				shWave.GetComponent<ShockWave>().collectCoins = true;
				shWave.GetComponent<ShockWave>().powerup = (int)desiredPowerup;
			}

			GameController.Instance.ScrollController.GetPatternHandler().SetPowerup(desiredPowerup);

			// currentPowerupID is 0 only when Default was requested, so this covers entering
			// Default or Smash.
			if (currentPowerupID == 0 || desiredPowerup == PowerUps.Smash)
			{
				transform.FindChild("Player_Rig_Pivot").FindChild("Player_Rig").GetComponent<Animator>().Play("Falling");
			}

			switch (desiredPowerup)
			{
				case PowerUps.Boat:
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Boat, true, sController.GetMetersF()));
					break;
				case PowerUps.Boost:
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Boost, true, sController.GetMetersF()));
					break;
				case PowerUps.Balloon:
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Balloon, true, sController.GetMetersF()));
					break;
				case PowerUps.Surfing:
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Surfing, true, sController.GetMetersF()));
					break;
				case PowerUps.Stone:
					HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Stone, true, sController.GetMetersF()));
					break;
			}
		}
	}

	/// <summary>
	/// The cast holds because the call above leaves the Default control active.
	/// </summary>
	public void StopRun()
	{
		if (currentPowerupID != 0) 
		{
			GetPowerup(PowerUps.Default);
		}

		PlayerControl_Default playerControl = (PlayerControl_Default)GetCurrentControl();
		playerControl.StopRun();
	}


	public void ForceAnimation(string clip)
	{
		animator.Play(clip);
	}

	/// <summary>
	/// Returns the text key, not translated text, and an empty string for powerups without a
	/// display name.
	/// </summary>
	public static string LocalizedPowerupName(StateSwitcher.PowerUps powerup)
	{
		switch (powerup)
		{
			case StateSwitcher.PowerUps.Balloon:
				return "T_UPGRADES_BALLOON";
			case StateSwitcher.PowerUps.Boat:
				return "T_UPGRADES_BOAT";
			case StateSwitcher.PowerUps.Boost:
				return "T_UPGRADES_BOOST";
			case StateSwitcher.PowerUps.DoubleCoin:
				return "T_UPGRADES_DOUBLECOINS";
			case StateSwitcher.PowerUps.Magnet:
				return "T_UPGRADES_MAGNET";
			case StateSwitcher.PowerUps.Surfing:
				return "T_UPGRADES_SURFBOARD";
			case StateSwitcher.PowerUps.Stone:
				return "T_UPGRADES_STONE";
		}
		return string.Empty;
	}


	/// <summary>
	/// Each frame subtracts the elapsed time from every gadget and removes any whose time has
	/// reached zero or below.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < gadgets.Count; i++)
		{
			GadgetInfo gadget = gadgets[i];
			gadget.time -= Time.deltaTime;

			if (gadget.time <= 0f)
			{
				RemoveGadget(gadget.powerup);
			}
		}
	}

	public PlayerControl GetCurrentControl()
	{
		return currentPlayerControl;
	}

	/// <summary>
	/// -1 means no timed mode: Default, or a control that is not a PlayerControl_Powerup.
	/// </summary>
	public float GetRemainingPowerupTime()
	{
		if (currentPowerupID == 0)
		{
			return -1f;
		}

		if (currentPlayerControl is PlayerControl_Powerup)
		{
			PlayerControl_Powerup thisControl = (PlayerControl_Powerup)currentPlayerControl;
			return thisControl.timeLeft;
		}
		return -1f;
	}

	/// <summary>
	/// On the first call the shield visual is created under Head with zero rings; afterwards only
	/// the ring count changes.
	/// </summary>
	public void SetShieldLayers(int amount)
	{
		if (shieldEffect == null)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("Powerups/Shield"));
			go.transform.parent = Head;
			go.transform.localPosition = new Vector3(0,-0.1f,-0.2f);
			go.transform.localScale = Vector3.one;
			shieldEffect = go.GetComponent<ShieldEffect>();
			shieldEffect.SetRings(0);
		}
		shieldLayers = amount;
		shieldEffect.SetRings(shieldLayers);
	}

	/// <summary>
	/// Needs the shield visual, so SetShieldLayers or Reset must have run first; the count has no
	/// lower bound.
	/// </summary>
	public void DecreaseShieldLayer()
	{
		shieldLayers--;
		shieldEffect.SetRings(shieldLayers);
	}

	public bool HasShieldLayer()
	{
		return shieldLayers > 0;
	}

	/// <summary>
	/// A class rather than a struct, so the time decrement in Update writes back into the list
	/// entry.
	/// </summary>
	private class GadgetInfo
	{
		public PowerUps powerup;
		public float time;
	}
}
