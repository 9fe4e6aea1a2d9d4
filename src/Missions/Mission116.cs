/*
 * Counts hits on thrown curl targets within one Init cycle and reports them as a rounded-up
 * percentage of the goal. There is no Save or Load here, and Init sets the hit count back to zero
 * every time it runs, so hits never carry over.
 */
using UnityEngine;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission116 : Mission
    {
        private int hit;
        private int goal;

        public Mission116()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            hit = 0;
            Reset();
            // hit was just set to zero, so this sets progress to 0 for any positive goal.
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
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.ThrownCurl)
                {
                    hit++;
                    // Goal 3 with 2 hits gives 66.67, rounded up to 67.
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
            // The name embeds the goal, so goal 5 reports as HIT_5_SHOES.
            return "HIT_" + goal.ToString() + "_SHOES";
        }
    }
}
