using galrerel;

namespace miberen
{
	/// <summary>
	/// Abstract class for sign-in, leaderboard and achievement backends.
	/// </summary>
	public abstract class SocialGamingConnector : AbstractBackendConnector
	{
		/// <summary>
		/// The values travel in native messages and are cast back in SocialGamingManager.
		/// </summary>
		public enum CallbackMethods {
			CALLBACK_LOGIN_FAILED = 0,
			CALLBACK_FAILED_TO_SUBMIT_SCORE = 1,
			CALLBACK_FAILED_TO_RECEIVE_ACHIEVEMENTS = 2,
			CALLBACK_FAILED_TO_SUBMIT_ACHIEVEMENT = 3,
			CALLBACK_SOCIAL_GAMING_UI_CLOSED = 4
		}

		public SocialGamingConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{
		}

		public abstract void Login();
		public abstract void ShowAchievements();
		public abstract void ShowLeaderboard(string leaderboardIdentifier, SocialGamingManager.LeaderboardContext context, SocialGamingManager.LeaderboardTimescope timescope);
		public abstract void RequestAchievements();
		public abstract void SetAchievementProgress(string achievementIdentifier, int steps, int goal, bool showNotification);
		public abstract void UnlockAchievement(string achievementIdentifier, bool showNotification);
		public abstract void SendScore(string leaderboardIdentifier, long score);
	}
}
