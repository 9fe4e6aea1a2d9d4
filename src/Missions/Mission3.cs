namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 3: Slip on bananas
	/// </summary>
	[AutoDiscoverMission]
	public class Mission3 : Mission
	{
		/// <summary>
		/// Banana slips counted so far. Save keeps the count while the mission is incomplete, and
		/// Load restores it.
		/// </summary>
		private int bananaSlips;
		private int goal; // target in banana slips

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission3"/> class.
		/// </summary>
		public Mission3() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Banana slips to complete mission.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;

			// The casts keep the division in float; integer division would give 0 until the goal
			// is reached. Example: 2 of 3 gives 66.67, shown as 67.
			float percent = ((float)this.bananaSlips / (float)this.goal) * 100f;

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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Banana)
				{
					this.bananaSlips++;

					float percent = ((float)this.bananaSlips / (float)this.goal) * 100f;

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
				objects.Add(this.bananaSlips);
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
				// Unboxing needs a boxed int. Any other stored type throws InvalidCastException.
				this.bananaSlips = (int)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			// Zeroed along with the base clear, so a cleared mission does not resume from the old
			// count.
			this.bananaSlips = 0;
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
			return "BANANA_SLIP";
		}
	}
}
