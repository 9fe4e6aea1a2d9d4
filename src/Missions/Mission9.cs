/*
 * Tracks coins toward a goal in one of two ways, chosen per Coin touch. In endless levels it adds
 * the amount carried by each touch to a count that Save, Load and ClearMission keep. In other
 * levels it reads the game's current coin total. Both paths report a rounded-up percentage of the
 * goal.
 */
using UnityEngine;
using System;
using CoreFramework;
using System.Collections.Generic;

namespace Missions
{
	[AutoDiscoverMission]
	public class Mission9 : Mission
	{

		int coins;
		int goal;

		public Mission9 ()
		{
						
		}

		public override void Init(int xValue = 0)
		{
			goal = xValue;
			// Init does not zero coins, so a count already restored by Load shows at once. For
			// example, 40 coins with goal 100 shows 40.
			float progress = (float)coins / (float)goal * 100;
			SetProgress (Mathf.Ceil (progress));				

			SetMissionName (goal.ToString ());
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Touch:
				MissionInfo.MissionTouchInfo touch = (MissionInfo.MissionTouchInfo) info;
				if(touch.target == MissionInfo.MissionTouchInfo.Target.Coin)
				{
					float progress = 0;
					if(GameController.Instance.IsEndlessLevel()){
						// The touch's first argument must be a boxed int. It is the amount added,
						// so one touch can add several coins.
						coins += (int)touch.arguments[0];
						progress = (float)coins / (float)goal * 100;
					}
					else{						
						// Here progress follows the game's current coin total, not a sum of
						// touches, and the stored count is left alone.
						progress = (float)GameController.Instance.GetPlayerGameCoins() / (float)goal * 100;
					}
					SetProgress (Mathf.Ceil (progress));				
				}
				break;
			}
		}

		public override List<object> Save()
		{
			List<object> missionData = new List<object> ();
			// A completed mission saves an empty list, so Load then keeps the existing count.
			if(!IsComplete())
			{
				missionData.Add(coins);
			}
			return missionData;
		}

		public override void Load(List<object> objects)
		{
			if(objects != null && objects.Count > 0)
			{
				// Unboxes directly to int, so the saved element must be a boxed int.
				coins = (int)objects[0];
			}
		}

		public override void ClearMission()
		{
			coins = 0;
			base.ClearMission ();
		}

		public override string GetIconDescription()
		{
			return goal.ToString();
		}
	
		public override string GetAnalyticsName()
		{
			return "COLLECTOR"; 
		}

	}
}
