namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 39: Dodge 5 non-lethal weapons
	/// </summary>
	[AutoDiscoverMission]
	public class Mission39 : Mission
	{
		/// <summary>
		/// NonLethal dodges. There is no Save or Load here, so the count starts from 0 on each
		/// Init.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission39"/> class.
		/// </summary>
		public Mission39() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of non-lethal weapons to dodge.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			this.dodge = 0;
			this.Reset();

			float percent = ((float)this.dodge / (float)this.goal) * 100f;

			this.SetProgress(Mathf.Ceil(percent), true);
			this.SetMissionName(this.goal.ToString());
			base.Init();
		}

		/// <summary>
		/// Sends info(s) about the thing you need to do for accomplishing the mission.
		/// </summary>
		public override void SendInfo(MissionInformation info)
		{
			// Counts Miss info only; touching a weapon neither adds nor subtracts.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.NonLethal)
				{
					this.dodge++;

					// Example: 2 of 5 gives 40; 3 of 5 gives 60; the fifth miss gives 100.
					float percent = ((float)this.dodge / (float)this.goal) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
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
			// A fixed name; the goal is not included.
			return "DODGE_NONLETHAL";
		}
	}
}
