namespace Missions
{
	/// <summary>
	/// Mission 54: Tutorial completed
	/// </summary>
	[AutoDiscoverMission]
	public class Mission54 : Mission
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission54"/> class.
		/// </summary>
		public Mission54() { }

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
					// Uses the same trigger as Mission55: any completed level sets 100.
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
			return "TUTORIAL_COMPLETED";
		}
	}
}
