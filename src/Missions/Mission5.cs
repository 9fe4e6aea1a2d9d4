namespace Missions
{
	/// <summary>
	/// Mission 5: Approach the bomb
	/// </summary>
	[AutoDiscoverMission]
	public class Mission5 : Mission
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission5"/> class.
		/// </summary>
		public Mission5() { }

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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Bomb)
				{
					// One Bomb touch completes the mission; further touches set 100 again.
					this.SetProgress(100f, true);
				}
			}
		}

		/// <summary>
		/// Gets the description to display in the UI.
		/// </summary>
		public override string GetIconDescription()
		{
			// Fixed at 1 because a single touch completes the mission.
			return "1";
		}

		/// <summary>
		/// Gets the name we want to send as a part of progress report to analytics.
		/// </summary>
		public override string GetAnalyticsName()
		{
			// A fixed name with no goal in it.
			return "LIVE_DANGEROUSLY";
		}
	}
}
