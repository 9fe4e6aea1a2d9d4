/*
 * Counts touches on telephone booth targets toward the goal set by Init and shows the count as a
 * rounded-up percentage. The count moves between sessions through Save and Load, but only while
 * the mission is incomplete. ClearMission is the one place here that zeroes it. Init recomputes
 * progress from whatever the count holds after the base Reset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission112 : Mission
    {
        private int touch;
        private int goal;

        public Mission112()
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
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.TelephoneBooth)
                {
                    touch++;
                    // Goal 6 with 4 touches gives 66.67, shown as 67. The sixth touch reaches 100.
                    float percent = (float)touch / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            // Once complete, the saved list is empty, so a later Load leaves touch untouched.
            if (!IsComplete())
            {
                objects.Add(touch);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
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
            return "YUMMY_TELEPHONE_BOOTH";
        }
    }
}
