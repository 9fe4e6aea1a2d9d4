/*
 * Completes after three Miss events whose target is BrokenScaffold. Reset, which Init calls,
 * zeroes the counter and progress, and the counter is not saved.
 */
using UnityEngine;
using System;
using CoreFramework;

namespace Missions
{
	public class Mission8 : Mission
	{

		int counter;

		public Mission8 ()
		{

		}

		public override void Init(int xValue = 0)
		{
			Reset ();
			SetMissionName (string.Empty);
			base.Init ();
		}

		public override void SendInfo(MissionInformation info)
		{
			switch (info.InfoType) {
			case MissionInformation.Type.Miss:

				MissionInfo.MissionMissInfo miss = (MissionInfo.MissionMissInfo) info;
				if(miss.target == MissionInfo.MissionMissInfo.Target.BrokenScaffold)
				{
					counter++;
					// Progress stays 0 for the first two misses, with no partial percentages. The
					// equality test means only the third miss sets 100.
					if(counter == 3)
					{
						SetProgress(100);
					}
				}
				break;
			}
		}

		public override void Reset()
		{
			counter = 0;
			SetProgress (0);
		}

		public override string GetIconDescription()
		{
			// The icon shows "1" whatever xValue Init received.
			return "1";
		}

		public override string GetAnalyticsName()
		{
			return "EASY AS FALLING OFF A LOG";
		}
	
	}
}
