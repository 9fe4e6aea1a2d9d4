/*
 * Completes on the first touch event whose target is TourBus. There is no counter or goal, so Init
 * passes an empty mission name and the icon text is empty.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission80 : Mission
	{

		public Mission80 ()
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
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.TourBus)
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
			return "REACHED_TOURBUS";
		}

	}
}
