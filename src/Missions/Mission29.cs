namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 29: Distance surfed on little brother
	/// </summary>
	[AutoDiscoverMission]
	public class Mission29 : Mission
	{
		/// <summary>
		/// Distance accumulated so far. It is a float because each update adds a fractional frame
		/// step. Save keeps it while the mission is incomplete.
		/// </summary>
		private float distance;
		private int goal; // target in meters

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission29"/> class.
		/// </summary>
		public Mission29() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Meters to surf.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;

			// Uses whatever distance already holds, so earlier progress is shown instead of
			// restarted. For example, 120.5 of goal 500 gives 24.1, shown as 25.
			float percent = (this.distance / this.goal) * 100f;

			this.SetProgress(Mathf.Ceil(percent), true);
			this.SetMissionName(this.goal.ToString());
			base.Init();
		}

		/// <summary>
		/// Sends info(s) about the thing you need to do for accomplishing the mission.
		/// </summary>
		public override void SendInfo(MissionInformation info)
		{
			if (info.InfoType == MissionInformation.Type.Touch)
			{
				MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.CrowdSurfed)
				{
					// Each call adds one frame of travel. For example, speed 8 times deltaTime
					// 0.02 adds 0.16.
					this.distance += GameController.Instance.ScrollController.GetScrollSpeed() * Time.deltaTime; // roughly accurate, would use scrolled distance, but can't
					// Ceil rounds any remainder up: 499.1 of 500 gives 99.82, shown as 100.
					float percent = (this.distance / this.goal) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
		}

		/// <summary>
		/// Save mission and progress to the binary file.
		/// </summary>
		public override List<object> Save()
		{
			List<object> objects = new List<object>();

			// A completed mission saves an empty list, so Load leaves the distance untouched.
			if (!this.IsComplete())
			{
				objects.Add(this.distance);
			}

			return objects;
		}

		/// <summary>
		/// Load mission from the binary file.
		/// </summary>
		public override void Load(List<object> objects)
		{
			if (objects != null && objects.Count > 0)
			{
				// Unboxing needs a boxed float. A stored double or int throws
				// InvalidCastException.
				this.distance = (float)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			this.distance = 0;
			base.ClearMission();
		}

		/// <summary>
		/// Gets the description to display in the UI.
		/// </summary>
		public override string GetIconDescription()
		{
			return this.goal.ToString();
		}

		/// <summary>
		/// Gets the name we want to send as a part of progress report to analytics.
		/// </summary>
		public override string GetAnalyticsName()
		{
			return "CROWD_SURFING";
		}
	}
}
