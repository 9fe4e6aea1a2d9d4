/*
 * Counts Miss events whose target is Security and reports them as a rounded-up percentage of the
 * goal set in Init. The count restarts at zero on each Init and is not saved.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission69 : Mission
	{

		int dodge;
		int goal;

		public Mission69 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			dodge = 0;
			Reset ();
			float progress = (float)dodge / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));
						
			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Miss:
				MissionInfo.MissionMissInfo miss = (MissionInfo.MissionMissInfo) info;
				if(miss.target == MissionInfo.MissionMissInfo.Target.Security)
				{
					dodge++;
					// For example, with goal 6 one dodge gives 16.67, shown as 17, and six dodges
					// give 100.
					float progress = (float)dodge / (float)goal * 100;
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
			return "INSURGENT";
		}

	}
}
