/*
 * Accumulates meters run while the scroll controller reports useAttic, toward the goal, across
 * separate attic stretches and across sessions. substraction is a baseline where -1 means no
 * stretch is in progress. On the first attic frame, Update records the baseline. After that it
 * measures from the baseline, and on leaving the attic it adds the stretch into distance and
 * resets the baseline. Only the banked distance is saved.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Missions
{
    [AutoDiscoverMission]
    public class Mission28 : Mission
    {
        private float distance;
        private int goal;
        /// <summary>
        /// Meter reading when the current attic stretch began, or -1 between stretches.
        /// </summary>
        private float substraction;
        private float currentDistance;

        public Mission28()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            float percent = distance / (float)goal * 100.0f;
            SetProgress(Mathf.Ceil(percent), true);
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void Update()
        {
            if (GameController.Instance.ScrollController.useAttic)
            {
                if (substraction == -1) substraction = GameController.Instance.ScrollController.GetMetersF();
                else
                {
                    currentDistance = GameController.Instance.ScrollController.GetMetersF() - substraction;
                    // With 120 meters banked, goal 500, entry at 800 and meters now 880, this
                    // gives (80 + 120) / 500 * 100 = 40.
                    SetProgress(((currentDistance + distance) / (float)goal) * 100.0f, true);
                }
            }
            else if (substraction != -1)
            {
                // Banks the last measured stretch, so in that example the next stretch starts from
                // 200.
                distance += currentDistance;
                substraction = -1;
            }
        }

        public override List<object> Save()
        {
            List<object> objects = new List<object>();
            if (!IsComplete())
            {
                // The currentDistance of an open stretch is not included. The value is boxed as a
                // float, which Load casts back.
                objects.Add(distance);
            }
            return objects;
        }

        public override void Load(List<object> objects)
        {
            if (objects != null && objects.Count > 0)
            {
                distance = (float)objects[0];
            }
        }

        public override void Reset()
        {
            substraction = -1;
            currentDistance = 0;
            base.Reset();
        }

        public override void ClearMission()
        {
            distance = 0;
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "ATTIC_RUN";
        }
    }
}
