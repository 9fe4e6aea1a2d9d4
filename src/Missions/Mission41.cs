namespace Missions
{
	/// <summary>
	/// Mission 41: Pop the Volcano AND set the world on FIRE!!
	/// </summary>
	[AutoDiscoverMission]
	public class Mission41 : Mission
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission41"/> class.
		/// </summary>
		public Mission41() { }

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
			if (info.InfoType == MissionInformation.Type.Touch)
			{
				MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Volcano)
				{
					// One Volcano touch completes the mission. Mission42 counts the same touch
					// against its dodges.
					this.SetProgress(100f, true);
				}
			}
		}

		/// <summary>
		/// Gets the description to display in the UI.
		/// </summary>
		public override string GetIconDescription()
		{
			// Empty because no count applies to this mission.
			return string.Empty;
		}

		/// <summary>
		/// Gets the name we want to send as a part of progress report to analytics.
		/// </summary>
		public override string GetAnalyticsName()
		{
			return "PYROMANIA";
		}
	}
}
