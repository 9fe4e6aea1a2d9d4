/*
 * Adds frame time to a timer while the game has started and the player is alive, and reports it as
 * an unrounded percentage of a goal in seconds.
 */
using UnityEngine;
using CoreFramework;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission81 : Mission
	{

		float goal;
		float timer;

		public Mission81 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			goal = (float)xValue;
			timer = 0f;

			Reset ();
			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void Update()
		{
			// An early return also skips base.Update, so the base logic runs only in frames that
			// are counted.
			if(!GameController.Instance.GetGameStarted() || GameController.Instance.stateSwitcher.GetCurrentControl().playerDead)
				return;

			timer += Time.deltaTime;
			// For example, with goal 60, 15 s of play gives 25.
			SetProgress (timer / goal * 100f);

			base.Update ();
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
		public override string GetAnalyticsName()
		{
			return "SURVIVED_" + goal + "_SECONDS";
		}

	}
}
