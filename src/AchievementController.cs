/*
 * Keeps one persistent controller that owns the list of achievement trackers, binds each tracker
 * to its saved entry, forwards gameplay events to them and connects them to the social gaming
 * service. Awake runs Singleton, which builds the tracker list through Init. Load must then run
 * before SendInfo, because trackers read and write the save item that Load hands them. Gameplay
 * code calls SendInfo, which passes each event to every tracker that is not yet completed. After
 * login, the service's achievement list arrives in OnAchievementsReceived and is merged into the
 * matching trackers, while SyncOnlineWithLocal pushes local progress back to the service.
 */
using UnityEngine;
using System.Collections.Generic;
using AchievementInfo;
using SDLAchievements;
using galrerel;

public class AchievementController : MonoBehaviour, SocialGamingManager.Delegate 
{
	/// <summary>
	/// Module identifier passed to the service when showing and requesting achievements; the
	/// leaderboard calls in this class do not pass it.
	/// </summary>
	const string SOCIAL_MODULE_IDENTIFIER = "GooglePlay";
	private AchievementSaveData achievementSaveData;
	/// <summary>
	/// Built by FillAchievementDictionary. Its order is the order in which SendInfo, loading and
	/// syncing visit the trackers.
	/// </summary>
	private List<AchievementTracker> achievementList;

	/// <summary>
	/// Set by Init so that Load can tell whether the tracker list has been built yet.
	/// </summary>
	private bool init = false;

	//debug
	private bool debug = false;

	//singleton
	public static AchievementController instance = null;
	/// <summary>
	/// The first instance becomes the static instance, builds its trackers and survives scene
	/// loads. Any later instance destroys this component, so only the first instance's trackers and
	/// save binding are in use.
	/// </summary>
	public void Singleton()
	{
		// Runs before the instance check, so both the kept instance and a discarded one stop any
		// coroutines running on this component.
		this.StopAllCoroutines();
		if (instance == null)
		{
			instance = this;
			Init();
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(this);
		}
	}

	private void Awake()
	{
		Singleton();
	}

	public void Init()
	{
		//Load all trackers
		FillAchievementDictionary (); 
		init = true;
	}

	/// <summary>
	/// Binds every tracker to the achievement section of the game's save container. It needs
	/// GameController's save data to be available, and it must run before any SendInfo call because
	/// trackers dereference their save item.
	/// </summary>
	public void Load()
	{
		// Init runs here only if Singleton has not already run it. Calling Load again just rebinds
		// and re-initializes the existing trackers against the current save data.
		if (!init)
		{
			Init();
		}
		achievementSaveData = GameController.Instance.GetSaveDataContainer().achievementSaveData;
		LoadAndInitAchievements();
	}

