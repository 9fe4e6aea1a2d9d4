namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 50: Dodge 30 rubbles
	/// </summary>
	[AutoDiscoverMission]
	public class Mission50 : Mission
	{
		/// <summary>
		/// Trash dodges. There is no Save or Load here, so the count starts from 0 on each Init.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission50"/> class.
		/// </summary>
		public Mission50() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of rubbles that has to be dodged.</param>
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
			// Miss info only; touching Trash changes nothing here.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.Trash)
				{
					this.dodge++;

					// Example: 10 of 30 gives 33.33, shown as 34; the thirtieth miss gives 100.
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
			return "DODGE_THE_RUBBLE";
		}
	}
}
