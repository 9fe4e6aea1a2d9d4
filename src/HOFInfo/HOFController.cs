/*
 * Collects hall-of-fame statistics into the save data during play. Gameplay code builds a typed
 * info object (one subclass per category, each with its own Target enum) and passes it to SendInfo
 * on the singleton. SendInfo casts the object by InfoType and adds to the array slot whose index
 * is the target's integer value. Distance uses open segments: a start call stores the current
 * meters for a target, and a later call or the end-of-game Save adds the difference. saveData is
 * null until Load runs, so Load must come before any tracking.
 */
using UnityEngine;
using System.Collections.Generic;
using HOFInfo;
using System;


public class HOFController : MonoBehaviour
{	
	private HallOfFameSaveData saveData;

	public static HOFController instance = null;
	/// <summary>
	/// The first instance keeps itself, creates the tracker and survives scene loads.
	/// StopAllCoroutines runs on every call, whichever instance makes it.
	/// </summary>
	public void Singleton()
	{		
		StopAllCoroutines();
		if (instance == null) 
		{
			instance = this;
			Init();			
			DontDestroyOnLoad(gameObject);			
		}
		else if(instance!=this) 
		{
			// Destroy(this) removes only this component; the duplicate's GameObject stays in the
			// scene.
			Destroy(this);
		}
	}
	void Awake()
	{
		Singleton();
	}
	
	void Init()
	{
		distanceTracker = new Dictionary<HOFDistanceInfo.Target, float>();
	}

	public void Load()
	{		
		saveData = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
	}
	
