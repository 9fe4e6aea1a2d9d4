/*
 * Counts ElectricCable touches and reports them as a rounded-up percentage of the goal given to
 * Init. The analytics name embeds the goal.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission72 : Mission
	{

		int hit;
		int goal;

		public Mission72 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			hit = 0;
			Reset ();
			float progress = (float)hit / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.ElectricCable)
				{
					hit++;
					// For example, with goal 3 one hit gives 33.33, shown as 34, and the third
					// gives 100.
					float progress = (float)hit / (float)goal * 100;
					SetProgress (Mathf.Ceil (progress));
				}
				break;
			}
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
		public override string GetAnalyticsName()
		{
			// For example, goal 5 yields "HIT_5_ELECTRIC_CABLES".
			return "HIT_" + goal + "_ELECTRIC_CABLES";
		}

	}
}
