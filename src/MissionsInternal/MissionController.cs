/*
 * Keeps up to three active missions for the current level, built by cloning prototype Mission
 * subclasses that reflection finds on first initialization. InitMissions fills the slots straight
 * from a level's list and completes any that the level save marks as done. InitEndlessMissions
 * instead gives each slot a candidate list, rotates through it by growing priorities and restores
 * saved progress into the chosen mission. Update and SendInfo pass frames and game events only to
 * slots that are neither complete nor failed. The level save object fetched by the Init*Missions
 * calls is shared state that SaveMission, SelectNewMission and MissionCompleted read, so one of
 * those calls must come first. The rest of the file holds the XML-saved priority record, the event
 * message types and concrete missions that turn events into a percentage of a goal.
 */
using UnityEngine;
using System.Collections.Generic;

using MissionsInternal;

public class MissionController : MonoBehaviour {
	// Lists
	//
	private List<Mission> missionList;
	/// <summary>
	/// Three slots; the slot index is the id that SelectNewMission takes and also indexes
	/// endlessLevelMissions and, in endless levels, lData.missions.
	/// </summary>
	private Mission[] activeMissions;
	/// <summary>
	/// Pairs one database mission entry with its current rotation priority for endless levels.
	/// </summary>
	private class EndlessLevelMission{
		public DBLevelMissions mission;
		public float prio;

		public EndlessLevelMission(DBLevelMissions m, float prio){
			this.mission = m;
			this.prio = prio;
		}
	}
	/// <summary>
	/// One candidate list per slot, created lazily by InitEndlessMissions and reused across levels.
	/// </summary>
	private List<EndlessLevelMission>[] endlessLevelMissions = new List<EndlessLevelMission>[3];

	// Missioncontroller data
	//
	private LevelSaveData lData;
	private bool init = false;

