/*
 * Defines four missions driven by touch events. Three of them count qualifying touches toward a
 * goal passed to Init and report progress as a rounded-up percentage. The fourth completes on a
 * tour bus touch unless a drum was smashed first in stone form. Each Init clears its state, calls
 * Reset, publishes the starting progress and name, and only then calls base.Init(0).
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
[AutoDiscoverMission]
public class Mission96 : Mission
{
	private int hit;
	private int goal;

	public Mission96()
	{
	}

	/// <summary>
	/// xValue becomes the goal; the base class is always given 0.
	/// </summary>
	public override void Init(int xValue = 0)
	{
		goal = xValue;
		hit = 0;
		Reset();

		// Ceil rounds up, e.g. goal 3 after one hit gives 33.3, reported as 34.
		float progress = ((float)hit) / ((float)goal) * 100f;
		SetProgress(Mathf.Ceil(progress));
		
		SetMissionName (goal.ToString ());
		
		base.Init(0);
	}
	
	public override void SendInfo(MissionInformation info)
	{
		if(info.InfoType == MissionInformation.Type.Touch)
		{	
			MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;
			
			// Counts only when a scaffold is touched with the Stone power-up selected and the
			// player currently in stone form.
			if(touchInfo.target == MissionInfo.MissionTouchInfo.Target.Scaffold && GameController.Instance.Player.transform.GetComponent<StateSwitcher>().GetPowerupName() == "Stone" &&
				GameController.Instance.Player.transform.GetComponent<PlayerControl_Stone>().isStone()){
				
				hit ++;
				
				float progress = ((float)hit) / ((float)goal) * 100f;
				SetProgress(Mathf.Ceil(progress));
				
			}
		}
	}

	public override List<object> Save()
	{
		List<object> saveList = new List<object>();
		
		// A completed mission saves an empty list, so Load restores nothing for it.
		if(!IsComplete())
			saveList.Add(hit);

		return saveList;
	}
	
	public override void Load(List<object> objects)
	{
		// Restores only the counter; the shown progress changes on the next counted touch.
		if(objects != null && objects.Count > 0)
			this.hit = (int)objects[0];
	}

    public override void ClearMission()
    {
        // The counter is cleared before the base clear runs.
        this.hit = 0;
        base.ClearMission();
    }

	public override string GetIconDescription()
	{
		return goal.ToString();
	}

	public override string GetAnalyticsName()
	{
		return "SMASH_" + goal.ToString() + "_SCAFFOLDS";
	}


}

[AutoDiscoverMission]
public class Mission97 : Mission
{
	private int hit;
	private int goal;
	
	public Mission97()
	{
	}
	
	public override void Init(int xValue = 0)
	{
		goal = xValue;
		hit = 0;
		Reset();
		
		float progress = ((float)hit) / ((float)goal) * 100f;
		SetProgress(Mathf.Ceil(progress));
		
		SetMissionName (goal.ToString ());
		
		base.Init(0);
	}
	
	public override void SendInfo(MissionInformation info)
	{		
		if(info.InfoType == MissionInformation.Type.Touch)
		{
			MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;
			
			// Same rule as the scaffold mission, applied to security targets.
			if(touchInfo.target == MissionInfo.MissionTouchInfo.Target.Security && GameController.Instance.Player.transform.GetComponent<StateSwitcher>().GetPowerupName() == "Stone" &&
				GameController.Instance.Player.transform.GetComponent<PlayerControl_Stone>().isStone()){
				
				hit ++;
				
				float progress = ((float)hit) / ((float)goal) * 100f;
				SetProgress(Mathf.Ceil(progress));
			}
		}
	}
	
	public override string GetIconDescription()
	{
		return goal.ToString();
	}
	
	public override string GetAnalyticsName()
	{
		return "SMASH_" + goal.ToString() + "_SCAFFOLDS";
	}


}

[AutoDiscoverMission]
public class Mission98 : Mission
{
	private int hit;
	private int goal;
	
	public Mission98()
	{
	}
	
	public override void Init(int xValue = 0)
	{
		goal = xValue;
		hit = 0;
        
		Reset();
		
		float progress = ((float)hit) / ((float)goal) * 100f;
		SetProgress(Mathf.Ceil(progress));
		
		SetMissionName (goal.ToString ());

		base.Init(0);
	}
	
	public override void SendInfo(MissionInformation info)
	{
		if(info.InfoType == MissionInformation.Type.Touch)
		{
			MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;
			
			// Any touch of a stone target counts here, whatever the player's form.
			if(touchInfo.target == MissionInfo.MissionTouchInfo.Target.Stone){
				
				hit ++;
				
				float progress = ((float)hit) / ((float)goal) * 100f;
				SetProgress(Mathf.Ceil(progress));
				
			}
		}
	}
	
	public override List<object> Save()
	{
		List<object> saveList = new List<object>();
		
		if(!IsComplete())
			saveList.Add(hit);

		return saveList;
	}
	
	public override void Load(List<object> objects)
	{
		if(objects != null && objects.Count > 0)
			this.hit = (int)objects[0];
	}

    public override void ClearMission()
    {
        this.hit = 0;
        base.ClearMission();
    }

	public override string GetIconDescription()
	{
		return goal.ToString();
	}
	
	public override string GetAnalyticsName()
	{
		return "BE_A_STONE";
	}

}

[AutoDiscoverMission]
public class Mission99 : Mission
{
	/// <summary>
	/// Set by a stone-form drum hit and cleared only by Init, so a later tour bus touch can no
	/// longer complete the mission.
	/// </summary>
	private bool failed;
	
	public Mission99()
	{
	}
	
	public override void Init(int xValue = 0)
	{
		failed = false;
		
		SetProgress(0f);
		
		SetMissionName (string.Empty);

		base.Init(0);
	}
	
	public override void SendInfo(MissionInformation info)
	{
		if(info.InfoType == MissionInformation.Type.Touch)
		{
			MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;
			
			// A drum touch with the Stone power-up but outside stone form leaves the mission as it
			// is.
			if(touchInfo.target == MissionInfo.MissionTouchInfo.Target.Drum &&
				GameController.Instance.Player.transform.GetComponent<StateSwitcher>().GetPowerupName() == "Stone"){


				if(GameController.Instance.Player.transform.GetComponent<PlayerControl_Stone>().isStone())
				{
					SetMissionFailed( true );
					failed = true;	
				}
			}
			else if(touchInfo.target == MissionInfo.MissionTouchInfo.Target.TourBus)
			{
				// Progress jumps from 0 to 100 on the first tour bus touch before any failure.
				if(!failed)
					SetProgress( 100f );
			}
			
		}
	}

	public override string GetIconDescription()
	{
		return string.Empty;
	}
	
	public override string GetAnalyticsName()
	{
		return "DONT_SMASH_DRUMS";
	}

}
}
