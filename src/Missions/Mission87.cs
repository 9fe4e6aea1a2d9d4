/*
 * Times play while the game has started and the player is alive, with progress equal to time over
 * the goal in seconds. Touching a Coin before the timer reaches the goal fails the mission.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission87 : Mission
	{

		int goal;
		float timer;

		public Mission87 ()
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
			// For example, with goal 20, 5 s of play gives 25, unrounded.
			SetProgress (timer / goal * 100f);

			base.Update ();
		}

		public override void SendInfo(MissionInformation info)
		{

			// Coin touches after the timer reaches the goal are ignored, so a met goal cannot be
			// lost this way.
			if (timer < goal) {
				switch (info.InfoType) {
				case MissionInformation.Type.Touch:

					MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
					if (touch.target == MissionInfo.MissionTouchInfo.Target.Coin) {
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
			return "JUST_FOR_FUN";
		}

	}
}
