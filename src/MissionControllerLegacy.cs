using UnityEngine;
using System.Collections.Generic;

using MissionsInternal;

/// <summary>
/// Picks three missions from all discovered types using the shared save container, not per-level
/// data.
/// </summary>
public class MissionControllerLegacy : MonoBehaviour {
	// Lists
	//
	private List<Mission> missionList;
	private List<MissionSaveData.MissionSaveItem> availableList;
	private Mission[] activeMissions;
	
	// Missioncontroller data
	//
	private MissionSaveData mData;
	private bool init = false;
	/// <summary>
	/// The random step range for priority growth is 0.95 to 1.05.
	/// </summary>
	private readonly Vector2 prioritySteps = new Vector2(0.95f,1.05f);
	
	#region Singleton instantiation
	public static MissionControllerLegacy instance = null;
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

	void Init() {
		if (init)
			return;
		
		missionList = new List<Mission>();
		availableList = new List<MissionSaveData.MissionSaveItem>();
		activeMissions = new Mission[3];
		
		AutoDiscoverMissions();
		init = true;
	}

	void Update() {
		// Update missions
		//
		if (GameController.Instance.State() == GameController.GameState.Game) {
			if (TutorialController.Instance.IsActive())
				return;

			foreach (Mission m in activeMissions) {
				if (m != null && !m.IsComplete() && !m.IsFailed())
					m.Update();
			}
		}
	}


	/*
	 * Prepare data for saving
	 */
	public void SetFirstMissions() {
		// Init mission controller manually if level is loaded manually
		if (!init)
			Init();

		
		// Obtain
		mData = GameController.Instance.GetSaveDataContainer().missionSaveData;
		
		List<MissionPriority> newPriorities = new List<MissionPriority>();
		
		// Create priorities
		foreach (Mission m in missionList) {
			// Each mission starts with a priority equal to its random step.
			newPriorities.Add(new MissionPriority(m.GetID(), UnityEngine.Random.Range(prioritySteps.x,prioritySteps.y)));
		}



		// Create save objects
		mData.missions = new List<MissionSaveData.MissionSaveItem>();
		foreach (MissionPriority p in newPriorities) {
			MissionSaveData.MissionSaveItem m = new MissionSaveData.MissionSaveItem();
			m.priority = p;
			mData.missions.Add(m);	
		}
		
		
		// Create add up
		foreach (MissionSaveData.MissionSaveItem m in mData.missions) {
			// New priorities leave availability false, so this list starts empty and the first
			// PickNewMission refills it.
			if (m.priority.availability)
				availableList.Add(m);
		}
		
		
		mData.activeMissions = new int[3];
		
		for(int i = 0; i < 3; i++) {
			activeMissions[i] = PickNewMission();
			mData.activeMissions[i] = activeMissions[i].GetID();
		}
		
	}
	
	public void Load() {
		// Obtain
		mData = GameController.Instance.GetSaveDataContainer().missionSaveData;
		
		// Create add up
		foreach (MissionSaveData.MissionSaveItem m in mData.missions) {
			if (m.priority.availability)
				availableList.Add(m);
		}
		
		// Create mission categories
		for(int i = 0; i < 3; i++) {
			// A slot value of 0 means the slot is empty.
			if (mData.activeMissions[i] > 0) {
				activeMissions[i] = PickMission(mData.activeMissions[i]);
			}
		}
		

		// Validate amount of missions
		if (mData.missions.Count != missionList.Count) {
			// Mission types discovered after the save was made get a new entry. They become
			// available only once the list is refilled.
			for (int i = 0; i < missionList.Count; i++) {
				int missLoc = mData.missions.FindIndex(x => x.GetID() == missionList[i].GetID());
				
				// add mission to savefile
				if (missLoc == -1) {
					mData.missions.Add(new MissionSaveData.MissionSaveItem() { priority = new MissionPriority(missionList[i].GetID(), UnityEngine.Random.Range(prioritySteps.x,prioritySteps.y)) } );
				}
			}
		}
		
	}

	/// <summary>
	/// Events are ignored during the tutorial so that missions can't complete there.
	/// </summary>
	public void SendInfo(MissionInformation info) {
		// Prevent accidental mission completion
		if (TutorialController.Instance.IsActive())
			return;

		// Send info to active missions
		foreach (Mission m in activeMissions) {
			if (m != null && !m.IsComplete() && !m.IsFailed())
				m.SendInfo(info);
		}

	}

	// Get list of all active missions
	public List<Mission> GetActiveMissions() {
		return new List<Mission>(activeMissions);
	}

	
	/// <summary>
	/// Unlike MissionController, this saves and then resets in the same pass.
	/// </summary>
	public void GameEnded() {
		//
		// SAVE current missions and reset them
		//
		for (int i = 0; i < activeMissions.Length; i++) {
			if (activeMissions[i] != null) {
				SaveMission(activeMissions[i]);
				activeMissions[i].Reset();
			}
		}
	}
	
