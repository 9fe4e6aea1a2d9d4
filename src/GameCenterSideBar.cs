/*
 * Restyles a side-bar button by index: index 1 hides it, while 2 and 3 swap its sprites and move
 * its anchor vertically. Any other index leaves the transform unchanged.
 */
using UnityEngine;

public class GameCenterSideBar : MonoBehaviour {
	
	
	void Start () {	
	}
	
	void SwitchButton( int index, Transform trans){
		UIButton btn = null;
		
		switch (index) {
		case 1:
			trans.gameObject.SetActive(false);
			break;
			
			//Achievements
		case 2:
			btn = trans.GetComponent<UIButton>();
			btn.normalSprite = "spr_ButtonAchievementsApple01";
			btn.pressedSprite = "spr_ButtonAchievementsApplePressed01";	
			// Moves the anchor up by 0.2 of the anchor area, the mirror of case 3's -0.2.
			trans.GetComponent<UIAnchor>().relativeOffset = new Vector2(0,0.2f);
			break;
			
			
			//Leaderboards
		case 3:
			btn = trans.GetComponent<UIButton>();
			btn.normalSprite = "spr_ButtonLeaderboardApple01";
			btn.pressedSprite = "spr_ButtonLeaderboardApplePressed01";
			trans.GetComponent<UIAnchor>().relativeOffset = new Vector2(0,-0.2f);
			break;
		}
		
	}
}
