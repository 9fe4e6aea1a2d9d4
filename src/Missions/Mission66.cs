/*
 * Completes once one customization event has listed the value 3021 and a Surfing power-up event
 * has arrived, in either order. Both flags stay set until Init clears them.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission66 : Mission
	{

		bool dressed = false;
		bool surfing = false;

		public Mission66 ()
		{
		}

		public override void Init(int xValue = 0)
		{
			dressed = false;
			surfing = false;
			SetProgress (0);
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			if (info.InfoType == MissionInformation.Type.Customization) {
				MissionInfo.MissionCustomizationInfo cusInfo = (MissionInfo.MissionCustomizationInfo)info;
				// The event's first argument must be an int array. Any element equal to 3021 sets
				// dressed, and no later event clears it.
				int[] set = (int[])cusInfo.arguments [0];
				foreach(int i in set)
				{
					if(i == 3021)
					{
						dressed = true;
					}
				}
			}
			if (info.InfoType == MissionInformation.Type.PowerUp) {
				MissionInfo.MissionPowerupInfo powerUpInfo = (MissionInfo.MissionPowerupInfo) info;
				if (powerUpInfo.target == StateSwitcher.PowerUps.Surfing)
					surfing = true;
			}
			
			// Checked after every event, so progress jumps straight to 100 on whichever of the two
			// events comes second.
			if(dressed && surfing)
				SetProgress (Mathf.Ceil (100));
		}


		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "SURFING_POPE";
		}

	}
}