	public void SendInfo(HOFInformation info)
	{
		switch (info.InfoType) {
			// Each cast relies on InfoType matching the subclass, which each constructor sets.
			// Runs, Missions and LevelObjects have no case, so info of those types is ignored.
			case HOFInformation.Type.Distance: 			TrackDistance		 ((HOFDistanceInfo) info);break;
			case HOFInformation.Type.Collection: 		TrackCollection		 ((HOFCollectionInfo) info);break;
			case HOFInformation.Type.Collision: 		TrackCollision		 ((HOFCollisionInfo) info);break;
			case HOFInformation.Type.Death: 			TrackDeath			 ((HOFDeathInfo) info);break;
			case HOFInformation.Type.Grinding: 			TrackGrinding		 ((HOFGrindingInfo) info);break;
			case HOFInformation.Type.Dodge:		 		TrackDodge			 ((HOFDodgedInfo) info);break;
			case HOFInformation.Type.Game:		 		TrackGame			 ((HOFGameInfo) info);break;
			case HOFInformation.Type.MiniGame:	 		TrackMiniGame		 ((HOFMiniGameInfo) info);break;
		}
	}	
	public void GameEnded()
	{
		if (debug) UnityEngine.Debug.Log("GameEnded");
		// The Overall segment is sent before Save so it is counted in this
		// run's data. The Overall call passes false, so it only closes a segment that is already
		// open.
		SendInfo(new HOFDistanceInfo(HOFDistanceInfo.Target.Overall,new object[]{false,GameController.Instance.ScrollController.GetMetersF()}));

		GameController.Instance.SaveGameTime();
		Save();
		
		// Only collection, collision, death, game, distance and dodged are checked; grinding,
		// minigame and records are not.
		if(AllEntriesFilled())
		AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.AllHOFEntries, null));
	}
	
	private bool AllEntriesFilled()
	{
		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array collection"); //collection
		if (!EntriesFilled(saveData.collection,0)) return false;
		
		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array collision"); //collision
		if (!EntriesFilled(saveData.collision,0)) return false;
		
		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array death"); //death
		if (!EntriesFilled(saveData.death,0)) return false;

		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array game"); //game
		if (!EntriesFilled(saveData.game,0)) return false;
		
		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array distance"); //distance
		if (!EntriesFilled(saveData.distance,0f)) return false;
			
		if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Check Entry Array dodged"); //dodged
		if (!EntriesFilled(saveData.dodged,0)) return false;
		return true;
	}
	
	
	/// <summary>
	/// Returns false at the first element equal to comparer, and true for an empty array. For
	/// example, {3, 0, 5} against 0 returns false at i = 1.
	/// </summary>
	bool EntriesFilled<T>(T[] arr, T comparer) where T : IComparable
	{
		for (int i = 0; i < arr.Length; i++) 
		{
			if (arr[i].CompareTo(comparer) == 0) {
				if(UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Entry 0: "+i);
				return false;
			}
		}
		return true;
	}
	private void Save()
	{		
		// Slot 0 of records is overwritten with the highscore on every save.
		saveData.records[0] = GameController.Instance.GetPlayerHighscore(-1);		
		
		for (int i = 0; i < saveData.distance.Length; i++)
		{
			// Any segment still open is closed at the current meters. For example, Boat opened at
			// 120 m and a run ending at 300 m adds 180. The loop casts each index to a Target, so
			// distance entries line up with the enum order.
			if(distanceTracker.ContainsKey( (HOFDistanceInfo.Target) i)) saveData.distance[i] += GameController.Instance.ScrollController.GetMetersF() - distanceTracker[(HOFDistanceInfo.Target) i];
		}
		// Clearing here keeps a segment from carrying into the next run.
		distanceTracker.Clear();
	}
	
	
	//------------------------------------------------------------------------------------------------------------------------------------------
	//INFO-PART
	
	private void TrackDistance(HOFDistanceInfo info)
	{
		if(debug) 
		UnityEngine.Debug.Log("TrackDistance: "+info.target);
		float meters = 0;
		switch (info.target) {
			// Scaffold adds speed × distanceToMeter × deltaTime on each call and never enters the
			// dictionary, so it needs a call every frame it is active.
			case HOFDistanceInfo.Target.Scaffold: 	meters = GameController.Instance.ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter * Time.deltaTime;
													saveData.distance[(int)info.target] += meters; break;
			default:
				// A segment opens only when arguments[0] is true, storing arguments[1] as its
				// start. A second call closes it whatever the flag is. For example, opening at 50
				// and closing at 80 adds 30. The arguments must be a boxed bool and a boxed float;
				// unboxing an int as float throws InvalidCastException.
				if (!distanceTracker.ContainsKey(info.target)) 
				{							
					if((bool)info.arguments[0])
					distanceTracker.Add(info.target, (float)info.arguments[1]);
					
				} 
				else 
				{						
					meters = ((float)info.arguments[1]) - distanceTracker[info.target];
					saveData.distance[(int)info.target] += meters;
					distanceTracker.Remove(info.target);	
						
					// records[1] keeps the longest single Attic segment, not the total.
					if(info.target ==  HOFDistanceInfo.Target.Attic)
					saveData.records[1] = (saveData.records[1] > meters ? saveData.records[1] : meters);
				}break;			
		}		
	}
	
	private void TrackCollection(HOFCollectionInfo info)
	{
		if(debug) 
		UnityEngine.Debug.Log("TrackCollection: "+info.target);
		switch (info.target) {
			// Coins adds the amount in arguments[0], which must be a boxed int; every other target
			// counts one per call.
			case HOFCollectionInfo.Target.Coins:	saveData.collection[(int)info.target] += (int)info.arguments[0];break;
			default:								saveData.collection[(int)info.target]++;break;
		}		
	}
	
	private void TrackCollision(HOFCollisionInfo info)
	{		
		if(debug) 
		UnityEngine.Debug.Log("TrackCollision: "+info.target+ " - "+(int)info.target);		
		// The enum value is the array index, so each save array must be at least as long as its
		// enum.
		saveData.collision[(int)info.target]++;
	}

	private void TrackDeath(HOFDeathInfo info)
	{		
		if(debug) 
		UnityEngine.Debug.Log("TrackDeath: "+info.target+ " - "+(int)info.target);		
		saveData.death[(int)info.target]++;
	}

	private void TrackGrinding(HOFGrindingInfo info)
	{		
		if(debug) 
		UnityEngine.Debug.Log("TrackGrinding: "+info.target+ " - "+(int)info.target);		
		saveData.grinding[(int)info.target]++;
	}

	private void TrackDodge(HOFDodgedInfo info)
	{		
		if(debug) 
		UnityEngine.Debug.Log("TrackDodge: "+info.target+ " - "+(int)info.target);		
		saveData.dodged[(int)info.target]++;
	}
	
	private void TrackMiniGame(HOFMiniGameInfo info)
	{		
		if(debug) 
		UnityEngine.Debug.Log("TrackMiniGame: "+info.target+ " - "+(int)info.target);		
		saveData.minigame[(int)info.target]++;
	}
	
	private void TrackGame(HOFGameInfo info)
	{
		if(debug) 
		UnityEngine.Debug.Log("TrackGame: "+info.target);
		switch (info.target) {
			// Expenses adds the amount in arguments[0]; other targets count one per call.
			case HOFGameInfo.Target.Expenses:			saveData.game[(int)info.target] += (int)info.arguments[0];break;
			default:									saveData.game[(int)info.target]++;break;
		}		
	}

	
	
	/// <summary>
	/// Maps each open distance target to the meters at which its segment started.
	/// </summary>
	[SerializeField]
	private Dictionary<HOFDistanceInfo.Target, float> distanceTracker; 
	
	/// <summary>
	/// Gates the logs in GameEnded and the Track methods; AllEntriesFilled logs on isDebugBuild
	/// instead.
	/// </summary>
	[SerializeField] private bool debug;
}


