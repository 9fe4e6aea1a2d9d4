/*
 * Game code calls the request methods, and each one looks up a connector through Module and passes
 * the call on unchanged. Outcomes come back later as native messages to OnNativeMessageReceived.
 * That method casts the message id to SocialGamingConnector.CallbackMethods and calls the matching
 * Delegate method on every listener that GetDelegates returns for the sending module. When Init
 * finds no real backend for this platform, CreateDummyConnector supplies one that answers each
 * request with a failure or screen-closed message, so listeners still hear back.
 */
using System.Collections.Generic;
using miberen;

namespace galrerel
{
	/// <summary>
	/// Sign-in, leaderboards and achievements. Requests do nothing before initialization or when
	/// no module matches the identifier (null is the default module).
	/// </summary>
	public class SocialGamingManager : AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate>, INativeMessageReceiver
	{
		/// <summary>
		/// Connectors receive this as its int value, so GLOBAL reaches the Java side as 0.
		/// </summary>
		public enum LeaderboardContext {
			GLOBAL
		}

		/// <summary>
		/// This is also sent as an int: COMPLETE is 0.
		/// </summary>
		public enum LeaderboardTimescope {
			COMPLETE
		}

		public class PlayerProfile {
			public string PlayerName;
		}

		public class ScoreEntry {
			public string Player;
			public long Score;
		}

		public class Achievement {
			public string AchievementIdentifier;
			public int Progress;
			public bool IsUnlocked;
		}

		public class Quest {
			public string QuestName;
			public int QuestState;
		}

		/// <summary>
		/// Each callback names the module the message came from, so a listener added for every
		/// module can tell the modules apart.
		/// </summary>
		public interface Delegate {
			void OnLogin(string moduleIdentifier, PlayerProfile player);
			void OnLoginFailed(string moduleIdentifier);
			void OnLogout(string moduleIdentifier);
			void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<ScoreEntry> scoreList);
			void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier);
			void OnAchievementsReceived(string moduleIdentifier, List<Achievement> achievementList);
			void OnFailedToReceiveAchievements(string moduleIdentifier);
			void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier);
			void OnAchievementSubmitted(string moduleIdentifier, string achievementIdentifier);
			void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier);
			void OnQuestsLoaded(string moduleIdentifier, List<Quest> questList);
			void OnFailedToLoadQuests(string moduleIdentifier);
			void OnQuestAccepted(string moduleIdentifier, Quest quest);
			void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier);
			void OnQuestCompleted(string moduleIdentifier, Quest quest);
			void OnQuestClaimed(string moduleIdentifier, Quest quest);
			void OnFailedToClaimQuest(string moduleIdentifier, string questIdentifier);
			void OnSocialGamingUIClosed(string moduleIdentifier);
		}

		/// <summary>
		/// Nothing is returned here. With the dummy connector, the outcome is an OnLoginFailed call
		/// on each listener.
		/// </summary>
		public void Login(string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.Login();
			}
		}

		public void ShowAchievements(string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.ShowAchievements();
			}
		}

		public void ShowLeaderboard(string leaderboardIdentifier, LeaderboardContext context, LeaderboardTimescope timescope, string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.ShowLeaderboard(leaderboardIdentifier, context, timescope);
			}
		}

		public void RequestAchievements(string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.RequestAchievements();
			}
		}

		/// <summary>
		/// Steps and goal are passed on unchecked. The dummy connector reports this call as a
		/// failed achievement submission.
		/// </summary>
		public void SetAchievementProgress(string achievementIdentifier, int steps, int goal, bool showNotification, string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.SetAchievementProgress(achievementIdentifier, steps, goal, showNotification);
			}
		}

		public void UnlockAchievement(string achievementIdentifier, bool showNotification, string moduleIdentifier)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.UnlockAchievement(achievementIdentifier, showNotification);
			}
		}

		/// <summary>
		/// Only this request defaults the module to null, so it can be called with two arguments
		/// and reach the first module.
		/// </summary>
		public void SendScore(string leaderboardIdentifier, long score, string moduleIdentifier = null)
		{
			SocialGamingConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.SendScore(leaderboardIdentifier, score);
			}
		}

		/// <summary>
		/// Achievement messages carry the achievement identifier, score messages the leaderboard
		/// and the score as decimal text; other ids are ignored.
		/// </summary>
		public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData)
		{
			// GetDelegates returns a new list with the global listeners first. A listener added
			// during dispatch is therefore first called on the next message.
			foreach (Delegate observer in GetDelegates(moduleIdentifier)) {
				// An id that matches none of these cases is dropped for that listener.
				switch ((SocialGamingConnector.CallbackMethods) messageIdentifier) {
					case SocialGamingConnector.CallbackMethods.CALLBACK_LOGIN_FAILED: observer.OnLoginFailed(moduleIdentifier); break;
					// long.Parse throws on missing or non-numeric text, and the exception ends the
					// loop for the remaining listeners. For SendScore("board", 1200) the dummy
					// sends ["board", "1200"], which arrives here as score 1200.
					case SocialGamingConnector.CallbackMethods.CALLBACK_FAILED_TO_SUBMIT_SCORE: observer.OnFailedToSubmitScore(moduleIdentifier, messageArguments[0], long.Parse(messageArguments[1])); break;
					case SocialGamingConnector.CallbackMethods.CALLBACK_FAILED_TO_RECEIVE_ACHIEVEMENTS: observer.OnFailedToReceiveAchievements(moduleIdentifier); break;
					case SocialGamingConnector.CallbackMethods.CALLBACK_FAILED_TO_SUBMIT_ACHIEVEMENT: observer.OnFailedToSubmitAchievement(moduleIdentifier, messageArguments[0]); break;
					case SocialGamingConnector.CallbackMethods.CALLBACK_SOCIAL_GAMING_UI_CLOSED: observer.OnSocialGamingUIClosed(moduleIdentifier); break;
				}
			}
		}

		/// <summary>
		/// Init and CreateModule call this when no registered type can build a module.
		/// </summary>
		protected override SocialGamingConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new SocialGamingBackendDummy(moduleIdentifier);
		}
	}
}
