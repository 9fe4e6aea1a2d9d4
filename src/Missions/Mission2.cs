/*
 * Counts missed Balloon, Boat, Boost and Surfing power-ups toward the goal, and fails the mission
 * as soon as any of those four is picked up. Miss events feed the counter and PowerUp events
 * trigger the failure. Other power-ups are ignored by both paths. Reset, run by Init, zeroes the
 * counter, clears the failure and sets progress to 0, so nothing carries over between Init calls.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission2 : Mission
    {
        private int powerupMissed;
        private int goal;

        public Mission2()
        {
        }

        public override void Init(int xValue = 0)
        {
            goal = xValue;
            Reset();
            SetMissionName(goal.ToString());
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Miss)
            {
                MissionInfo.MissionMissInfo missInfo = (MissionInfo.MissionMissInfo)info;
                if (missInfo.target == MissionInfo.MissionMissInfo.Target.Powerup)
                {
                    // The first argument is cast to the power-up enum. Values outside the four
                    // cases fall through the switch with no effect.
                    switch ((StateSwitcher.PowerUps)missInfo.arguments[0])
                    {
                        case StateSwitcher.PowerUps.Balloon:
                        case StateSwitcher.PowerUps.Boat:
                        case StateSwitcher.PowerUps.Boost:
                        case StateSwitcher.PowerUps.Surfing:
                            powerupMissed++;
                            // Goal 4 with 3 misses gives 75, and the fourth miss reaches 100.
                            float percent = (float)powerupMissed / (float)goal * 100.0f;
                            SetProgress(UnityEngine.Mathf.Ceil(percent), true);
                            break;
                    }
                }
            }
            else if (info.InfoType == MissionInformation.Type.PowerUp)
            {
                MissionInfo.MissionPowerupInfo powerupInfo = (MissionInfo.MissionPowerupInfo)info;
                switch (powerupInfo.target)
                {
                    case StateSwitcher.PowerUps.Balloon:
                    case StateSwitcher.PowerUps.Boat:
                    case StateSwitcher.PowerUps.Boost:
                    case StateSwitcher.PowerUps.Surfing:
                        // Picking up any of the four counted power-ups fails the run, whatever the
                        // miss count.
                        SetMissionFailed(true);
                        break;
                }
            }
        }

        public override void Reset()
        {
            powerupMissed = 0;
            SetMissionFailed(false);
            SetProgress(0.0f, true);
        }

        public override string GetIconDescription()
        {
            return goal.ToString();
        }

        public override string GetAnalyticsName()
        {
            return "NO_ADVANTAGES";
        }
    }
}
