/*
 * Tracks the scroll controller's distance each frame as a percentage of a metre goal. A touch
 * event whose target is Thrown or Bomb fails the mission. Reset clears progress and the failed
 * flag, and Init calls it after storing the goal.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission68 : Mission
	{

		float goal;

		public Mission68 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = (float)xValue;
			Reset ();

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void Update()
		{
			// Read every frame, and progress is not rounded. For example, 250.5 m against a goal
			// of 500 gives 50.1.
			float meters = GameController.Instance.ScrollController.GetMetersF ();

			float progress = meters / goal * 100;
			SetProgress (progress);
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Thrown ||
					touch.target == MissionInfo.MissionTouchInfo.Target.Bomb)
				{
					// Once set, failure is cleared only by Reset.
					SetMissionFailed(true);
				}
				break;
			}
		}

		public override void Reset()
		{
			SetProgress(0f);
			SetMissionFailed(false);
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
	public override string GetAnalyticsName()
		{
			return "DODGE_THEM_ALL";
		}

	}
}