	/// <summary>
	/// Completed trackers are skipped, so events no longer touch their progress. Each remaining
	/// tracker decides for itself whether the event's target concerns it.
	/// </summary>
	public void SendInfo(AchievementSendInfo info)
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			if (!achievementList[i].Completed())
			{
				achievementList[i].SendInfo(info);
			}
		}
	}

	public void ShowAchievements()
	{
		// Uploads local progress first, so the service's achievement screen reflects it.
		SyncOnlineWithLocal();
		SocialGamingManager.Instance.ShowAchievements(SOCIAL_MODULE_IDENTIFIER);
	}

	public void ShowContinentLeaderboard(string continent = ""){
		// Logging in the leaderboard methods follows Unity's development-build flag, not the debug
		// field.
		if(Debug.isDebugBuild){
			Debug.Log("ShowContinentLeaderboard");
		}
		// The board identifier is this prefix joined to the name GameController returns for the
		// continent argument, which is passed through unchanged.
		string leaderboardID = "distance_";
		SocialGamingManager.Instance.ShowLeaderboard(leaderboardID + GameController.Instance.GetLeaderboardName(continent),SocialGamingManager.LeaderboardContext.GLOBAL,SocialGamingManager.LeaderboardTimescope.COMPLETE,null);
	}

	public void ShowstarLeaderboard(){
		if(Debug.isDebugBuild){
			Debug.Log("ShowstarLeaderboard");
		}
		string leaderboardID = "stars";
		SocialGamingManager.Instance.ShowLeaderboard(leaderboardID,SocialGamingManager.LeaderboardContext.GLOBAL,SocialGamingManager.LeaderboardTimescope.COMPLETE,null);
	}

	public void ShowLeaderboardOverview(){
		if(Debug.isDebugBuild){
			Debug.Log("ShowLeaderboardOverview");
		}
		SocialGamingManager.Instance.ShowLeaderboard(string.Empty,SocialGamingManager.LeaderboardContext.GLOBAL,SocialGamingManager.LeaderboardTimescope.COMPLETE,null);
	}

	/// <summary>
	/// For each tracker, this finds the saved entry with the same ID, or adds a fresh entry to the
	/// save list. It then calls Load before Init, because the Init overrides read the item that
	/// Load sets. A fresh entry gets its ID, zero progress and its goal from SetGoal inside Init,
	/// provided its ID is still null or empty.
	/// </summary>
	private void LoadAndInitAchievements()
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			AchievementSaveData.AchievementSaveItem item = achievementSaveData.achievements.Find(x => {return x.ID == achievementList[i].GetID();});
			if (item == null)
			{
				item = new AchievementSaveData.AchievementSaveItem();
				achievementSaveData.achievements.Add(item);
			}
			achievementList[i].Load(item);
			achievementList[i].Init();
		}
	}

	/// <summary>
	/// Each tracker uploads either its step progress or an unlock, depending on whether it is
	/// incremental.
	/// </summary>
	public void SyncOnlineWithLocal()
	{
		for (int i = 0; i < achievementList.Count; i++)
		{
			achievementList[i].UploadProgress();
		}
	}

	//just a helper method to fill the achievement dictionary more cleanly.
	private void FillAchievementDictionary()
	{
		//Create a new list.
		List<AchievementTracker> tempAcheivementList = new List<AchievementTracker>();
		// Adding a tracker only needs a new entry here; its save entry is created on the next
		// Load.
		tempAcheivementList.Add (new AchievementThatBalloon());
		tempAcheivementList.Add (new AchievementGlobetrotter());
		tempAcheivementList.Add (new AchievementRockstar());
		tempAcheivementList.Add (new AchievementFashionVictim());
		tempAcheivementList.Add (new AchievementCarnival());
		tempAcheivementList.Add (new AchievementMarathonMan());
		tempAcheivementList.Add (new AchievementHeadbanger());
		tempAcheivementList.Add (new AchievementSlideGuitar());
		tempAcheivementList.Add (new AchievementRockTheBoat());
		tempAcheivementList.Add (new AchievementPerfectlyEquipped());
		tempAcheivementList.Add (new AchievementRecordMillionaire());
		tempAcheivementList.Add (new AchievementTimeForAChange());
		tempAcheivementList.Add (new AchievementHeartbreaker());
		tempAcheivementList.Add (new AchievementMissionAccomplished());
		tempAcheivementList.Add (new AchievementBeenThereDoneThat());
		tempAcheivementList.Add (new AchievementHairyRocker());
		tempAcheivementList.Add (new AchievementTurboBoost());
		tempAcheivementList.Add (new AchievementKingOfTheWaves());
		tempAcheivementList.Add (new AchievementOnTheRoad());
		tempAcheivementList.Add (new AchievementMasterOfDisguise());
		tempAcheivementList.Add (new AchievementHitTheKeys());
		tempAcheivementList.Add (new AchievementDontLetThemStopYou());
		tempAcheivementList.Add (new AchievementSuperStar());
		tempAcheivementList.Add (new AchievementStageDiveLegend());

		// The field is assigned only once the list is complete, so each Init call replaces the
		// whole list.
		achievementList = tempAcheivementList;
	}

	#region SocialGamingManager.Delegate
	/// <summary>
	/// Of all the delegate callbacks, only this one and OnAchievementsReceived act; the rest only
	/// log, and only when debug is true. A successful login requests the module's achievements, and
	/// the answer arrives through OnAchievementsReceived.
	/// </summary>
	public void OnLogin (string moduleIdentifier, SocialGamingManager.PlayerProfile player)
	{
		if(debug)
			Debug.Log ("OnLogin " + moduleIdentifier + " - " + player.PlayerName);

		if(debug)
			Debug.Log ("Requesting Achievements");
		SocialGamingManager.Instance.RequestAchievements (SOCIAL_MODULE_IDENTIFIER);
	}

	public void OnLoginFailed (string moduleIdentifier)
	{
		if(debug)
			Debug.Log ("OnLoginFailed " + moduleIdentifier);
	}

	public void OnLogout (string moduleIdentifier)
	{
		if(debug)
			Debug.Log ("OnLogout " + moduleIdentifier);
	}

	public void OnScoreSubmitted (string moduleIdentifier, string leaderboardIdentifier, long score)
	{
		if(debug)
			Debug.Log ("OnScoreSubmitted " + leaderboardIdentifier + " - " + score);
	}

	public void OnFailedToSubmitScore (string moduleIdentifier, string leaderboardIdentifier, long score)
	{
		if(debug)
			Debug.Log ("OnFailedToSubmitScore" + leaderboardIdentifier + " - " + score);
	}

	public void OnScoresReceived (string moduleIdentifier, string leaderboardIdentifier, List<SocialGamingManager.ScoreEntry> scoreList)
	{
		if(debug)
		{
			Debug.Log("OnScoresReceived " + leaderboardIdentifier);
			foreach(var scoreEntry in scoreList)
			{
				Debug.Log("OnScoresReceived " + scoreEntry.Player + " - " + scoreEntry.Score);
			}
		}
	}

	public void OnFailedToReceiveScores (string moduleIdentifier, string leaderboardIdentifier)
	{
		if(debug)
			Debug.Log("OnFailedToReceiveScores" + leaderboardIdentifier);
	}

	public void OnAchievementsReceived (string moduleIdentifier, List<SocialGamingManager.Achievement> achievementList)
	{
		if(debug)
			Debug.Log ("OnAchievementsReceived " + moduleIdentifier);

        // The parameter hides the tracker field, so trackers are reached through
        // this.achievementList. Service entries with no tracker of the same ID are ignored.
        foreach (var achievementEntry in achievementList)
        {
            AchievementTracker tracker = this.achievementList.Find(x => x.GetID() == achievementEntry.AchievementIdentifier);
            if (tracker != null)
            {
                // Online progress replaces local progress only when it is not lower, and the
                // online unlock flag becomes the tracker's completed state.
                tracker.LoadOnlineData(achievementEntry);
            }

			if(debug)
				Debug.Log ("OnAchievementsReceived " + achievementEntry.AchievementIdentifier + " - " + achievementEntry.Progress + " - " + achievementEntry.IsUnlocked);
		}
	}

	public void OnFailedToReceiveAchievements (string moduleIdentifier)
	{
		if(debug)
			Debug.Log ("OnFailedToReceiveAchievements " + moduleIdentifier);
	}

	public void OnAchievementUnlocked (string moduleIdentifier, string achievementIdentifier)
	{
		if(debug)
			Debug.Log ("OnAchievementUnlocked " + moduleIdentifier + " - " + achievementIdentifier);
	}

	public void OnAchievementSubmitted (string moduleIdentifier, string achievementIdentifier)
	{
		if(debug)
			Debug.Log ("OnAchievementSubmitted " + moduleIdentifier + " - " + achievementIdentifier);
	}

	public void OnFailedToSubmitAchievement (string moduleIdentifier, string achievementIdentifier)
	{
		if(debug)
			Debug.Log ("OnFailedToSubmitAchievement " + moduleIdentifier + " - " + achievementIdentifier);
	}

	public void OnQuestsLoaded (string moduleIdentifier, List<SocialGamingManager.Quest> questList)
	{
		if(debug)
		{
			Debug.Log ("OnQuestsLoaded " + moduleIdentifier);
			foreach(var quest in questList)
			{
				Debug.Log ("OnQuestsLoaded " + quest.QuestName + " - " + quest.QuestState);
			}
		}
	}

	public void OnFailedToLoadQuests (string moduleIdentifier)
	{
		if(debug)
			Debug.Log ("OnFailedToLoadQuests " + moduleIdentifier);
	}

	public void OnQuestAccepted (string moduleIdentifier, SocialGamingManager.Quest quest)
	{
		if(debug)
			Debug.Log ("OnQuestAccepted " + moduleIdentifier);
	}

	public void OnFailedToAcceptQuest (string moduleIdentifier, string questIdentifier)
	{
		if(debug)
			Debug.Log ("OnFailedToAcceptQuest " + moduleIdentifier + " - " + questIdentifier);
	}

	public void OnQuestCompleted (string moduleIdentifier, SocialGamingManager.Quest quest)
	{
		if(debug)
			Debug.Log ("OnQuestCompleted " + moduleIdentifier);
		if(debug)
			Debug.Log ("OnQuestCompleted" + quest.QuestName + " - " + quest.QuestState);
	}

	public void OnQuestClaimed (string moduleIdentifier, SocialGamingManager.Quest quest)
	{
		if(debug)
			Debug.Log ("OnQuestClaimed");
		if(debug)
			Debug.Log ("OnQuestClaimed" + quest.QuestName + " - " + quest.QuestState);
	}

	public void OnFailedToClaimQuest (string moduleIdentifier, string questIdentifier)
	{
		if(debug)
			Debug.Log ("OnFailedToClaimQuest " + moduleIdentifier + questIdentifier);
	}

	public void OnSocialGamingUIClosed (string moduleIdentifier)
	{
		if(debug)
			Debug.Log ("OnSocialGamingUIClosed " + moduleIdentifier);
	}
	#endregion
}
