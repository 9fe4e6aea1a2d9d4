/*
 * Counts Drum touches made while the player's current power-up ID equals 4, and reports them as a
 * rounded-up percentage of the goal set in Init. The count starts at zero on every Init and is not
 * saved.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission74 : Mission
	{

		int drums;
		int goal;

		public Mission74 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			drums = 0;
			float progress = (float)drums / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				// Drum touches under any other power-up ID are ignored.
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Drum && GameController.Instance.Player.GetComponent<StateSwitcher>().currentPowerupID == 4)
				{
					drums++;
					// For example, with goal 8, three drums give 37.5, which rounds up to 38.
					float progress = (float)drums / (float)goal * 100;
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
			return "DRUMMER"; 
		}
	}
}