/// <summary>
/// InfoType selects the handler in SendInfo, and arguments holds the payload for each category.
/// </summary>
public class HOFInformation
{
	public enum Type
	{
		Runs,
		Distance,
		Collection,
		Missions,
		LevelObjects,
		Collision,
		Death,
		Grinding,
		Dodge,
		Game,
		MiniGame
	}
	
	public Type InfoType;	
	public object[] arguments;
}


namespace HOFInfo
{
	/// <summary>
	/// Except for Scaffold, arguments are expected as (bool start, float meters). The Target order
	/// doubles as the index into the distance array.
	/// </summary>
	public class HOFDistanceInfo : HOFInformation
	{
		public Target target;
		public HOFDistanceInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Distance;
		}
		
		public enum Target
		{
			Overall,
			Boost,
			Boat,
			Balloon,
			Attic,
			Scaffold,
			Surfing,
			Stone
		}
	}
	
	/// <summary>
	/// Coins expects an int amount; every other target is a plain count.
	/// </summary>
	public class HOFCollectionInfo : HOFInformation
	{
		public Target target;
		public HOFCollectionInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Collection;
		}
		
		public enum Target
		{
			Coins,
			Boat,
			Balloon,
			Surfboard,
			Boost,
			Frame,
			Stone
		}
	}

	
	public class HOFCollisionInfo : HOFInformation
	{
		public Target target;
		public HOFCollisionInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Collision;
		}
		
		public enum Target
		{
			Scaffold,
			Glass,
			Bomb,
			Banana,
			Puddle,
			Curl,
			IceSkate
		}
	}

	
	public class HOFDeathInfo : HOFInformation
	{
		public Target target;
		public HOFDeathInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Death;
		}
		
		public enum Target
		{
			Fire,
			Electro,
			Gap
		}
	}

	
	public class HOFGrindingInfo : HOFInformation
	{
		public Target target;
		public HOFGrindingInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Grinding;
		}
		
		public enum Target
		{
			Piano,
			Guitar,
			Scaffold
		}
	}

	
	public class HOFDodgedInfo : HOFInformation
	{
		public Target target;
		public HOFDodgedInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Dodge;
		}
		
		public enum Target
		{
			Bomb,
			Shark,
			Glass,
			ElectricCable,
			FallingSpotlight,
			SecurityGuy,
			ThrownObjects,
			Curl,
			IceSkate
		}
	}

	
	/// <summary>
	/// Expenses expects an int amount in arguments; the other targets count one per info.
	/// </summary>
	public class HOFGameInfo : HOFInformation
	{
		public Target target;
		
		public HOFGameInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.Game;
		}
		
		public enum Target
		{
			Expenses,
			Missions,
			ItemsUnlocked,
			GigPlayed
		}
	}

	
	/// <summary>
	/// Each Target indexes the minigame array, so adding a value needs a matching slot there.
	/// </summary>
	public class HOFMiniGameInfo : HOFInformation
	{
		public Target target;
		public HOFMiniGameInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
			InfoType = HOFInformation.Type.MiniGame;
		}
		
		public enum Target
		{
			Plays,
			StringBreak
		}
	}
}
