/*
 * Counts missed AtticBox events toward a goal, but touching an AtticBox before three have been
 * missed fails the mission. Reset zeroes the miss count, clears failure and sets progress to 0.
 * Init stores the goal and then calls Reset.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission7 : Mission
	{

		int boxMissed;
		int goal;

		public Mission7 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			Reset ();				
			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Miss:
				MissionInfo.MissionMissInfo miss = (MissionInfo.MissionMissInfo) info;
				if(miss.target == MissionInfo.MissionMissInfo.Target.AtticBox)
				{
					boxMissed++;
					// For example, with goal 5, two misses give 40.
					float progress = (float)boxMissed / (float)goal * 100;
					SetProgress (Mathf.Ceil (progress));
				}		
				break;
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.AtticBox)
				{					
					// The threshold is fixed at 3 whatever the goal. A touch after the third miss
					// has no effect.
					if(boxMissed <3)
						SetMissionFailed(true);
				}					
				break;
			}
		}

		public override void Reset()
		{
			boxMissed = 0;
			SetMissionFailed (false);
			SetProgress (0);
		}

		public override string GetIconDescription()
		{
			return goal.ToString ();
		}
	
		public override string GetAnalyticsName()
		{
			return "VERTIGO";
		}

	}
}
