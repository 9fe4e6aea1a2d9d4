/*
 * Counts hits on thrown ice skate targets toward the goal as a rounded-up percentage. The count
 * lives only between Init calls: it has no Save or Load, and Init zeroes it before computing the
 * starting progress.
 */
using UnityEngine;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission117 : Mission
    {
        private int hit;
        private int goal;

        public Mission117()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            hit = 0;
            Reset();
            // Because hit is 0 here, starting progress is 0.
            float percent = (float)hit / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                MissionInfo.MissionTouchInfo touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.ThrownIceSkate)
                {
                    hit++;
                    // Goal 4 with 1 hit gives 25. A fifth hit would give 125.
                    float percent = (float)hit / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            // Built from the goal, so goal 10 reports as HIT_10_SHOES.
            return "HIT_" + goal.ToString() + "_SHOES";
        }
    }
}
