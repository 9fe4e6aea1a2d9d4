/*
 * Counts touches on toilet targets and reports them as a rounded-up share of the goal. SendInfo
 * does the counting, and Save and Load persist an unfinished count as the first list entry.
 * ClearMission resets it to zero before the base clear. Because Reset is not overridden and cannot
 * reach the private count, Init keeps any loaded value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission113 : Mission
    {
        private int touch;
        private int goal;

        public Mission113()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            float percent = (float)touch / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Toilet)
                {
                    touch++;
                    // Goal 8 with 5 touches gives 62.5, which is rounded up to 63.
                    float percent = (float)touch / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            if (!IsComplete())
            {
                objects.Add(touch);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            // A null or empty list is skipped. Otherwise, only the first entry is read.
            if (objects != null && objects.Count > 0)
            {
                touch = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            touch = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "YUMMY_TOILET";
        }
    }
}
