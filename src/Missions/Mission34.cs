namespace Missions
{
	using UnityEngine;

	/// <summary>
	/// Mission 34: Hit 3 bottles
	/// </summary>
	[AutoDiscoverMission]
	public class Mission34 : Mission
	{
		/// <summary>
		/// Thrown bottle hits. There is no Save or Load override here, so this class keeps no count
		/// between sessions.
		/// </summary>
		private int hit;
		private int goal; 

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission34"/> class.
		/// </summary>
		public Mission34() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of bottles that have to be hit.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			// Zeroed before progress is computed, so every Init starts at 0 percent.
			this.hit = 0;
			this.Reset();

			float percent = ((float)this.hit / (float)this.goal) * 100f;

			this.SetProgress(Mathf.Ceil(percent), true);
			this.SetMissionName(this.goal.ToString());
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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.ThrownBottle)
				{
					this.hit++;

					// Example: 2 of 3 gives 66.67, shown as 67; the third hit gives 100.
					float percent = ((float)this.hit / (float)this.goal) * 100f;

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
			// The goal is part of the name: goal 3 gives "HIT_3_BOTTLES".
			return "HIT_" + this.goal.ToString() + "_BOTTLES";
		}
	}
}
