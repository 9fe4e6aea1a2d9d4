/*
 * Tracks tutorial progress through a lazily created singleton. The caller requests each next
 * pattern code from GetPatternCode, and CoinCollected or ObjectDodged mark the current pattern
 * solved at most once. Three solved patterns move to the next code and clear the panel's check
 * marks. Going past the last code reports completion to missions and achievements and closes the
 * panel.
 */
using UnityEngine;

public class TutorialController
{
		public static TutorialController Instance
        {
            get
            {
            	if(instance == null)
            		instance = new TutorialController();
            	
                return instance;
            }
            private set
            {
                instance = value;
            }
        }
		private static TutorialController instance = null;

		private Panel_Tutorial tutorialPanel = null;

		private bool isActive = false;
		private bool solvedPattern = false;
		private bool updatePanel = false;
		
		private int coinCounter = 0;
		private int dodgeCounter = 0;
		/// <summary>
		/// Pattern codes are handed out in this order, and index selects the current one.
		/// </summary>
		private int[] patterns = new int[] {2099, 2101, 2140};
		/// <summary>
		/// Coins needed at index 0 and index 1. Index 2 has no entry, so there only dodges can
		/// solve a pattern.
		/// </summary>
		private int[] CoinsForPattern = new int[] {1, 3};
		private int successfulPatterns = 0;
		private int index = 0;
		
		public void Init(bool active)
		{
			isActive = active;
			successfulPatterns = 0;
			index = 0;
			
			solvedPattern = false;
			
		}
		
		private void TutorialComplete()
		{
			MissionController.instance.SendInfo( new MissionInfo.MissionLevelInfo(0, true));
			AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.TutorialCompleted, null));
			
			StopTutorial(false);
		}
		
		public bool IsActive()
		{
			return isActive;
		}
		
		/// <summary>
		/// The panel is fetched on first use, and it finishes after 0 seconds when instantRemove is
		/// set or after 2.75 seconds otherwise.
		/// </summary>
		public void StopTutorial(bool instantRemove = false)
		{
			isActive = false;
			
			if (tutorialPanel == null)
				tutorialPanel = PanelsController.Instance.Tutorial;
				
			if (instantRemove)
				tutorialPanel.Finish(0f);			
			else
				tutorialPanel.Finish(2.75f);
		}
		
		public void CoinCollected()
		{
			if (!isActive)
				return;
			
			coinCounter++;
			
			// At index 1, the third coin collected since the last GetPatternCode call solves the
			// pattern. After that, solvedPattern stops later coins from counting again.
			if (index < CoinsForPattern.Length && coinCounter >= CoinsForPattern[index] && !solvedPattern)
			{
				if (tutorialPanel == null)
					tutorialPanel = PanelsController.Instance.Tutorial;
				
				tutorialPanel.IncrementCheckMark();
				solvedPattern = true;
				successfulPatterns++;
				
				if (index == 1)
					MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo( MissionInfo.MissionTouchInfo.Target.GlidePattern ));

			}
		}
		
		public void ObjectDodged()
		{
			if (!isActive) 
				return;
				
			if (!solvedPattern)
			{
				if (tutorialPanel == null)
					tutorialPanel = PanelsController.Instance.Tutorial;
				
				tutorialPanel.IncrementCheckMark();
				solvedPattern = true;
				successfulPatterns++;
			}
		}
		
		private void ResetPattern()
		{
			coinCounter = 0;
			solvedPattern = false;
		}
		
		public bool GetPatternCode(out int code)
		{
			// Every new pattern starts with no coins counted and unsolved.
			ResetPattern();
			
			code = -1;
			
			// A third success at index 2 moves index to 3, which equals patterns.Length, so the
			// tutorial completes and code stays -1.
			if (successfulPatterns == 3)
			{
				index++;
				successfulPatterns = 0;
				tutorialPanel.ResetCheckMark(true);
				
				if (index >= patterns.Length)
				{
					TutorialComplete();
					return false;
				}
			}
			
			code = patterns[index];
				
			return true;
		}
}
