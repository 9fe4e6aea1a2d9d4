namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 46: Dodge 3 bowling balls
	/// </summary>
	[AutoDiscoverMission]
	public class Mission46 : Mission
	{
		/// <summary>
		/// Thrown bowling balls dodged. There is no Save or Load here, so the count starts from 0
		/// on each Init.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission46"/> class.
		/// </summary>
		public Mission46() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of bowling balls that have to be dodged.</param>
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
			// Miss info only. Mission36 counts ThrownBowling touches instead.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.ThrownBowling)
				{
					this.dodge++;

					// Example: 1 of 3 gives 33.33, shown as 34; the third miss gives 100.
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
			// The goal is part of the name: goal 3 gives "DODGE_3_BOWLING_BALLS".
			return "DODGE_" + this.goal.ToString() + "_BOWLING_BALLS";
		}
	}
}
