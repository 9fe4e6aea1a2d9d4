/*
 * Counts touches on explosion triggers toward the goal passed to Init and reports the count as a
 * rounded-up percentage. SendInfo raises the count from Touch events. Save and Load carry an
 * unfinished count between sessions, and ClearMission zeroes it. Reset is the base one and cannot
 * reach this private count, so a value restored by Load before Init shows in the first progress
 * update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission110 : Mission
    {
        private int explosions;
        private int goal;

        public Mission110()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            // Ceil rounds partial progress up. Goal 3 with 2 explosions gives 66.67, which is
            // shown as 67.
            float percent = (float)explosions / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.ExplosionTrigger)
                {
                    explosions++;
                    float percent = (float)explosions / (float)goal * 100.0f;
                    SetProgress(Mathf.Ceil(percent), true);
                }
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            // A completed mission saves an empty list, and Load treats that as nothing to restore.
            if (!IsComplete())
            {
                objects.Add(explosions);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            if (objects != null && objects.Count > 0)
            {
                // The first entry must be a boxed int for this cast to succeed.
                explosions = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            explosions = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "EXPLOSION_TRIGGERED";
        }
    }
}
