namespace SDLAchievements
{
	/// <summary>
	/// Stage dive legend.
    /// Dive 200 times off stage.
	/// </summary>
	public class AchievementStageDiveLegend : AchievementTracker
	{
        public AchievementStageDiveLegend()
		{
			ID = "stagedivelegends";
			incremental = true;
		}
		public override void Init()
		{
			SetGoal(200); // a few times, 2 levels a day can have 4-6 stage dives,
            // add few weeks play time for stagedive legend
			base.Init();
		}
		public override void SendInfo(AchievementInfo.AchievementSendInfo info)
		{
			// Only star events carry progress. Other targets are ignored.
			if (info.target == AchievementInfo.AchievementSendInfo.Target.Star)
			{
                // Progress is set to the count passed in, not added to it, so the sender must
                // supply the running total of stage dives.
                SetProgress((int)info.arguments[0]);  // triggered from star collection from stage dive off stage
			}
		}
	}
}
