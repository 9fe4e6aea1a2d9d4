/*
 * Jumps to full progress when a Timeout event names the Balloon power-up, but only while the
 * failed flag is clear. Init and Reset both clear that flag, and Reset also sets progress to 0.
 */
using System;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission14 : Mission
    {
        private bool failed;

        public Mission14()
        {
        }

        public override void Init(int xValue = 0)
        {
            failed = false;
            Reset();
            SetMissionName(string.Empty);
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            // Both conditions are checked together, so while failed is true every event is
            // ignored.
            if (info.InfoType == MissionInformation.Type.Timeout && !failed)
            {
                var timeoutInfo = (MissionInfo.MissionTimoutInfo)info;
                // Timeouts of other power-ups leave progress unchanged.
                if (timeoutInfo.target == StateSwitcher.PowerUps.Balloon)
                {
                    SetProgress(100.0f, true);
                }
            }
        }

        public override void Reset()
        {
            SetProgress(0.0f, true);
            failed = false;
        }

        public override string GetIconDescription()
        {
            return string.Empty;
        }

        public override string GetAnalyticsName()
        {
            return "BALLOONIST";
        }
    }
}
