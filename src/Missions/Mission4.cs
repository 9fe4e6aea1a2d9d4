namespace Missions
{
	/// <summary>
	/// Mission 4: Break some glasses
	/// </summary>
	[AutoDiscoverMission]
	public class Mission4 : Mission
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission4"/> class.
		/// </summary>
		public Mission4() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Not used.</param>
		public override void Init(int xValue = 0)
		{
			// The Reset below only sets progress to 0; xValue is ignored.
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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Glass)
				{
					// Any single Glass touch completes the mission; there is no counter.
					this.SetProgress(100f, true);
				}
			}
		}

		/// <summary>
		/// Resets the progress.
		/// </summary>
		public override void Reset()
		{
			// Replaces the base reset entirely without calling it; only progress is set.
			this.SetProgress(0f, true);
		}

		/// <summary>
		/// Gets the description to display in the UI.
		/// </summary>
		public override string GetIconDescription()
		{
			// Fixed at 1 because one touch completes the mission.
			return "1";
		}

		/// <summary>
		/// Gets the name we want to send as a part of progress report to analytics.
		/// </summary>
		public override string GetAnalyticsName()
		{
			return "CARELESS";
		}
	}
}
