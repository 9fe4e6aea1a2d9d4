/*
 * Completes when a balloon phase ends without a Scaffold touch, and fails on a Scaffold touch
 * during that phase. A balloon phase begins with a Balloon power-up event and ends with the next
 * power-up event of another kind.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission79 : Mission
	{

		int goal;
		bool usingBalloons;

		public Mission79 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			usingBalloons = false;

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.PowerUp:
				MissionInfo.MissionPowerupInfo powerUpInfo = (MissionInfo.MissionPowerupInfo) info;
				if(powerUpInfo.target == StateSwitcher.PowerUps.Balloon)
				{
					// Stays true until a power-up event of a different kind arrives.
					usingBalloons = true;
				}
				else
				{
					// Progress becomes 100 only if a balloon phase was open. A non-balloon event
					// with no phase open just leaves the flag false.
					if(usingBalloons)
						SetProgress (100);
					usingBalloons = false;
				}
				break;
			}
			// Runs after the power-up switch, so Scaffold touches count only while a phase is
			// open.
			if (usingBalloons)
			{
				switch (info.InfoType) {
				case MissionInformation.Type.Touch:
					MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
					if(touch.target == MissionInfo.MissionTouchInfo.Target.Scaffold)
					{
						SetMissionFailed(true);
					}					
					break;
				}
			}
		}

		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "UP_IN_THE_AIR";
		}

	}
}
