namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 49: Dodge 3 ropes
	/// </summary>
	[AutoDiscoverMission]
	public class Mission49 : Mission
	{
		/// <summary>
		/// RolledRope dodges. There is no Save or Load here, so the count starts from 0 on each
		/// Init.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission49"/> class.
		/// </summary>
		public Mission49() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of ropes to dodge.</param>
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
			// Miss info only. Mission38 counts RolledRope touches instead.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.RolledRope)
				{
					this.dodge++;

					// Example: 2 of 3 gives 66.67, shown as 67; the third miss gives 100.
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
			return "DODGE_THE_ROPE";
		}
	}
}
