/*
 * Turns each request into one message to SocialGamingManager through Send, carrying this module's
 * identifier. Listeners hear the outcome the same way they would from a native backend.
 */
using galrerel;

namespace miberen
{
	/// <summary>
	/// No game service: sign-in, uploads and downloads fail, and a requested screen closes at once.
	/// </summary>
	public class SocialGamingBackendDummy : SocialGamingConnector
	{
		public SocialGamingBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty)
		{
		}

		public override void Login()
		{
			Send(CallbackMethods.CALLBACK_LOGIN_FAILED);
		}

		public override void ShowAchievements()
		{
			Send(CallbackMethods.CALLBACK_SOCIAL_GAMING_UI_CLOSED);
		}

		public override void ShowLeaderboard(string leaderboardIdentifier, SocialGamingManager.LeaderboardContext context, SocialGamingManager.LeaderboardTimescope timescope)
		{
			Send(CallbackMethods.CALLBACK_SOCIAL_GAMING_UI_CLOSED);
		}

		public override void RequestAchievements()
		{
			Send(CallbackMethods.CALLBACK_FAILED_TO_RECEIVE_ACHIEVEMENTS);
		}

		public override void SetAchievementProgress(string achievementIdentifier, int steps, int goal, bool showNotification)
		{
			// The achievement identifier goes as argument 0, which the manager passes to
			// OnFailedToSubmitAchievement. The steps, goal and notification flag are dropped.
			Send(CallbackMethods.CALLBACK_FAILED_TO_SUBMIT_ACHIEVEMENT, achievementIdentifier);
		}

		public override void UnlockAchievement(string achievementIdentifier, bool showNotification)
		{
			Send(CallbackMethods.CALLBACK_FAILED_TO_SUBMIT_ACHIEVEMENT, achievementIdentifier);
		}

		public override void SendScore(string leaderboardIdentifier, long score)
		{
			// The score goes as decimal text, so 1200 is sent as "1200", and long.Parse in the
			// manager turns it back into a number.
			Send(CallbackMethods.CALLBACK_FAILED_TO_SUBMIT_SCORE, leaderboardIdentifier, score.ToString());
		}

		/// <summary>
		/// With no extra arguments, an empty array is sent.
		/// </summary>
		private void Send(CallbackMethods callback, params string[] messageArguments)
		{
			NativeMessageHandler.CreateMessage(SocialGamingManager.Instance, (int) callback, ModuleIdentifier, messageArguments);
		}
	}
}
