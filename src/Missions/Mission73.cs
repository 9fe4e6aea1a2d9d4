/*
 * Counts Scaffold touches made while the player's StateSwitcher reports invincibility, and reports
 * them as a rounded-up percentage of the goal.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission73 : Mission
	{

		int hit;
		int goal;

		public Mission73 ()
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
				// The StateSwitcher component is looked up on each Scaffold touch. Touches while
				// the player is not invincible are ignored.
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Scaffold && GameController.Instance.Player.transform.GetComponent<StateSwitcher>().IsInvincible())
				{
					hit++;
					float progress = (float)hit / (float)goal * 100;
					// For example, with goal 4 three hits give 75.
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
			// For example, goal 7 yields "SMASH_7_SCAFFOLDS".
			return "SMASH_" + goal + "_SCAFFOLDS";
		}

	}
}
