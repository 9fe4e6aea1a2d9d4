namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 53: Bump head X times
	/// </summary>
	[AutoDiscoverMission]
	public class Mission53 : Mission
	{
		/// <summary>
		/// HeadBump touches so far. Save keeps the count while the mission is incomplete, and Load
		/// restores it.
		/// </summary>
		private int hit;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission53"/> class.
		/// </summary>
		public Mission53() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of HeadBumps that has to be hit.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			// Zeroed on every Init, so a count restored by Load survives only if Load runs after
			// Init.
			this.hit = 0;
			this.Reset();

			float percent = ((float)this.hit / (float)this.goal) * 100f;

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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.HeadBump)
				{
					this.hit++;

					// Example: 2 of 5 gives 40; 1 of 3 gives 33.33, shown as 34.
					float percent = ((float)this.hit / (float)this.goal) * 100f;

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

			// A completed mission saves an empty list, so Load keeps the current count.
			if (!this.IsComplete())
			{
				objects.Add(this.hit);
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
				// Needs a boxed int. Any other stored type throws InvalidCastException.
				this.hit = (int)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			// Zeroed along with the base clear, so a cleared mission does not resume from the old
			// count.
			this.hit = 0;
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
			return "HELMET_REQUIRED";
		}
	}
}
