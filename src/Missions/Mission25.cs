/*
 * Counts bombs avoided, reported as Miss events with the Bomb target, toward the goal as a
 * rounded-up percentage. Save and Load keep an unfinished count between sessions, and ClearMission
 * resets it. Init recomputes progress from the current count after the base Reset, which cannot
 * modify this private field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission25 : Mission
    {
        private int dodge;
        private int goal;

        public Mission25()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            float percent = (float)dodge / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            // This reacts to Miss events, not touches, so the count grows when a bomb is passed
            // without contact.
            if (info.InfoType == MissionInformation.Type.Miss)
            {
                var missInfo = (MissionInfo.MissionMissInfo)info;
                if (missInfo.target == MissionInfo.MissionMissInfo.Target.Bomb)
                {
                    dodge++;
                    // Goal 6 with 5 dodges gives 83.33, shown as 84.
                    float percent = (float)dodge / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            if (!IsComplete())
            {
                objects.Add(dodge);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            if (objects != null && objects.Count > 0)
            {
                dodge = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            dodge = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "BOMBER";
        }
    }
}
