/*
 * Completes when a level-completed event arrives and none of eight listed targets, thrown objects
 * or a bomb, has touched the player since Init. Touch events set a flag that stays set, and Level
 * events read it.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission83 : Mission
	{

		bool hit;

		public Mission83 ()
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
				// The generic Thrown target is listed alongside the specific thrown kinds, so a
				// touch from any of the eight targets sets hit.
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Bomb 
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBanana
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBottle
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBowling
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownRugby
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownShoe
					|| touch.target == MissionInfo.MissionTouchInfo.Target.ThrownTomato 
					|| touch.target == MissionInfo.MissionTouchInfo.Target.Thrown)
				{
					hit = true;
				}
				break;
			}
			switch (info.InfoType) {
			case MissionInformation.Type.Level:

				MissionInfo.MissionLevelInfo lvl = (MissionInfo.MissionLevelInfo) info;
				// A completed level with hit set leaves progress unchanged rather than failing the
				// mission.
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
			return "PERFECT_RUN";
		}

	}
}
