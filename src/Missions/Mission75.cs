/*
 * Counts Scaffold touches made while the player's current power-up ID equals 4, and reports them
 * as a rounded-up percentage of the goal set in Init. The count restarts at zero on every Init and
 * is not persisted.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission75 : Mission
	{

		int drums;
		int goal;

		public Mission75 ()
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
				// Scaffold touches under any other power-up ID leave the count unchanged.
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Scaffold && GameController.Instance.Player.GetComponent<StateSwitcher>().currentPowerupID == 4)
				{
					drums++;
					// For example, with goal 6 one touch gives 16.67, shown as 17.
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
			return "GUITAR_SCRAPER"; 
		}
	}
}
