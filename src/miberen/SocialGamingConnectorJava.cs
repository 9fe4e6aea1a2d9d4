/*
 * Serves a social gaming module on Android by calling static methods of the Java class named by
 * the module class, with the module identifier as the first argument of each call. The constructor
 * hands that class a proxy for SocialGamingManager, and results return through it as native
 * messages. Init then sends the identifier, the class name and a copy of the backend data.
 */
using galrerel;
using UnityEngine;

namespace miberen
{
	/// <summary>
	/// Android implementation of a social gaming backend: every call goes to a static method of
	/// the module's Java class.
	/// </summary>
	internal class SocialGamingConnectorJava : SocialGamingConnector
	{
		private AndroidJavaClass javaClass;

		public SocialGamingConnectorJava(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass)
		{
			// configure runs here, so the proxy is set before the manager calls Init.
			javaClass = new AndroidJavaClass(moduleClass);
			javaClass.CallStatic("configure", NativeProxy.Create(SocialGamingManager.Instance));
		}

		public override bool Init()
		{
			// The copy is taken at this call, so backend data changed later does not reach the
			// Java side.
			return javaClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(SocialGamingManager.Instance.GetBackendData(ModuleIdentifier)));
		}

		public override void Dispose()
		{
			javaClass.CallStatic("dispose", ModuleIdentifier);
		}

		public override void Login()
		{
			javaClass.CallStatic("login", ModuleIdentifier);
		}

		public override void ShowAchievements()
		{
			javaClass.CallStatic("showAchievements", ModuleIdentifier);
		}

		public override void ShowLeaderboard(string leaderboardIdentifier, SocialGamingManager.LeaderboardContext context, SocialGamingManager.LeaderboardTimescope timescope)
		{
			// Enums travel as ints: GLOBAL and COMPLETE both go as 0.
			javaClass.CallStatic("showLeaderboard", ModuleIdentifier, leaderboardIdentifier, (int) context, (int) timescope);
		}

		public override void RequestAchievements()
		{
			javaClass.CallStatic("requestAchievements", ModuleIdentifier);
		}

		public override void SetAchievementProgress(string achievementIdentifier, int steps, int goal, bool showNotification)
		{
			javaClass.CallStatic("setAchievementProgress", ModuleIdentifier, achievementIdentifier, steps, goal, showNotification);
		}

		public override void UnlockAchievement(string achievementIdentifier, bool showNotification)
		{
			javaClass.CallStatic("unlockAchievement", ModuleIdentifier, achievementIdentifier, showNotification);
		}

		public override void SendScore(string leaderboardIdentifier, long score)
		{
			javaClass.CallStatic("submitScore", ModuleIdentifier, leaderboardIdentifier, score);
		}
	}
}
