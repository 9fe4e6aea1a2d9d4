/*
 * Completes when a level-completed event arrives and no Revive touch has been seen since Init.
 * Touch events only set the revived flag, and Level events only read it.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission82 : Mission
	{

		bool revived;

		public Mission82 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			revived = false;
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:

				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Revive)
				{
					revived = true;
				}
				break;
			}
			switch (info.InfoType) {
			case MissionInformation.Type.Level:

				MissionInfo.MissionLevelInfo lvl = (MissionInfo.MissionLevelInfo) info;
				// Only Init clears revived. After one revive, later level completions leave
				// progress unchanged for the rest of this mission's life.
				if(lvl.completed && !revived)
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
			return "WITHOUT_REVIVING";
		}

	}
}
