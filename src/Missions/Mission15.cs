/*
 * Each Update compares the run's distance in meters with the goal, and a Revive touch fails the
 * mission. Init stores the goal and then calls Reset, which clears the failed state and sets
 * progress to 0.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission15 : Mission
    {
        private float goal;

        public Mission15()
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
            // Reads the live meter count each frame, so progress always reflects the current run.
            float distance = GameController.Instance.ScrollController.GetMetersF();
            // Progress is not rounded here. 250 meters with goal 1000 gives 25, and distances past
            // the goal exceed 100.
            SetProgress(distance / goal * 100.0f, true);
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Touch)
            {
                var touchInfo = (MissionInfo.MissionTouchInfo)info;
                if (touchInfo.target == MissionInfo.MissionTouchInfo.Target.Revive)
                {
                    // Any revive marks the mission failed until Reset clears it.
                    SetMissionFailed(true);
                }
            }
        }

        public override void Reset()
        {
            SetMissionFailed(false);
            SetProgress(0.0f, true);
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "ONLY_ONE_LIFE";
        }
    }
}
