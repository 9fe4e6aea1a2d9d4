namespace Missions
{
	/// <summary>
	/// Mission 55: Complete level
	/// </summary>
	[AutoDiscoverMission]
	public class Mission55 : Mission
	{
		public Mission55() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Not used.</param>
		public override void Init(int xValue = 0)
		{
			// xValue is ignored. There is no goal or counter, only the progress value.
			this.Reset();
			this.SetMissionName(string.Empty);
			base.Init();
		}

		/// <summary>
		/// Sends info(s) about the thing you need to do for accomplishing the mission.
		/// </summary>
		public override void SendInfo(MissionInformation info)
		{
			// Reacts only to Level info; Level info with completed false leaves progress
			// unchanged.
			if (info.InfoType == MissionInformation.Type.Level)
			{
				MissionInfo.MissionLevelInfo levelInfo = (MissionInfo.MissionLevelInfo)info;

				if (levelInfo.completed)
				{
					// One completed level is enough; there is no level count.
					this.SetProgress(100f, true);
				}
			}
		}

		/// <summary>
		/// Gets the description to display in the UI.
		/// </summary>
		public override string GetIconDescription()
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the name we want to send as a part of progress report to analytics.
		/// </summary>
		public override string GetAnalyticsName()
		{
			return "LEVEL_COMPLETED";
		}
	}
}
