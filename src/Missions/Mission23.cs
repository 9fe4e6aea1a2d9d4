/*
 * Counts Crowd touches made while the balloon power-up is active toward the goal, counting at most
 * one per half second. Each PowerUp event updates a flag, true for Balloon and false for any other
 * power-up, and Touch events count only while that flag is set. The count persists through Save
 * and Load and is cleared by ClearMission. Reset clears only the flag and the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission23 : Mission
    {
        private int crowdTouches;
        private int goal;
        /// <summary>
        /// Set from the most recent PowerUp event, so any non-balloon pickup turns counting off.
        /// </summary>
        private bool usingBalloons;
        /// <summary>
        /// Time.time after which the next crowd touch may count.
        /// </summary>
        private float cooldown;

        public Mission23()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            float percent = (float)crowdTouches / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.PowerUp)
            {
                var powerupInfo = (MissionInfo.MissionPowerupInfo)info;
                if (powerupInfo.target == StateSwitcher.PowerUps.Balloon)
                {
                    usingBalloons = true;
                }
                else
                {
                    usingBalloons = false;
                }
            }

            if (usingBalloons)
            {
                if (info.InfoType == MissionInformation.Type.Touch)
                {
                    var touchInfo = (MissionInfo.MissionTouchInfo)info;
                    if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Crowd)
                    {
                        // Touches at 10.0, 10.3 and 10.6 seconds count twice. The touch at 10.0
                        // sets the cooldown to 10.5, so 10.3 is ignored and 10.6 counts.
                        if (Time.time > cooldown)
                        {
                            crowdTouches++;
                            float percent = (float)crowdTouches / (float)goal * 100.0f;
                            SetProgress(Mathf.Ceil(percent), true);
                            cooldown = Time.time + 0.5f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// crowdTouches is left alone here, so a loaded count survives Init, which calls this
        /// method.
        /// </summary>
        public override void Reset()
        {
            usingBalloons = false;
            cooldown = 0.0f;
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            if (!IsComplete())
            {
                objects.Add(crowdTouches);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            if (objects != null && objects.Count > 0)
            {
                crowdTouches = (int)objects[0];
            }
        }

        public override void ClearMission()
        {
            crowdTouches = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "TOO_HEAVY_TO_FLY";
        }
    }
}
