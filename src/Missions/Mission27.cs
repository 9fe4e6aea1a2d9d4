/*
 * Counts Drum touches toward the goal and shows them as a rounded-up percentage. Save writes the
 * count only while the mission is incomplete, Load restores it from the first entry, and
 * ClearMission zeroes it. Init skips Reset and recomputes progress from the current count.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission27 : Mission
    {
        private int drums;
        private int goal;

        public Mission27()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            // Goal 12 with 5 drums gives 41.67, rounded up to 42.
            float percent = (float)drums / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Drum)
                {
                    drums++;
                    float percent = (float)drums / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            if (!IsComplete())
            {
                objects.Add(drums);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            // Null or empty input is skipped. Otherwise, the first entry must be a boxed int.
            if (objects != null && objects.Count > 0)
            {
                drums = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            drums = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "DRUMMER";
        }
    }
}