	#region Singleton instantiation
	public static MissionController instance = null;
	/// <summary>
	/// The first instance becomes the global one and survives scene loads. Later duplicates destroy
	/// only this component, not their GameObject.
	/// </summary>
	public void Singleton() {
		StopAllCoroutines();
		if (instance == null) {
			instance = this;
			Init();
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}
	void Awake() {
		Singleton();
	}
	#endregion

	/// <summary>
	/// Builds the prototype list once; the flag lets the Init*Missions calls run it safely when
	/// Awake has not.
	/// </summary>
	void Init() {
		if (init)
			return;
		
		missionList = new List<Mission>();
		activeMissions = new Mission[3];
		
		AutoDiscoverMissions();
		init = true;
	}

	/// <summary>
	/// Frames are passed on only in the Game state and never while the tutorial runs, so timers
	/// such as Mission1's do not advance then.
	/// </summary>
	void Update() {
		// Update missions
		//
		if (GameController.Instance.State() == GameController.GameState.Game) {
			if (TutorialController.Instance.IsActive())
				return;

			for (int i = 0; i < activeMissions.Length; i++) {
				Mission m = activeMissions[i];
				if (m != null && !m.IsComplete() && !m.IsFailed())
					m.Update();
			}
		}
	}


	/*
	 * Prepare data for saving
	 */
	public void SetupFirstEndlessMissions(EndlessLevelMissionsWrapper[] missions, ref LevelSaveData lData) {

		// Writes into the passed save object, not the lData field. Each slot gets a fresh,
		// available save item keyed to its first candidate's ID, so lData.missions must already
		// hold at least missions.Length entries.
		for (int j = 0; j < missions.Length; j++) 
			lData.missions[j] = GetNewSaveItem(missions[j].missions[0].missionID);
	
	}

	/*
	 * Start missions for endless level
	 */
	public void InitEndlessMissions(EndlessLevelMissionsWrapper[] missions) {

		// Init mission controller manually if level is loaded manually
		//
		if (!init)
			Init();

		for(int i = 0; i < missions.Length; i++) {


			if (endlessLevelMissions[i] == null)
				endlessLevelMissions[i] = new List<EndlessLevelMission>();
		

			// Clearing drops the previous level's candidates. Entries with missionID <= 0 are
			// skipped. Each kept entry starts at prioritySteps times a random factor between 0.5
			// and 2.5, e.g. steps 4 gives 2 to 10, so the first pick varies between runs.
			endlessLevelMissions[i].Clear();

			// Validate mission
			//
			for(int j = 0; j < missions[i].missions.Count; j++) 
				if (missions[i].missions[j].missionID > 0)
					endlessLevelMissions[i].Add(new EndlessLevelMission(missions[i].missions[j],missions[i].missions[j].prioritySteps * Random.Range(0.5f,2.5f)));
			

		}

		
		// Must be fetched before the loop, because SelectNewMission and PickMission both read
		// lData.
		lData = GameController.Instance.GetCurrentLevelData();




		for(int i = 0; i < missions.Length; i++) {

			
			// Check for new, validate old
			//
			if (lData.missions[i].priority.missionID == 0 || lData.missions[i].progression == null) {
				// An ID of 0 or a null progression means the slot has nothing to resume, so
				// rotation picks a mission and writes a new save item for it.
				SelectNewMission(i);
			} else {
				// Selected specific mission
				int idx = missions[i].missions.FindIndex( x => x.missionID == lData.missions[i].priority.missionID);
				
				// Pick mission to load
				//
				activeMissions[i] = PickMission(missions[i].missions[idx].missionID, missions[i].missions[idx].xValue);
				// The resumed mission's rotation priority is zeroed, as if it had just been
				// picked, so it is not chosen again right away.
				endlessLevelMissions[i].Find(x => x.mission.missionID == activeMissions[i].GetID()).prio = 0;
				
				List<object> objects = new List<object>();
				List<object> savedProgression = lData.missions[i].progression;
				
				
				// Convert objects into missions
				//
				if (savedProgression != null ) {
					// The copy keeps RemoveAt from altering the saved list. Element 0 is the
					// overall progress float that SaveMission prepends, and the rest is
					// mission-specific state.
					objects = new List<object>(savedProgression);
					if (objects.Count > 0) {
						activeMissions[i].SetProgress((float)objects[0],true);
						objects.RemoveAt(0);
					}
				}
				
				// Load receives the state list without the leading progress value.
				activeMissions[i].Load(objects);
			}


		}


	}

	/*
	 * Start missions
	 */
	public void InitMissions(List<DBLevelMissions> missions) {

		// Init mission controller manually if level is loaded manually
		//
		if (!init)
			Init();
		
		lData = GameController.Instance.GetCurrentLevelData();

		// Clearing keeps a previous level's missions from lingering when this level lists fewer
		// than three; missions.Count must not exceed three.
		System.Array.Clear(activeMissions, 0, activeMissions.Length);

		for(int i = 0; i < missions.Count; i++) {

			activeMissions[i] = PickMission(missions[i].missionID, missions[i].xValue);

			int idx = lData.missions.FindIndex(x => x.GetID() == missions[i].missionID);
			
			// A mission with no save entry stays active but is never pre-completed.
			if (idx == -1)
				continue;
			
			// Availability false in the level save means the mission was already completed on this
			// level, so it shows as completed at once. PickMission returns null for an unknown ID,
			// hence the null check.
			if (activeMissions[i] != null && !(lData.missions[idx].priority.availability)) {
				activeMissions[i].CompleteMission();
			}


		}

	}

	
	public void Load() {
	
	
	}

	/// <summary>
	/// Unlike Update, this is not gated by game state or tutorial, so events arriving at any time
	/// reach active missions.
	/// </summary>
	public void SendInfo(MissionInformation info) {
		// Send info to active missions
		foreach (Mission m in activeMissions) {
			if (m != null && !m.IsComplete() && !m.IsFailed())
				m.SendInfo(info);
		}

	}

	// Get list of all active missions
	public List<Mission> GetActiveMissions() {
		// A new list over the slots, null slots included. Reordering it leaves the slots alone,
		// but the Mission objects are shared.
		return new List<Mission>(activeMissions);
	}

	
	/// <summary>
	/// Progress is saved here, but the missions are left running until Reset is called.
	/// </summary>
	public void GameEnded() {
		//
		// SAVE current missions
		//
		for (int i = 0; i < activeMissions.Length; i++) {
			if (activeMissions[i] != null) {
				SaveMission(activeMissions[i]);
			}
		}

		// Save but don't reset
		// Reset will reset it in the controller
	}
	
	/// <summary>
	/// Only endless levels persist progression, laid out as [progress, ...mission.Save()]. The
	/// mission's ID must exist in lData.missions, or the index of -1 throws.
	/// </summary>
	public void SaveMission(Mission mission) {
		// Save progression
		if (GameController.Instance.IsEndlessLevel()) {
			int idx = lData.missions.FindIndex(x => x.GetID() == mission.GetID());
			lData.missions[idx].progression = mission.Save();
			lData.missions[idx].progression.Insert(0,mission.GetProgress());
		}
	}
	
	// Reset missions
	//
	public void Reset() {
		//
		// Get missions active and reset them
		//
		for (int i = 0; i < activeMissions.Length; i++) {
			if (activeMissions[i] != null) {
				activeMissions[i].Reset();
			}
		}
	}

	/// <summary>
	/// In normal levels, completed means availability is false in the save entry. Endless levels
	/// always report false.
	/// </summary>
	public bool MissionCompleted(int id) {
		// Not for endless levels
		if (!GameController.Instance.IsEndlessLevel()) {
			int idx = lData.missions.FindIndex(x => x.GetID() == id);
			return !(lData.missions[idx].priority.availability);
		}
		return false;
	}
	
	/// <summary>
	/// Clearing availability makes the next InitMissions complete this mission on load.
	/// Achievements receive the ID as a float.
	/// </summary>
	public void MarkAsCompleted(int id) {
		//
		// Used for ending missions early for territory challenges
		if (!GameController.Instance.IsEndlessLevel()) {
			int idx = lData.missions.FindIndex(x => x.GetID() == id);
			lData.missions[idx].priority.availability = false;
			
			AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.MissionCompleted,(float)id));
		}
	}

	/// <summary>
	/// The mission is cleared before it is saved, so the save reflects the cleared state. The
	/// slot's save item is then replaced by a fresh, available one keyed to the new mission's ID.
	/// </summary>
	public Mission SelectNewMission(int id) {
		// Select new mission and mark old mission completed
		
		if(activeMissions[id] != null) {
			activeMissions[id].ClearMission();
			
			// Save the mission that is being deselected
			SaveMission(activeMissions[id]);
		}
		
		
		// Pick new mission

		activeMissions[id] = PickNewMission(id);
		
		// Re-evaluate save format
		lData.missions[id] = GetNewSaveItem(activeMissions[id].GetID());

		return activeMissions[id];
	}

	/// <summary>
	/// The highest priority wins with a strict comparison, so ties keep the earliest entry, and if
	/// every priority is 0 or less, index 0 is used. Then every candidate grows by its steps and
	/// the winner drops to 0. Example: priorities [3,5,5] with steps [2,1,1] picks index 1 and
	/// leaves [5,0,6], so index 2 comes next. The list must not be empty.
	/// </summary>
	private Mission PickNewMission(int id) {

		int idx = 0;
		float highestPrio = 0;
		for(int i = 0; i < endlessLevelMissions[id].Count; i++) {

			if(endlessLevelMissions[id][i].prio > highestPrio) {
				idx = i;
				highestPrio = endlessLevelMissions[id][i].prio;
			}

		}

		// Give missions higher prios
		foreach (EndlessLevelMission m in endlessLevelMissions[id]) {
			m.prio = m.prio + m.mission.prioritySteps;
		}

		// Selected mission gets 0 prio
		endlessLevelMissions[id][idx].prio = 0;

		return PickMission(endlessLevelMissions[id][idx].mission.missionID, endlessLevelMissions[id][idx].mission.xValue);

	}

	/// <summary>
	/// Fresh entry: available, with an empty progression list.
	/// </summary>
	private MissionSaveData.MissionSaveItem GetNewSaveItem(int id) {
		MissionSaveData.MissionSaveItem item = new MissionSaveData.MissionSaveItem();
		item.progression = new List<object>();
		item.priority = new MissionPriority();
		item.priority.availability = true;
		item.priority.missionID = id;
		return item;
	}

	/// <summary>
	/// Returns null for an unknown ID. Otherwise it returns a clone of the prototype, so every
	/// activation has its own state. Saved progress is applied only once lData is set, and Init
	/// runs last with forceX as the mission's goal value.
	/// </summary>
	public Mission PickMission(int id, int forceX = 0) {
		// RETURNS A NEW MISSION INSTANCE

		int idx = missionList.FindIndex(x => x.GetID() == id);
		if(idx == -1) {
			return null;
		}

		Mission newMission = (Mission)missionList[idx].Clone();
		newMission.SetMissionController(this);

		if (lData != null) {

			List<object> objects = new List<object>();

			MissionSaveData.MissionSaveItem item = lData.missions.Find(x => x.GetID() == id);

			List<object> savedProgression = item != null ? item.progression : null;

			if (savedProgression != null)  {
				objects = new List<object>(savedProgression);
			}
			
			// Convert objects into missions
			if(objects != null && objects.Count > 0) {
				newMission.SetProgress((float)objects[0],true);
				objects.RemoveAt(0);
			}
			
			newMission.Load(objects);
		}

		newMission.Init(forceX);
		return newMission;
	}


	/// <summary>
	/// Scans this assembly for types carrying the AutoDiscoverMission attribute (inherited ones
	/// included). Each needs a public parameterless constructor and must derive from Mission. The
	/// text after the 7-character "Mission" prefix is parsed as the ID, e.g. Mission104 gives 104,
	/// and a non-numeric suffix makes Int32.Parse throw.
	/// </summary>
	private void AutoDiscoverMissions() {
		// Selector for missions (add active)
		foreach(System.Type type in this.GetType().Assembly.GetTypes()) {
			if (type.GetCustomAttributes(typeof(AutoDiscoverMission), true).Length > 0) {
				
				// Create instance for ID
				Mission mission = (Mission)System.Activator.CreateInstance(type);
				int missionID = System.Int32.Parse(mission.GetType().Name.Substring(7,mission.GetType().Name.Length-7));
				mission.SetID(missionID);
				missionList.Add(mission);
			}
		}


	}

	public void Log(string message) {
	}

}

