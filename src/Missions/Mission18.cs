/*
 * Completes when the Boat and Magnet power-ups are combined. A Boat pickup counts if the player's
 * StateSwitcher reports the Magnet gadget. A Magnet pickup counts if the current power-up ID
 * equals Boat. Progress jumps from 0 to 100, and Reset, run by Init, puts it back to 0. No goal is
 * used, so the mission name is empty.
 */
namespace Missions
{
    public class Mission18 : Mission
    {
        private int goal;

        public Mission18()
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
                if (powerupInfo.target == StateSwitcher.PowerUps.Boat)
                {
                    // This covers Boat taken after the magnet: the magnet is checked as a held
                    // gadget.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().HasGadget(StateSwitcher.PowerUps.Magnet))
                    {
                        SetProgress(100.0f, true);
                    }
                }
                else if (powerupInfo.target == StateSwitcher.PowerUps.Magnet)
                {
                    // This covers Magnet taken during a boat ride: it is compared with the integer
                    // ID of the active power-up.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().currentPowerupID == (int)StateSwitcher.PowerUps.Boat)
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
            return "MAGNET_BOAT_COMBO";
        }
    }
}
