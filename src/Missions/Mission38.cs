namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 38: Get entangled in ropes
	/// </summary>
	[AutoDiscoverMission]
	public class Mission38 : Mission
	{
		/// <summary>
		/// Counts RolledRope touches. There is no Save or Load here, so the count starts from 0 on
		/// each Init.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission38"/> class.
		/// </summary>
		public Mission38() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of ropes to get entangled in.</param>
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
			// Uses Touch info, unlike Mission49, which counts RolledRope misses.
			if (info.InfoType == MissionInformation.Type.Touch)
			{
				MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.RolledRope)
				{
					this.dodge++;

					// Example: 2 of 3 gives 66.67, shown as 67; the third touch gives 100.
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
			// A fixed name; the goal is not included, unlike the HIT_ missions.
			return "ENTANGLED";
		}
	}
}