namespace MissionsInternal {
	/// <summary>
	/// Save record for one mission's rotation state, written as XML attributes.
	/// </summary>
	public class MissionPriority {
		
		[System.Xml.Serialization.XmlAttribute("priority")]
		public float priority;
		[System.Xml.Serialization.XmlAttribute("missionID")]
		public int missionID;
		[System.Xml.Serialization.XmlAttribute("prioritySteps")]
		public float prioritySteps;
		[System.Xml.Serialization.XmlAttribute("availability")]
		public bool availability;
		
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to rebuild the record.
		/// </summary>
		public MissionPriority() {
			
		}
		
		/// <summary>
		/// The initial priority equals the step size.
		/// </summary>
		public MissionPriority(int id, float steps)  {
			missionID = id;
			priority = steps;
			prioritySteps = steps;
		}
		
		
		public int GetID() {
			return missionID;
		}
		
		public void SetSteps(float amount) {
			prioritySteps = amount;
		}
		
		public float GetSteps() {
			return prioritySteps;
		}
		
		public void SetAvailability(bool available) {
			availability = available;
		}
		
		public bool GetAvailability() {
			return availability;
		}
	}
	
	
	
}


namespace MissionInfo {
	/// <summary>
	/// Event for touching a world object; target names it and the params array carries any extras.
	/// </summary>
	public class MissionTouchInfo : MissionInformation {
		public enum Target {
			Elastic,
			Banana,
			Glass,
			Bomb,
			BounceToAttic,
			Coin,
			Revive,
			Record,
			Drum,
			Rope,
			Stage,
			Trash,
			Puddle,
			Burger,
			ThrownBanana,
			Thrown,
			ThrownShoe,
			ThrownBottle,
			ThrownBowling,
			ThrownTomato,
			ThrownRugby,
			ThrownIceSkate,
			ThrownCurl,
			Volcano,
			HeadBump,
			Security,
			RolledRope,
			ElectricCable,
			Scaffold,
			GuitarNeck,
			TourBus,
			FallingShark,
			AtticBox,
			PianoKeys,
			Stone,
			OrbBounce,
			BalloonPlop,
			GlidePattern,
			ExplosionTrigger, // arbitrary mission target trigger
			Pizza,
			TelephoneBooth,
			Toilet,
			Crowd,
			CrowdSurfed
		}
		public Target target;
		public MissionTouchInfo(Target target, params object[] list) { 
			this.target = target;
			this.arguments = list;
			InfoType = Type.Touch;
		}
	}
	
