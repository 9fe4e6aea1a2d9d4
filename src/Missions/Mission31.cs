namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 31: Those puddles you can't avoid "JUMP!!!"
	/// </summary>
	[AutoDiscoverMission]
	public class Mission31 : Mission
	{
		/// <summary>
		/// Puddle touches counted so far. Mission56 counts Puddle misses instead. Save keeps the
		/// count while the mission is incomplete.
		/// </summary>
		private int puddleSlips;
		private int goal; // target in puddle slips

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission31"/> class.
		/// </summary>
		public Mission31() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Target of puddles.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			// Reset does not zero puddleSlips, so a restored count still feeds the progress below.
			this.Reset();

			// Example: 4 of 5 gives 80; 1 of 3 gives 33.33, shown as 34.
			float percent = ((float)this.puddleSlips / (float)this.goal) * 100f;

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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Puddle)
				{
					this.puddleSlips++;

					float percent = ((float)this.puddleSlips / (float)this.goal) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
		}

		/// <summary>
		/// Resets mission for new level.
		/// </summary>
		public override void Reset()
		{
			// Only forwards to the base. puddleSlips survives a reset and is cleared only by
			// ClearMission.
			base.Reset();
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
				objects.Add(this.puddleSlips);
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
				this.puddleSlips = (int)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			this.puddleSlips = 0;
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
			return "THOSE_PUDDLES";
		}
	}
}
