/*
 * Completes when the Balloon and Magnet power-ups are combined, in either order. A Balloon pickup
 * counts if the player's StateSwitcher already reports the Magnet gadget. A Magnet pickup counts
 * if the current power-up ID equals Balloon. Progress goes straight from 0 to 100, and Reset,
 * called by Init, returns it to 0.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission17 : Mission
    {
        public Mission17()
        {
        }

        public override void Init(int xValue = 0)
        {
            Reset();
            SetMissionName(string.Empty);
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.PowerUp)
            {
                var powerupInfo = (MissionInfo.MissionPowerupInfo)info;
                if (powerupInfo.target == StateSwitcher.PowerUps.Balloon)
                {
                    // The StateSwitcher is fetched from the player at event time, so the check
                    // uses its state at the moment the pickup is reported.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().HasGadget(StateSwitcher.PowerUps.Magnet))
                    {
                        SetProgress(100.0f, true);
                    }
                }
                else if (powerupInfo.target == StateSwitcher.PowerUps.Magnet)
                {
                    // The enum is cast to int so it can be compared with currentPowerupID.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().currentPowerupID == (int)StateSwitcher.PowerUps.Balloon)
                    {
                        SetProgress(100.0f, true);
                    }
                }
            }
        }

        public override void Reset()
        {
            SetProgress(0.0f, true);
        }

        public override string GetIconDescription()
        {
            return string.Empty;
        }

        public override string GetAnalyticsName()
        {
            return "MAGNET_BALLOONS_COMBO";
        }
    }
}
