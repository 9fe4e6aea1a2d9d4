/*
 * Counts Rope touches that happen while the scroll controller's useAttic flag is set, and reports
 * them as a rounded-up percentage of the goal. The analytics name embeds that goal.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission71 : Mission
	{

		int use;
		int goal;

		public Mission71 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			use = 0;
			Reset ();
			float progress = (float)use / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				// Rope touches while useAttic is false are simply ignored.
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Rope && GameController.Instance.ScrollController.useAttic)
				{
					use++;
					float progress = (float)use / (float)goal * 100;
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
			// For example, goal 10 gives "USE_10_ROPES".
			return "USE_" + goal + "_ROPES";
		}

	}
}
