/*
 * Times play while the game has started and the player is alive, with progress equal to time over
 * the goal in seconds. Touching any of six specific thrown object kinds before the timer reaches
 * the goal fails the mission.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission89 : Mission
	{

		int goal;
		float timer;

		public Mission89 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			timer = 0f;
			float progress = timer / goal * 100f;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void Update()
		{
			if(!GameController.Instance.GetGameStarted() || GameController.Instance.stateSwitcher.GetCurrentControl().playerDead)
				return;

			timer += Time.deltaTime;
			// For example, with goal 45, 9 s of play gives 20, unrounded.
			SetProgress (timer / goal * 100f);

			base.Update ();
		}

		public override void SendInfo(MissionInformation info)
		{

			// Touches after the timer reaches the goal are ignored, so a finished goal cannot be
			// lost.
			if (timer < goal) {
				switch (info.InfoType) {
				case MissionInformation.Type.Touch:

					MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
					// Only these six kinds fail the mission. Bomb and the generic Thrown target
					// are not checked here.
					if (touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBanana ||
						touch.target == MissionInfo.MissionTouchInfo.Target.ThrownShoe ||
						touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBottle ||
						touch.target == MissionInfo.MissionTouchInfo.Target.ThrownBowling ||
						touch.target == MissionInfo.MissionTouchInfo.Target.ThrownTomato ||
						touch.target == MissionInfo.MissionTouchInfo.Target.ThrownRugby) {
						SetMissionFailed (true);
					}
					break;
				}
			}
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
		public override string GetAnalyticsName()
		{
			return "DODGE_EVERYTHING";
		}

	}
}