	/// <summary>
	/// Event for avoiding or missing something; missions such as Mission100 count these.
	/// </summary>
	public class MissionMissInfo : MissionInformation {
		public enum Target {
			Powerup, // Caught powerup
			AtticBox,
			Gap,
			Coin,
			Electro,
			Bomb,
			Shark,
			BrokenScaffold,
			Thrown,
			ThrownBanana,
			ThrownShoe,
			ThrownBottle,
			ThrownBowling,
			ThrownTomato,
			ThrownRugby,
			ThrownCurl,
			ThrownIceskate,
			Volcano,
			Security,
			RolledRope,
			Trash,
			Puddle,
			ElectricCable,
			Scaffold,
			GuitarNeck,
			NonLethal
		}
		public Target target;
		public MissionMissInfo(Target target, params object[] list) { 
			this.target = target;
			this.arguments = list;
			InfoType = Type.Miss;
		}
	}

	/// <summary>
	/// Event sent when a power-up is lost.
	/// </summary>
	public class MissionLosePowerupInfo : MissionInformation {
		public StateSwitcher.PowerUps target;
		public MissionLosePowerupInfo(StateSwitcher.PowerUps target, params object[] list) { 
			this.target = target;
			this.arguments = list;
			InfoType = Type.LosePowerup;
		}
	}
	
