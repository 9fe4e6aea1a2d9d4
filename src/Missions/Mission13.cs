/*
 * Completes in a single step when a Timeout event names the Boat power-up. Init runs Reset, which
 * sets progress back to 0.
 */
using System;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission13 : Mission
    {
        public Mission13()
        {
        }

        public override void Init(int xValue = 0)
        {
            Reset();
            SetMissionName(string.Empty);
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Timeout)
            {
                // The info object must be a MissionTimoutInfo, since the Timeout type was just
                // checked.
                var timeoutInfo = (MissionInfo.MissionTimoutInfo)info;
                // Timeout events for any other power-up leave progress unchanged.
                if (timeoutInfo.target == StateSwitcher.PowerUps.Boat)
                {
                    SetProgress(100.0f, true);
                }
            }
        }

        public override void Reset()
        {
            SetProgress(0.0f, true);
        }

        public override string GetIconDescription()
        {
            return string.Empty;
        }

        public override string GetAnalyticsName()
        {
            return "CAPTAIN";
        }
    }
}
