/*
 * Completes when a Timeout event for the Stone power-up arrives. Init only sets progress to 0
 * before base.Init and sets no mission name.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	public class Mission95 : Mission
	{

		public Mission95 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			SetProgress (0);		
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{

			switch (info.InfoType) {
			case MissionInformation.Type.Timeout:
			
				MissionInfo.MissionTimoutInfo timout = (MissionInfo.MissionTimoutInfo) info;
				// Timeouts of other power-ups leave progress at 0.
				if(timout.target == StateSwitcher.PowerUps.Stone)
				{
					SetProgress(100);
				}
				break;
			}
		}

		public override string GetIconDescription()
		{
			return string.Empty;
		}
	
		public override string GetAnalyticsName()
		{
			return "ZORBONAUT";
		}

	}
}
