namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 30: That was close!!!
	/// </summary>
	[AutoDiscoverMission]
	public class Mission30 : Mission
	{
		private int goal;
		/// <summary>
		/// Sharks dodged so far. Save keeps the count while the mission is incomplete.
		/// </summary>
		private int dodges;
	
		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission30"/> class.
		/// </summary>
		public Mission30() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Sharks to dodge to complete mission.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;

			// This Reset leaves dodges alone, so a count already restored still shows in the
			// progress below.
			this.Reset();

			// Example: 1 of 3 gives 33.33, shown as 34 because Ceil rounds up.
			float percent = ((float)this.dodges / (float)this.goal) * 100f;

			this.SetProgress(Mathf.Ceil(percent), true);
			this.SetMissionName(this.goal.ToString());
			base.Init();
		}

		/// <summary>
		///  Registers miss of the mission description.
		/// </summary>
		public override void SendInfo(MissionInformation info)
		{
			// Counts Miss info, not Touch: a shark that passes without contact is a dodge.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.Shark)
				{
					this.dodges++;

					float percent = ((float)this.dodges / (float)this.goal) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
		}

		/// <summary>
		/// Resets the progress.
		/// </summary>
		public override void Reset()
		{
			// Adds nothing to the base reset. The dodges count is not cleared here, only by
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
				objects.Add(this.dodges);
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
				this.dodges = (int)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			this.dodges = 0;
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
			return "THAT_WAS_CLOSE";
		}
	}
}
