namespace Missions
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Mission 42: Dodge 30 flames from the Volcano
	/// </summary>
	[AutoDiscoverMission]
	public class Mission42 : Mission
	{
		/// <summary>
		/// Net dodges: Volcano misses add one and Volcano touches take one away, so the count can
		/// go negative.
		/// </summary>
		private int dodge;
		private int goal;

		/// <summary>
		/// Initializes a new instance of the <see cref="Missions.Mission42"/> class.
		/// </summary>
		public Mission42() { }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="xValue">Amount of flames to dodge.</param>
		public override void Init(int xValue = 0)
		{
			this.goal = xValue;
			// Zeroed on every Init, so a count restored by Load survives only if Load runs after
			// Init.
			this.dodge = 0;
			this.Reset();

			// Max clamps only the shown ratio at 0; the count itself stays negative.
			float percent = (Mathf.Max(0, (float)this.dodge / (float)this.goal)) * 100f;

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

				if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Volcano)
				{
					// Example with goal 30: two touches from 0 leave -2, shown as 0 percent. Three
					// misses then reach 1, shown as 4.
					this.dodge--;

					float percent = (Mathf.Max(0, (float)this.dodge / (float)this.goal)) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
			else if (info.InfoType == MissionInformation.Type.Miss)
			{
				MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;

				if (missInfo.target == MissionInfo.MissionMissInfo.Target.Volcano)
				{
					this.dodge++;

					float percent = (Mathf.Max(0, (float)this.dodge / (float)this.goal)) * 100f;

					this.SetProgress(Mathf.Ceil(percent), true);
				}
			}
		}

		/// <summary>
		/// Save mission and progress to the binary file.
		/// </summary>
		public override List<object> Save()
		{
			List<object> objects = new List<object>();

			if (!this.IsComplete())
			{
				// A negative count is saved as it is.
				objects.Add(this.dodge);
			}

			return objects;
		}

		/// <summary>
		/// Load mission from the binary file.
		/// </summary>
		public override void Load(List<object> objects)
		{
			if (objects != null && objects.Count > 0)
			{
				// Needs a boxed int. Any other stored type throws InvalidCastException.
				this.dodge = (int)objects[0];
			}
		}

		/// <summary>
		/// Clears the mission.
		/// </summary>
		public override void ClearMission()
		{
			this.dodge = 0;
			base.ClearMission();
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
			// The goal is part of the name: goal 30 gives "DODGE_30_FLAMES".
			return "DODGE_" + this.goal.ToString() + "_FLAMES";
		}
	}
}
