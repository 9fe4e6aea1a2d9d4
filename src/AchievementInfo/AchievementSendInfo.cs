/*
 * Carries one gameplay event to the achievement trackers: a Target tag that each tracker checks,
 * plus untyped arguments whose count and types depend on the target.
 */
namespace AchievementInfo
{
	public struct AchievementSendInfo
	{
		public enum Target
		{
			TutorialCompleted,
			Star,
			Cloth,
			Mask,
			HeadBump,
			FirstLevelUpgrade,
			MaxLevelUpgrade,
			Frame,
			SecurityGuy,
			Beard,
			Hair,
			Piercing,
			UsedHeart,
			AllHOFEntries,
			MissionCompleted,
			Distance,
			GuitarSlide,
			PianoKey,
			CountryPlayed,
			Outfit,
			LevelPlayed
		}
		public Target target;
		public object[] arguments;

		public AchievementSendInfo(Target target, params object[] list)
		{
			this.target = target;
			arguments = list;
		}
	}
}
