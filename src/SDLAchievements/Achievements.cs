/*
 * Defines a base tracker that holds one achievement's save item, completion flag and ID, plus one
 * subclass per achievement that reacts to specific event targets. The controller calls Load with
 * the save item and then Init, where each subclass sets its goal through SetGoal and prepares its
 * Etc list. SendInfo then updates progress through IncreaseProgress or SetProgress. Reaching the
 * goal clamps progress, marks the tracker completed and uploads; UploadProgress reports step
 * counts for incremental achievements and a plain unlock for the others. Several subclasses use
 * Etc either as a set of values already counted or, in slot 0, as a fractional running total from
 * which whole progress is taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AchievementInfo;
using galrerel;

namespace SDLAchievements
{
	/// <summary>
	/// Subclasses set ID and incremental in their constructors, and must not touch item until Load
	/// has run.
	/// </summary>
	public class AchievementTracker
	{
        protected AchievementSaveData.AchievementSaveItem item;
        protected bool completed;
		protected string ID;
		protected bool incremental;

		/// <summary>
		/// Step count recorded by Load and by GetProgressSteps, so that GetProgressSteps can return
		/// the change since its previous call.
		/// </summary>
		private int lastIncrementalSteps;

        public virtual void Init()
        {

        }

        public virtual void SendInfo(AchievementSendInfo info)
        {
        }

        /// <summary>
        /// Writes ID, zero progress and the goal only when the item's ID is null or empty, as on a
        /// freshly created save entry. An existing entry keeps its stored goal even if the subclass
        /// passes a different value.
        /// </summary>
        protected void SetGoal(int Goal)
        {
			if (string.IsNullOrEmpty(item.ID))
			{
				item.ID = ID;
				item.Progress = 0;
				item.Goal = Goal;
			}
        }

        /// <summary>
        /// Completed is reset to false here. It becomes true again only when SetProgress reaches
        /// the goal or when LoadOnlineData reports an unlock. The step baseline is taken from the
        /// loaded progress.
        /// </summary>
        public void Load(AchievementSaveData.AchievementSaveItem item)
        {
            this.item = item;
            completed = false;
			lastIncrementalSteps = progressToStep();
        }

        /// <summary>
        /// Keeps the higher of online and local progress: local 12 with online 9 stays 12. The
        /// completed flag is taken from the service unchanged.
        /// </summary>
        public void LoadOnlineData(SocialGamingManager.Achievement achievementData)
        {
            if (achievementData.Progress >= item.Progress)
            {
                item.Progress = achievementData.Progress;
            }
            completed = achievementData.IsUnlocked;
        }

        public void IncreaseProgress( int amount)
        {
            SetProgress(item.Progress + amount);
        }

        /// <summary>
        /// Does nothing once the tracker is completed. Progress at or above the goal is clamped to
        /// it and triggers an upload. For example, goal 20, progress 19 and IncreaseProgress(3)
        /// gives 22, which is stored as 20. Below the goal nothing is uploaded until
        /// SyncOnlineWithLocal runs.
        /// </summary>
        public void SetProgress( int amount)
        {
            if (completed)
            {
                return;
            }

            item.Progress = amount;

            if (item.Progress >= item.Goal)
            {
                item.Progress = Mathf.Clamp(item.Progress, 0, item.Goal);
                completed = true;

                if (Debug.isDebugBuild) Debug.Log("Achievement Complete: " + item.ID);

                UploadProgress();
            }
        }

        /// <summary>
        /// Incremental achievements send floored progress and a rounded goal. Non-incremental ones
        /// unlock only once progress has reached the goal, so calling this earlier for them sends
        /// nothing.
        /// </summary>
        public void UploadProgress()
		{
			var achievmentID = GetID();
			if(incremental)
			{
				int achievementSteps = GetProgress();
				SocialGamingManager.Instance.SetAchievementProgress(achievmentID, achievementSteps, GetGoal(), false, null);
			}else if(item.Progress >= item.Goal)
			{
				SocialGamingManager.Instance.UnlockAchievement(achievmentID, false, null);
			}
		}

		private int progressToStep()
		{
			int achievementSteps = Mathf.FloorToInt(item.Progress);
			
			return achievementSteps;
		}

        public string GetID()
        {
            return ID;
        }

        public bool Completed()
        {
            return completed;
        }

        public int GetProgress()
        {
            return Mathf.FloorToInt(item.Progress);
        }

        public int GetGoal()
        {
			return Mathf.RoundToInt(item.Goal);
        }


        /// <summary>
        /// Returns current steps minus the stored value, then stores the current total.
        /// </summary>
        public int GetProgressSteps()
        {
            // For example, after Load at 5 steps with progress now at 8, this returns 3; a second
            // call with no new progress returns 0.
            int currentSteps = progressToStep();
            int tempLastSteps = currentSteps - lastIncrementalSteps;
            lastIncrementalSteps = currentSteps;
            return tempLastSteps;
        }

        public float GetPercentage()
        {
            // Goal 20 with progress 5 gives 25. A zero goal yields infinity or NaN in floating
            // point rather than an exception.
            return item.Progress / (float)item.Goal * 100;
        }

        public bool Incremental()
        {
            return incremental;
        }
    }

	public class AchievementThatBalloon : AchievementTracker
	{
		public AchievementThatBalloon()
		{
			ID = "niceballoon";
			incremental = false;
		}

		public override void Init()
		{
			SetGoal(1);
			base.Init();
		}

		/// <summary>
		/// A single step with no incremental reporting: the first TutorialCompleted event reaches
		/// goal 1 and unlocks.
		/// </summary>
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.TutorialCompleted)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementGlobetrotter : AchievementTracker
	{
		public AchievementGlobetrotter()
		{
			ID = "globetrotter";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(20);
            // Etc holds each distinct country value seen so far; an empty list is replaced as well
            // as a null one.
            if (item.Etc == null || item.Etc.Count == 0)
            {
                item.Etc = new List<float>();
            }
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.CountryPlayed)
			{
                // arguments[0] must be a boxed float, because unboxing to float fails for any
                // other type. A country already in Etc adds no progress.
                if (!item.Etc.Contains((float)info.arguments[0]))
                {
                    item.Etc.Add((float)info.arguments[0]);
                    IncreaseProgress(1);
                }
			}
		}
	}

	public class AchievementRockstar : AchievementTracker
	{
		public AchievementRockstar()
		{
			ID = "rockstar";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(130);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Star)
			{
				// Sets rather than adds: the first argument, unboxed as int, is taken as the
				// absolute count.
				SetProgress((int)info.arguments[0]);
			}
		}
	}

	public class AchievementFashionVictim : AchievementTracker
	{
		public AchievementFashionVictim()
		{
			ID = "fashionvictim";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(20);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Cloth)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementCarnival : AchievementTracker
	{
		public AchievementCarnival()
		{
			ID = "carnival";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(15);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Mask)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementMarathonMan : AchievementTracker
	{
		private const float goal = 42.195f;
		/// <summary>
		/// Boxed int 0, compared with Equals, which matches only a boxed int of the same value. The
		/// sender must therefore pass an int, not another numeric or enum type.
		/// </summary>
		private object powerupID;
		public AchievementMarathonMan()
		{
			ID = "marathonman";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(1000);
			int value = 0;
			powerupID = value;
			if (item.Etc == null || item.Etc.Count == 0)
			{
				item.Etc = new List<float>(){ 0.0f };
			}
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Distance && powerupID.Equals(info.arguments[0]))
			{
				// Etc[0] keeps the fractional running total, and progress is raised only once the
				// total passes the next whole multiple of goal. With progress 2 the threshold is
				// 126.585, and a total of 130 sets progress to floor(130 / 42.195) = 3.
				item.Etc[0] += (float)info.arguments[1];
				if (item.Etc[0] > item.Progress * goal + goal)
				{
					SetProgress(Mathf.FloorToInt(item.Etc[0]/goal));
				}
			}
		}
	}

	public class AchievementHeadbanger : AchievementTracker
	{
		private float timeDif = 0.0f;
		public AchievementHeadbanger()
		{
			ID = "headbanger";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(250);
			timeDif = 0.0f;
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.HeadBump)
			{
				// Bumps less than 0.4 seconds of real time after the last counted one are ignored.
				// timeDif starts at 0 in Init, so a bump counts once more than 0.4 seconds have
				// passed since startup.
				if (Time.realtimeSinceStartup - timeDif > 0.4f)
				{
				    timeDif = Time.realtimeSinceStartup;
					IncreaseProgress(1);
				}
			}
		}
	}

	public class AchievementSlideGuitar : AchievementTracker
	{
		public AchievementSlideGuitar()
		{
			ID = "slideguitar";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(400);
			if (item.Etc == null || item.Etc.Count == 0)
			{
				item.Etc = new List<float>(){ 0.0f };
			}
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.GuitarSlide)
			{
				// Fractional amounts accumulate in Etc[0]. Progress moves to the floored total
				// only when the total exceeds progress plus one: with progress 10, a total of 11.3
				// sets 11, while 10.9 waits.
				item.Etc[0] += (float)info.arguments[0];
				if (item.Etc[0] > item.Progress + 1)
				{
					SetProgress(Mathf.FloorToInt(item.Etc[0]));
				}
			}
		}
	}

	public class AchievementRockTheBoat : AchievementTracker
	{
        private object powerupID;
		public AchievementRockTheBoat()
		{
			ID = "rocktheboat";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(1000);
            int value = (int)BoosterType.TYPE_BOAT;
            powerupID = value;
			if (item.Etc == null || item.Etc.Count == 0)
			{
				item.Etc = new List<float>(){ 0.0f };
			}
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			// Only distance events whose first argument equals the boat booster value, boxed as
			// int, count, using the same thresholding as the slide tracker.
			if (info.target == AchievementSendInfo.Target.Distance && powerupID.Equals(info.arguments[0]))
			{
				item.Etc[0] += (float)info.arguments[1];
				if (item.Etc[0] > item.Progress + 1)
				{
					SetProgress(Mathf.FloorToInt(item.Etc[0]));
				}
			}
		}
	}
	
	/// <summary>
	/// Not incremental, so nine FirstLevelUpgrade events are counted locally and only the ninth
	/// leads to an unlock.
	/// </summary>
	public class AchievementPerfectlyEquipped : AchievementTracker
	{
		public AchievementPerfectlyEquipped()
		{
			ID = "perfectlyequipped";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(9);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.FirstLevelUpgrade)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementRecordMillionaire : AchievementTracker
	{
		public AchievementRecordMillionaire()
		{
			ID = "recordmillionaire";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(600);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Frame)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementTimeForAChange : AchievementTracker
	{
		public AchievementTimeForAChange()
		{
			ID = "timeforachange";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(1);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			// Either a Beard or a Piercing event completes this one-step achievement.
			if (info.target == AchievementSendInfo.Target.Beard || info.target == AchievementSendInfo.Target.Piercing)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementHeartbreaker : AchievementTracker
	{
		public AchievementHeartbreaker()
		{
			ID = "heartbreaker";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(1);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.UsedHeart)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementMissionAccomplished : AchievementTracker
	{
		public AchievementMissionAccomplished()
		{
			ID = "missionpossible";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(15);
			// Etc is created only when null. Stored mission values make repeated completions of
			// the same mission count once.
			if (item.Etc == null)
			{
				item.Etc = new List<float>();
			}
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.MissionCompleted)
			{
				if (!item.Etc.Contains((float)info.arguments[0]))
				{
                    item.Etc.Add((float)info.arguments[0]);
					IncreaseProgress(1);
				}
			}
		}
	}

	public class AchievementBeenThereDoneThat : AchievementTracker
	{
		public AchievementBeenThereDoneThat()
		{
			ID = "iknowwhatsup";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(1);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.AllHOFEntries)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementHairyRocker : AchievementTracker
	{
		public AchievementHairyRocker()
		{
			ID = "hairyrocker";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(12);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Hair)
			{
				IncreaseProgress(1);
			}
		}
	}

	public class AchievementTurboBoost : AchievementTracker
	{
		public AchievementTurboBoost()
		{
			ID = "turboboost";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(1);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			// Counts only a max-level upgrade whose first argument, unboxed as int, equals the
			// mushroom booster value.
			if (info.target == AchievementSendInfo.Target.MaxLevelUpgrade && (int)info.arguments[0] == (int)BoosterType.TYPE_MUSHROOM)
			{
				IncreaseProgress(1);
			}
		}
	}
	
	public class AchievementKingOfTheWaves : AchievementTracker
	{
        private object powerupID;

		public AchievementKingOfTheWaves()
		{
			ID = "kingofthewaves";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(3000);
            int value = (int)BoosterType.TYPE_SURF;
			powerupID = value;
            if (item.Etc == null || item.Etc.Count == 0)
            {
                item.Etc = new List<float>(){ 0.0f };
            }
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
            if (info.target == AchievementSendInfo.Target.Distance && powerupID.Equals(info.arguments[0]))
			{
                item.Etc[0] += (float)info.arguments[1];
                // Progress follows the floored total only once the total leads by more than 5, so
                // it moves in coarser jumps: progress 100 waits until the total passes 105.
                if (item.Etc[0] > item.Progress + 5)
				{
                    SetProgress(Mathf.FloorToInt(item.Etc[0]));
				}
			}
		}
	}

	public class AchievementOnTheRoad : AchievementTracker
	{
		public AchievementOnTheRoad()
		{
			ID = "ontheroad";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(100);
            // Shares the CountryPlayed event with the globetrotter tracker but keeps its own Etc
            // set and a higher goal. This list is replaced only when null, and a new list starts
            // out holding 0.
            if (item.Etc == null)
            {
                item.Etc = new List<float>(){ 0.0f };
            }
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.CountryPlayed)
			{
				if (!item.Etc.Contains((float)info.arguments[0]))
				{
                    item.Etc.Add((float)info.arguments[0]);
					IncreaseProgress(1);
				}
			}
		}
	}
	
	public class AchievementMasterOfDisguise : AchievementTracker
	{
		public AchievementMasterOfDisguise()
		{
			ID = "masterofdisguise";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(70);
			if (item.Etc == null)
			{
				item.Etc = new List<float>();
			}
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.Outfit)
			{
				// Reduces the outfit array to one number. Every entry except indices 0 and 6 is
				// lowered by 3000, floored at 0 and summed, and each distinct sum counts once. For
				// {7, 3002, 2500, 3005, 0, 0, 9000} the sum is 2 + 0 + 5 + 0 + 0 = 7.
				float outfitSum = 0;
				// arguments[0] must be an int array; any other type throws on this cast.
				int[] items = (int[]) info.arguments[0];
				for (int i = 0; i < items.Length; i++ )
				{
					if (i == 0 || i == 6)
					{
						continue;
					}
					outfitSum += Mathf.Max(items[i] - 3000, 0);
				}
				if (!item.Etc.Contains(outfitSum))
				{
					item.Etc.Add(outfitSum);
					IncreaseProgress(1);
				}
			}
		}
	}
	
	public class AchievementHitTheKeys : AchievementTracker
	{
		public AchievementHitTheKeys()
		{
			ID = "hitthekeys";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(500);
            if (item.Etc == null || item.Etc.Count == 0)
            {
                item.Etc = new List<float>(){ 0.0f };
            }
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.PianoKey)
			{
				item.Etc[0] += (float)info.arguments[0];
				// Piano key amounts accumulate as fractions in Etc[0], and progress follows the
				// floored total once it exceeds progress plus one.
				if (item.Etc[0] > item.Progress + 1)
				{
					SetProgress(Mathf.FloorToInt(item.Etc[0]));
				}
			}
		}
	}
	
	public class AchievementDontLetThemStopYou : AchievementTracker
	{
		public AchievementDontLetThemStopYou()
		{
			ID = "dontstopmenow";
			incremental = true;
		}
		
		public override void Init()
		{
			SetGoal(20);
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.SecurityGuy)
			{
                IncreaseProgress(1);
			}
		}
	}

	public class AchievementSuperStar : AchievementTracker
	{
		public AchievementSuperStar()
		{
			ID = "globalsuperstar";
			incremental = false;
		}
		
		public override void Init()
		{
			SetGoal(90);
            if (item.Etc == null)
            {
                item.Etc = new List<float>();
            }
			base.Init();
		}
		
		public override void SendInfo (AchievementSendInfo info)
		{
			if (info.target == AchievementSendInfo.Target.LevelPlayed)
			{
                // The int level code is widened to float when it is stored in and compared against
                // Etc. Because this tracker is not incremental, the unlock comes only with the
                // ninetieth distinct level.
                int levelCode = (int)info.arguments[0];
				if (!item.Etc.Contains(levelCode))
				{
                    item.Etc.Add(levelCode);
					IncreaseProgress(1);
				}
			}
		}
	}
}
