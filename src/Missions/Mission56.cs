namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 56: Dodge 3 wet floors
	/// </summary>
	[AutoDiscoverMission]
	public class Mission56 : Mission
	{
		/// <summary>
		/// Puddle dodges. Mission31 counts Puddle touches instead. There is no Save or Load here.
		/// </summary>
		private int dodge;
		private int goal; 

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission56"/> class.
		/// </summary>
		public Mission56() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of wet floors to dodge.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			this.dodge = 0;
			this.Reset();

			// Without parentheses this still divides first, since / and * run left to right.
			// Example: 1 of 3 gives 33.33, shown as 34.
			float percent = (float)this.dodge / (float)this.goal * 100f;

			this.SetProgress(Mathf.Ceil(percent), true);
			this.SetMissionName(this.goal.ToString());
			base.Init();
		}

		/// <summary>
		/// Sends info(s) about the thing you need to do for accomplishing the mission.
		/// </summary>
		public override void SendInfo(MissionInformation info)
		{
			// Miss info only; touching a puddle changes nothing here.
			if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.Puddle)
				{
					this.dodge++;

					float percent = (float)this.dodge / (float)this.goal * 100f;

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
			return "DODGE_THE_PUDDLE";
		}
	}
}
