/*
 * Sets progress to 100 when a Timeout event arrives for the Surfing power-up. Reset, which Init
 * calls, puts progress back to 0.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission77 : Mission
	{

		public Mission77 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Timeout:
				MissionInfo.MissionTimoutInfo timout = (MissionInfo.MissionTimoutInfo) info;
				// Timeouts of other power-ups are ignored, so progress only ever moves between 0
				// and 100.
				if(timout.target == StateSwitcher.PowerUps.Surfing)
				{
					SetProgress(100);
				}
				break;
			}
		}

		public override void Reset()
		{
			SetProgress (0);
		}

		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "SURFER";
		}

	}
}
