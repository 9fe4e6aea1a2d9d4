/*
 * Completes when a level-completed event arrives and no Banana touch has been recorded since Init.
 * Touch events set a flag that stays set, and Level events read it.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission85 : Mission
	{

		bool hit;

		public Mission85 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			hit = false;
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:

				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Banana)
				{
					hit = true;
				}
				break;
			}
			switch (info.InfoType) {
			case MissionInformation.Type.Level:

				MissionInfo.MissionLevelInfo lvl = (MissionInfo.MissionLevelInfo) info;
				// A completed level after a Banana touch leaves progress unchanged. Only Init
				// clears hit.
				if(lvl.completed && !hit)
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
			return "AVOID_GLASS";
		}

	}
}