	// Powerup timeout
	public class MissionTimoutInfo : MissionInformation {
		public StateSwitcher.PowerUps target;
		public MissionTimoutInfo(StateSwitcher.PowerUps target, params object[] list) { 
			this.target = target;
			this.arguments = list;
			InfoType = Type.Timeout;
		}
	}
	
	// Powerup caught
	public class MissionPowerupInfo : MissionInformation {
		public StateSwitcher.PowerUps target;
		public MissionPowerupInfo(StateSwitcher.PowerUps target, params object[] list) { 
			this.target = target;
			this.arguments = list;
			InfoType = Type.PowerUp;
		}
	}
	
	// Customization applied info
	public class MissionCustomizationInfo : MissionInformation {
		public MissionCustomizationInfo(params object[] list) { 
			this.arguments = list;
			InfoType = Type.Customization;
		}
	}

	// Level end info
	public class MissionLevelInfo : MissionInformation {
		/// <summary>
		/// No arguments are passed here, so the arguments array stays null for level events.
		/// </summary>
		public int level;
		public bool completed;
		public MissionLevelInfo(int level, bool completed) { 
			this.level = level;
			this.completed = completed;
			InfoType = Type.Level;
		}
	}
}



namespace Missions {
	/// <summary>
	/// Survival timer. Time accumulates each frame after the game starts while the player is alive,
	/// and progress is timer/goal*100, e.g. 15 s of a 30 s goal gives 50.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission1 : Mission {
		float timer = 0f;
		float goal = 0f;
		
		/// <summary>
		/// The goal comes from forceX, and Reset zeroes the timer before the name is set from the
		/// goal.
		/// </summary>
		public override void Init(int xValue = 0) {
			goal = xValue;
			Reset();
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void Update() {
			
			if (!GameController.Instance.GetGameStarted() || GameController.Instance.stateSwitcher.GetCurrentControl().playerDead)
				return;
			
			// While the Snail, Hover or FallingTombstone power-up is current, the timer is held at
			// zero.
			if (GameController.Instance.stateSwitcher.currentPowerupID == (int)StateSwitcher.PowerUps.Snail || GameController.Instance.stateSwitcher.currentPowerupID == (int)StateSwitcher.PowerUps.Hover || GameController.Instance.stateSwitcher.currentPowerupID == (int)StateSwitcher.PowerUps.FallingTombstone)
				timer = 0f;
			else
				timer += Time.deltaTime;
			
			// Keep updated
			SetProgress(timer/goal * 100,true);
			
			base.Update();
		}
		
		public override void SendInfo(MissionInformation info) {
			switch(info.InfoType) {
			case MissionInformation.Type.Touch:
			{
				MissionInfo.MissionTouchInfo status = (MissionInfo.MissionTouchInfo)info;
				
				switch(status.target) {
				// Touching Elastic restarts the timer.
				case MissionInfo.MissionTouchInfo.Target.Elastic:
				{
					timer = 0f;
				}

				break;
				}
			}	
				break;
			}
			
			
		}
		
		public override void Reset() {
			timer = 0f;
			SetProgress(0,true);
		}


		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "AVOID_THE_CROWD";
		}

	}
}


