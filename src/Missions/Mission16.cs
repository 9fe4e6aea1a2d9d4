/*
 * Counts Record touches toward the goal and shows the count as a rounded-up percentage. The count
 * survives between sessions through Save and Load, and ClearMission is the only code here that
 * zeroes it. Init does not call Reset. It just recomputes progress from whatever count the field
 * already holds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission16 : Mission
    {
        private int records;
        private int goal;

        public Mission16()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            // With goal 10 and 7 records restored by Load, progress starts at 70.
            float percent = (float)records / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Record)
                {
                    records++;
                    float percent = (float)records / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            // Once complete, Save returns an empty list, and Load then keeps the count unchanged.
            if (!IsComplete())
            {
                objects.Add(records);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            // Both a null list and an empty one are skipped. Otherwise, the first entry must be a
            // boxed int.
            if (objects != null && objects.Count > 0)
            {
                records = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            records = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "RECORD_HOLDER";
        }
    }
}