	public void SaveMission(Mission mission) {
			int idx = mData.missions.FindIndex(x => x.GetID() == mission.GetID());
			mData.missions[idx].progression = mission.Save();
			mData.missions[idx].progression.Insert(0,mission.GetProgress());
	}
	
	// Reset missions
	//
	public void Reset() {
		// Get missions active and reset them
		//
		for (int i = 0; i < activeMissions.Length; i++) {
			if (activeMissions[i] != null) {
				activeMissions[i].Reset();
			}
		}
	}

	public Mission SelectNewMission(Mission mission, int id) {
		/* Select new mission and mark old mission completed
		 * mark it dirty
		 * put into savefile
		 */
		
		mission.ClearMission();
		
		// Save the mission that is being deselected
		SaveMission(mission);

		// Pick mission ID unequal to current missions
		Mission newMission;
		int newID;
		// Redraws until the ID matches no active slot, including the one being replaced. Each draw
		// marks its mission unavailable. All three slots must be filled.
		do {
			newMission = PickNewMission();
			newID = newMission.GetID();
		} while (newID == activeMissions[0].GetID() || newID == activeMissions[1].GetID() || newID == activeMissions[2].GetID());
		
		
		// Activate new mission in correct category
		activeMissions[id] = newMission;
		mData.activeMissions[id] = activeMissions[id].GetID();
		
		return activeMissions[id];
	}

	/// <summary>
	/// Each call first adds the step to every available mission's priority. Ties go to the last
	/// entry, since the comparison is &gt;=. When nothing is available, every mission not in a slot
	/// becomes available again.
	/// </summary>
	private Mission PickNewMission() {
		// Chooses the available mission with the highest priority and marks it unavailable

		//
		// Find mission with highest priority
		//
		
		// To catch double missions
		Dictionary<float, MissionPriority> priorityRegister = new Dictionary<float, MissionPriority>();
		
		// Selected mission
		MissionSaveData.MissionSaveItem selectedMission = null;
		MissionPriority prio = null;
		
		// Highest mission prio found
		float highestPrio = 0;
		
		
		// Add missions to list, disable
		// No missions available reset
		if (availableList.Count == 0) {
			foreach (MissionSaveData.MissionSaveItem item in mData.missions) {
				
				bool missionActive = false;
				foreach (Mission active in activeMissions) {
					if (active != null && active.GetID() == item.GetID())
						missionActive = true;
				}
				
				
				if (!missionActive) { 
					item.priority.availability = true;
					availableList.Add(item);
				}
			}
		}

		// Iterate through available missions
		foreach (MissionSaveData.MissionSaveItem item in availableList) {
			
			// Handle double missions
			float prioIndex = item.priority.priority;
			while(priorityRegister.ContainsKey(prioIndex))
				prioIndex += 0.01f;
			
			// Add
			priorityRegister.Add(prioIndex,item.priority);
			
			// Add up prio amount
			item.priority.priority = item.priority.priority + item.priority.GetSteps();
			
			
			// Find highest prio
			if (item.priority.priority >= highestPrio) {
				prio = item.priority;
				selectedMission = item;
				highestPrio = prio.priority;
			}
			
		}
		
		
		
		// Prepare for new save
		// Mark as unavailable
		// Reset prio (to 0)
		// Select new prioritysteps amount
		availableList.Remove(selectedMission);
		// The chosen mission restarts from 0 with a new random step, so it falls behind the
		// others.
		prio.priority = 0;
		selectedMission.priority.availability = false;
		prio.SetSteps(UnityEngine.Random.Range(prioritySteps.x,prioritySteps.y));
		
		return PickMission(prio.GetID());
		
	}

	/// <summary>
	/// Saved progress is applied and Load() runs before Init(0).
	/// </summary>
	private Mission PickMission(int id) {
		// RETURNS A NEW MISSION INSTANCE
		
		int idx = missionList.FindIndex(x => x.GetID() == id);
		Mission newMission = (Mission)missionList[idx].Clone();
		
		
		// Check for leftover progression
		List<object> objects = new List<object>();
		List<object> o = mData.missions.Find(x => x.GetID() == id).progression;

		if (o != null)  {
			objects = new List<object>(o);
		}
		
		
		// Convert objects into missions
		if(objects != null && objects.Count > 0) {
			newMission.SetProgress((float)objects[0],true);
			objects.RemoveAt(0);
		}
		
		newMission.Load(objects);
		newMission.Init(0);

		return newMission;
	}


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
	
	/// <summary>
	/// The id here is a slot index, not a mission ID.
	/// </summary>
	public void CompleteMission(int id) {
		if(activeMissions[id] != null) {
			activeMissions[id].CompleteMission();
		}
	}

	public void Log(string message) {
	}

}
