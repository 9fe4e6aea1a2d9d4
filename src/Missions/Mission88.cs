/*
 * Adds play time only inside a short window opened by each Rope touch. The touch arms a 0.5 s
 * cooldown, and Update credits frame time while the cooldown is still positive. Progress is
 * credited time over the goal in seconds. The timer is saved while the mission is incomplete,
 * restored by Load and zeroed by ClearMission.
 */
using UnityEngine;
using System;
using CoreFramework;
using System.Collections.Generic;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission88 : Mission
	{

		float timer;
		/// <summary>
		/// Seconds left in the window from the latest Rope touch. It keeps falling below zero
		/// between touches.
		/// </summary>
		float cooldown;
		int goal;

		public Mission88 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			cooldown = 0;
			timer = 0f;
			goal = xValue;
			float progress = timer / goal * 100f;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void Update()
		{
			if(!GameController.Instance.GetGameStarted() || GameController.Instance.stateSwitcher.GetCurrentControl().playerDead)
				return;

			// Decremented before the check, so a touch earns a little under 0.5 s of credit. For
			// example, at 0.1 s frames it earns roughly 0.4 to 0.5 s.
			cooldown -= Time.deltaTime;
			if (cooldown > 0f)
			{
				timer += Time.deltaTime;
			}
			SetProgress (timer / goal * 100f);

			base.Update ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:

				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if (touch.target == MissionInfo.MissionTouchInfo.Target.Rope) {
					// The cooldown is set, not added to, so a touch inside an open window restarts
					// it and earns no extra time.
					cooldown = 0.5f;
					float progress = timer / goal * 100f;
					SetProgress (Mathf.Ceil (progress));
				}
				break;
			}
		}

		public override List<object> Save()
		{
			List<object> missionData = new List<object> ();
			// A completed mission saves an empty list, so Load keeps the current timer for it.
			if(!IsComplete())
			{
				missionData.Add(timer);
			}
			return missionData;
		}

		public override void Load(List<object> objects)
		{
			if(objects != null && objects.Count > 0)
			{
				// Convert.ToSingle accepts any convertible numeric, unlike the direct int unbox in
				// other missions.
				timer = Convert.ToSingle(objects[0]);
			}
		}

		public override void ClearMission()
		{
			timer = 0f;
			base.ClearMission ();
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
		public override string GetAnalyticsName()
		{
			return "CROWD_SURFING";
		}

	}
}
