/*
 * Fails if a coin is touched before the run distance reaches the goal, and otherwise shows that
 * distance as a percentage of it. Update refreshes the cached distance only after the game has
 * started. SendInfo reads that cached value to decide whether a coin still counts against the
 * mission. Init stores the goal and calls Reset, which zeroes distance and progress.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission21 : Mission
    {
        private float goal;
        private float distance;

        public Mission21()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void Update()
        {
            // Before the game starts, distance and progress keep their current values.
            if (!GameController.Instance.GetGameStarted()) return;

            distance = GameController.Instance.ScrollController.GetMetersF();
            SetProgress(distance / goal * 100.0f, true);
            base.Update();
        }

        public override void SendInfo(MissionInformation info)
        {
            // After the goal, coin touches are ignored. With goal 500, a coin at 499 meters fails
            // the mission and one at 500 does not.
            if (distance < goal)
            {
                if (info.InfoType == MissionInformation.Type.Touch)
                {
                    var touchInfo = (MissionInfo.MissionTouchInfo)info;
                    if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Coin)
                    {
                        SetMissionFailed(true);
                    }
                }
            }
        }

        public override void Reset()
        {
            distance = 0.0f;
            SetProgress(0.0f, true);
        }

        public override void ClearMission()
        {
            base.ClearMission();
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "JUST_FOR_FUN";
        }
    }
}
