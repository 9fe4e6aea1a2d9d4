/*
 * Completes on the first touch event whose target is FallingShark. There is no counter or goal, so
 * Init passes an empty mission name.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission78 : Mission
	{

		public Mission78 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			// Reset is not overridden here, so this runs the base class version.
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.FallingShark)
				{
					SetProgress(100);
				}
				break;
			}
		}


		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "SHARK_DROPS";
		}

	}
}