namespace Missions {
	/// <summary>
	/// Progress is read fresh from the distance travelled each frame, e.g. 250 m of a 500 m goal
	/// gives 50; missing a coin fails the mission.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission10 : Mission {
		float goal = 0f;
		
		public override void Init(int xValue = 0) {
			goal = xValue;
			Reset();
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void Update() {
			// Not counting time
			float meters = GameController.Instance.ScrollController.GetMetersF();
			
			// Keep updated
			SetProgress(meters/goal * 100,true);
		}
		
		public override void SendInfo(MissionInformation info) {
					switch(info.InfoType) {
					case MissionInformation.Type.Miss:
					{
						MissionInfo.MissionMissInfo status = (MissionInfo.MissionMissInfo)info;
						
						switch(status.target) {
						// Once failed, the controller stops passing it frames and events until
						// Reset clears the failure.
						case MissionInfo.MissionMissInfo.Target.Coin:
							{
								// Fail
								SetMissionFailed(true);
							}
							break;

					}
					break;
				}
					break;
				}
				
				
			}
		
		public override void Reset() {
			SetProgress(0,true);
			SetMissionFailed(false);
		}
		
		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "COIN_HUNTER";
		}

	}
}


namespace Missions {
	/// <summary>
	/// Counts dodged thrown objects. Progress is rounded up, e.g. 1 of 3 gives 33.3, shown as 34.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission100 : Mission {
		private int dodge = 0;
		private int goal = 0;
		public override void Init(int xValue = 0) {
			goal = xValue;
			dodge = 0;
			Reset();
			float prog = ((float)dodge / (float)goal) * 100f;
			SetProgress(Mathf.Ceil(prog),true);
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void SendInfo(MissionInformation info) {
			switch(info.InfoType) {
			case MissionInformation.Type.Miss:
			{
				MissionInfo.MissionMissInfo status = (MissionInfo.MissionMissInfo)info;
				
				switch(status.target) {
				// Only these six thrown targets count; ThrownCurl and ThrownIceskate misses do
				// not.
				case MissionInfo.MissionMissInfo.Target.ThrownBanana:
				case MissionInfo.MissionMissInfo.Target.ThrownShoe:
				case MissionInfo.MissionMissInfo.Target.ThrownBottle:
				case MissionInfo.MissionMissInfo.Target.ThrownBowling:
				case MissionInfo.MissionMissInfo.Target.ThrownTomato:
				case MissionInfo.MissionMissInfo.Target.ThrownRugby:
				{
					dodge++;
					float prog = ((float)dodge / (float)goal) * 100f;
					SetProgress(Mathf.Ceil(prog),true);
				}
				break;
				}
			}
				
				break;
			}
			
			
		}
		
		/// <summary>
		/// Stores the counter only while incomplete, and the controller prepends the overall
		/// progress.
		/// </summary>
		public override List<object> Save() {
			List<object> l = new List<object>();
			
			if (!IsComplete()) {
				l.Add(dodge);
			}
			
			return l;
		}
		
		/// <summary>
		/// The controller has already stripped the progress float, so element 0 must be a boxed
		/// int.
		/// </summary>
		public override void Load(List<object> objects) {
			if (objects != null && objects.Count > 0) {	
				dodge = (int)objects[0];
			}
		}
		
		/// <summary>
		/// The counter is zeroed before the base clear, so a following SaveMission stores 0.
		/// </summary>
		public override void ClearMission() {
			dodge = 0;
			base.ClearMission();
		}
		
		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "DODGE_" + goal.ToString() + "_OBJECTS";
		}

	}
}


