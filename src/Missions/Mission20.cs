/*
 * Completes when the Boost and Magnet power-ups are combined, in either order. A Boost pickup
 * counts if the player's StateSwitcher reports the Magnet gadget. A Magnet pickup counts if the
 * current power-up ID equals Boost. Progress only moves between 0 and 100, and Reset, called from
 * Init, sets it to 0.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission20 : Mission
    {
        public Mission20()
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
                if (powerupInfo.target == StateSwitcher.PowerUps.Boost)
                {
                    // This covers Boost taken while the magnet is held as a gadget.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().HasGadget(StateSwitcher.PowerUps.Magnet))
                    {
                        SetProgress(100.0f, true);
                    }
                }
                else if (powerupInfo.target == StateSwitcher.PowerUps.Magnet)
                {
                    // This covers Magnet taken during an active boost. The enum is cast to int for
                    // the comparison.
                    if (GameController.Instance.Player.GetComponent<StateSwitcher>().currentPowerupID == (int)StateSwitcher.PowerUps.Boost)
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
            return "MAGNET_BOOST_COMBO";
        }
    }
}
