/*
 * Tallies touches on pizza targets and turns the tally into a rounded-up percentage of the goal
 * given to Init. Save keeps the tally only while the mission is unfinished, and Load restores it
 * from the first list entry. ClearMission zeroes the tally before the base clear. The base Reset
 * cannot touch this private field, so a loaded tally survives Init.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission111 : Mission
    {
        private int touch;
        private int goal;

        public Mission111()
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
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Pizza)
                {
                    touch++;
                    // Goal 4 with three touches gives 75. Goal 3 with one touch gives 33.33,
                    // rounded up to 34.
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
            // Both null and the empty list saved after completion leave the tally unchanged.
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
            return "YUMMY_PIZZA";
        }
    }
}