namespace Missions {
	/// <summary>
	/// Counts orb bounces toward the goal, e.g. 3 of 7 gives 42.9, rounded up to 43.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission104 : Mission {
		private int bounce = 0;
		private int goal = 0;
		public override void Init(int xValue = 0) {
			goal = xValue;
			bounce = 0;
			Reset();
			float prog = ((float)bounce / (float)goal) * 100f;
			SetProgress(Mathf.Ceil(prog),true);
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void SendInfo(MissionInformation info) {
			switch(info.InfoType) {
			case MissionInformation.Type.Touch:
				{
					MissionInfo.MissionTouchInfo status = (MissionInfo.MissionTouchInfo)info;
					
					switch(status.target) {
					case MissionInfo.MissionTouchInfo.Target.OrbBounce:
					{
						bounce++;
						float prog = ((float)bounce / (float)goal) * 100f;
						SetProgress(Mathf.Ceil(prog),true);
					}
					break;
					}
				}
				
				break;
			}
			
			
		}
		
		public override List<object> Save() {
			List<object> l = new List<object>();
			
			if (!IsComplete()) {
				l.Add(bounce);
			}
			
			return l;
		}
		
		public override void Load(List<object> objects) {
			if (objects != null && objects.Count > 0) {	
				bounce = (int)objects[0];
			}
		}
		
		public override void ClearMission() {
			bounce = 0;
			base.ClearMission();
		}
		
		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "ORB_BOUNCE";
		}

	}
}
	
namespace Missions {
	/// <summary>
	/// Counts glide patterns; the counter is zeroed on every Init.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission105 : Mission {
		private int patterns = 0;
		private int goal = 0;
		public override void Init(int xValue = 0) {
			patterns = 0;
			goal = xValue;

			float prog = ((float)patterns / (float)goal) * 100f;
			SetProgress(Mathf.Ceil(prog),true);
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void SendInfo(MissionInformation info) {
			switch(info.InfoType) {
			case MissionInformation.Type.Touch:
			{
				MissionInfo.MissionTouchInfo status = (MissionInfo.MissionTouchInfo)info;
				
				switch(status.target) {
				case MissionInfo.MissionTouchInfo.Target.GlidePattern:
				{
					patterns++;
					float prog = ((float)patterns / (float)goal) * 100f;
					SetProgress(Mathf.Ceil(prog),true);
				}
				break;
				}
			}
			
			break;
			}
			
			
		}
		
		
		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "TUTORIAL";
		}

	}
}

namespace Missions {
	/// <summary>
	/// Counts missed Electro hazards. Init does not zero the counter, so a value restored by Load
	/// survives, e.g. 2 of a goal of 5 starts at 40.
	/// </summary>
	[AutoDiscoverMission]
	public class Mission11 : Mission {
		int electroMissed = 0;
		float goal = 0f;
		
		public override void Init(int xValue = 0) {
			goal = xValue;
			float prog = ((float)electroMissed / goal) * 100f;
			SetProgress(Mathf.Ceil(prog),true);
			
			SetMissionName(goal.ToString());
			base.Init(0);
		}
		
		public override void SendInfo(MissionInformation info) {
			switch(info.InfoType) {
			case MissionInformation.Type.Miss:
			{
				MissionInfo.MissionMissInfo status = (MissionInfo.MissionMissInfo)info;
				
				switch(status.target) {
				case MissionInfo.MissionMissInfo.Target.Electro:
				{
					electroMissed++;
					float prog = ((float)electroMissed / goal) * 100f;
					
					SetProgress(Mathf.Ceil(prog),true);
				}
				break;
				}
			}
			
			break;
			}
			
			
		}
		
		public override List<object> Save() {
			List<object> l = new List<object>();
			
			if (!IsComplete()) {
				l.Add(electroMissed);		
			}
			
			return l;
		}
		
		public override void Load(List<object> objects) {
			
			if (objects != null && objects.Count > 0) {
				
				// Requires a boxed int as saved by Save.
				electroMissed = (int)objects[0];
			}
		}
		
		public override void ClearMission() {
			electroMissed = 0;
			
			base.ClearMission();
		}
		
		public override string GetIconDescription() {
			return goal.ToString();
		}

		public override string GetAnalyticsName() {
			return "ELECTRIC_ESCAPE";
		}
	}
}	
