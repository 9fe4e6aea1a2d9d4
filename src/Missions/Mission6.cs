/*
 * Counts touch events whose target is BounceToAttic and reports the count as a rounded-up
 * percentage of the goal passed to Init. The count outlives a session. Save writes it only while
 * the mission is incomplete, Load restores it, and ClearMission zeroes it before the base clear.
 * Init sets the goal and name, then calls base.Init last.
 */
using UnityEngine;
using System;
using CoreFramework;
using System.Collections.Generic;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission6 : Mission
	{

		/// <summary>
		/// Number of BounceToAttic touches so far, and the only value Save stores.
		/// </summary>
		int jumps;
		int goal;

		public Mission6 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			jumps = 0;
			goal = xValue;
			float progress = (float)jumps / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.BounceToAttic)
				{
					jumps++;
					// For example, with goal 3 the second touch gives 66.67, which Mathf.Ceil
					// raises to 67.
					float progress = (float)jumps / (float)goal * 100;
					SetProgress (Mathf.Ceil (progress));
				}
				break;
			}
		}

		public override List<object> Save()
		{
			List<object> missionData = new List<object> ();
			// A completed mission saves an empty list, so Load leaves jumps untouched for it.
			if(!IsComplete())
			{
				missionData.Add(jumps);
			}
			return missionData;
		}

		public override void Load(List<object> objects)
		{
			if(objects != null && objects.Count > 0)
			{
				// Unboxes directly to int, so the stored element must be a boxed int.
				jumps = (int)objects[0];
			}
		}

		public override void ClearMission()
		{
			jumps = 0;
			base.ClearMission ();
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}

		public override string GetAnalyticsName()
		{
			return "ABOVE_ALL_THINGS";
		}
	
	}
}
