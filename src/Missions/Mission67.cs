/*
 * Turns each customization event into progress from how many of four listed values appear in the
 * event's int array. Two matches give full progress.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission67 : Mission
	{

		public Mission67 ()
		{
		}

		public override void Init(int xValue = 0)
		{
			SetProgress(0);
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			if (info.InfoType == MissionInformation.Type.Customization) {
				MissionInfo.MissionCustomizationInfo cusInfo = (MissionInfo.MissionCustomizationInfo)info;
				// Counted fresh for each event, so progress reflects only the latest set and not a
				// running total.
				int dressed = 0;
				int[] set = (int[])cusInfo.arguments [0];
				foreach(int i in set)
				{
					if(i == 3045 || i == 3050 || i == 3058 || i == 3065)
					{
						dressed++;
					}
				}

				// Each match is worth 50. For example, one match gives 50, two give 100, and three
				// give 150.
				float progress = (dressed/2f) * 100;
				SetProgress (Mathf.Ceil (progress));
			}
		}

		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "BAVARIAN";
		}

	}
}
