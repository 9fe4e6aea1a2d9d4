/*
 * Counts Rope touches toward the goal and reports them as a rounded-up percentage. SendInfo
 * increments the count, Save writes it only while the mission is incomplete, and Load restores it
 * from the first list entry. ClearMission zeroes the count before the base clear. The base Reset
 * in Init cannot reach this private field, so a loaded count is kept.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission22 : Mission
    {
        private int ropeUses;
        private int goal;

        public Mission22()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            float percent = (float)ropeUses / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Rope)
                {
                    ropeUses++;
                    // Goal 7 with 3 uses gives 42.86, rounded up to 43.
                    float percent = (float)ropeUses / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            // After completion the list is empty, so Load restores nothing.
            if (!IsComplete())
            {
                objects.Add(ropeUses);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            if (objects != null && objects.Count > 0)
            {
                ropeUses = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            ropeUses = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "WELCOME_TO_THE_JUNGLE";
        }
    }
}
