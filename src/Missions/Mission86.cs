/*
 * Times play while the game has started and the player is alive, with progress equal to time over
 * the goal in seconds. A Miss event for a Coin before the timer reaches the goal fails the
 * mission.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission86 : Mission
	{

		int goal;
		float timer;

		public Mission86 ()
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
			// Not rounded. For example, with goal 30, 12 s of play gives 40.
			SetProgress (timer / goal * 100f);

			base.Update ();
		}

		public override void SendInfo(MissionInformation info)
		{
			// Once the timer reaches the goal, coin misses are ignored, so the mission can no
			// longer fail.
			if (timer < goal) {
				switch (info.InfoType) {
				case MissionInformation.Type.Miss:

					MissionInfo.MissionMissInfo miss = (MissionInfo.MissionMissInfo) info;
					if (miss.target == MissionInfo.MissionMissInfo.Target.Coin) {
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
			return "COLLECTOR";
		}

	}
}
