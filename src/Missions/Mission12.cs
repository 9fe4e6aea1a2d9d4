/*
 * Completes when a Customization event carries enough of four specific skin values. Progress is
 * recomputed from scratch on each such event rather than accumulated.
 */
namespace Missions
{
    [AutoDiscoverMission]
    public class Mission12 : Mission
    {
        public Mission12()
        {
        }

        public override void Init(int xValue = 0)
        {
            SetProgress(0.0f, true);
            Reset();
            SetMissionName(string.Empty);
            base.Init();
        }

        public override void SendInfo(MissionInformation info)
        {
            if (info.InfoType == MissionInformation.Type.Customization)
            {
                var customizationInfo = (MissionInfo.MissionCustomizationInfo)info;
                int count = 0;
                // The first argument must be an int array. Each element equal to one of the four
                // listed values adds one to count, and duplicates count again.
                int[] skins = (int[])customizationInfo.arguments[0];
                foreach (var skin in skins)
                {
                    if (skin == 3053 || skin == 3060 || skin == 3103 || skin == 3104)
                    {
                        ++count;
                    }
                }

                // Two matches give 100 and one gives 50. More than two gives over 100, which is
                // passed on unchanged.
                float percent = count / 2.0f * 100.0f;
                SetProgress(UnityEngine.Mathf.Ceil(percent), true);
            }
        }

        /// <summary>
        /// This override is empty, so the Reset call in Init does nothing here.
        /// </summary>
        public override void Reset()
        {

        }

        public override string GetIconDescription()
        {
            return string.Empty;
        }

        public override string GetAnalyticsName()
        {
            return "KING";
        }
    }
}
