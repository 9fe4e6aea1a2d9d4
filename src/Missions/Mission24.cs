/*
 * Counts Burger touches toward the goal and shows the count as a rounded-up percentage. The count
 * carries across sessions through Save and Load while the mission is unfinished, and ClearMission
 * zeroes it. Init recomputes progress after the base Reset, which cannot change this private
 * count, so a loaded value appears immediately.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission24 : Mission
    {
        private int touch;
        private int goal;

        public Mission24()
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
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Burger)
                {
                    touch++;
                    // Goal 5 with 2 touches gives 40. Goal 3 with 1 touch gives 33.33, rounded up
                    // to 34.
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
            // A null or empty list leaves touch as it was.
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
            return "YUMMY_BURGER";
        }
    }
}
