/*
 * Shows the active world-map level's name, flag and up to three missions, and turns this panel's
 * buttons into world-map actions. Init fills the mission slots and runs on every open, or from
 * Start if nothing has filled them yet. Each mission comes from MissionController, using the
 * level's saved mission IDs and the x values from its database item type. Every action button
 * closes this panel before handing control to WorldMapController.
 */
using UnityEngine;
using galrerel;
using System.Collections.Generic;

public class Panel_MapMissions : Panel
{
	[SerializeField] List<UITweener> PanelFoldTweens;
	[SerializeField] List<UITweener> PanelUnfoldTweens;
	[SerializeField] GameObject[] ButtonsToEnable;
	
	/// <summary>
	/// Three mission slot transforms, or null until Init runs; Start checks for null to avoid a
	/// second setup.
	/// </summary>
	private Transform[] missions;
	private Transform[] missionReward;
	private Panel_MissionsReward reward;
	private UILabel levelName;
	private UISprite levelFlag;
	private List<Mission> results;
	private WorldMapLevel worldLevel;

	public enum MissionState
	{
		Idle,
		ScaleUp,
		CheckScale,
		Wait,
		Switch,
		Shrink,
		PopUp,
	}

	public MissionState missionstate = MissionState.Idle;

	
	
	private void Start()
	{
		if (missions == null)
		{
			Init();
		}		
	}
	
	private void Init()
	{
		missions = new Transform[3];		
		gameObject.SetActive(true);
		// Slots are looked up by path as SpriteBG_Mission1 to 3, so Transform.Find returning null
		// here throws on the next line.
		for (int i = 0; i < 3; i++)
		{
			missions[i] = transform.Find("Widget_LevelMissions/SpriteBG_Mission" + (i+1));
		    missions[i].FindChild ("FixedMission").gameObject.SetActive(true);
		}
		worldLevel = WorldMapController.Instance.GetActiveLevel();
		int levelCode = worldLevel.GetCode();
		// For example, an object named "New York" becomes "NEW_YORK", and the label key is
		// "T_NEW_YORK".
		string actualLevelName = worldLevel.gameObject.name.ToUpper();
		actualLevelName = actualLevelName.Replace(' ', '_');
		//Set level name label
		transform.Find("Widget_LevelMissions/LevelName").GetComponent<UILabel>().text = Language.Get("T_" + actualLevelName);
		
		//Flag
		Sprite nextSprite = SpriteLoader.GetSprite("Map", "spr_Flag_" + CountryCodeConverter.Get(DB.instance.GetItem(levelCode)) + "01");
		transform.Find("Widget_LevelMissions/Sprite_MissionFlag").transform.GetComponent<UI2DSprite>().nextSprite = nextSprite;

		List<MissionSaveData.MissionSaveItem> missionList = GameController.Instance.GetLevelData(levelCode).missions;

		bool endlessLevel = DB.instance.GetItem(worldLevel.GetCode()).GetItemType().endlessLevel;
		
		// Index i is used for the three-slot array and for the item type's mission lists, so the
		// saved list must not exceed either of them.
		for (int i = 0; i < missionList.Count; i++)
		{
			if (endlessLevel)
			{
				// For endless levels, this searches slot i's candidate list for the entry whose
				// missionID matches the saved ID and passes its xValue. No completion flag is
				// passed here, so it stays false.
				SetMissionInfo(i, MissionController.instance.PickMission(missionList[i].priority.GetID(),
				                                                         DB.instance.GetItem(levelCode)
				                                                         .GetItemType()
				                                                         .endlessLevelMissions[i].missions.Find(
					                                                         x =>
					                                                         x.missionID == missionList[i].priority.GetID())
				                                                         .xValue));
			}
			else
			{
				// For fixed levels, the xValue comes straight from slot i. The completed flag is
				// the inverse of availability, so a saved availability of false shows the star.
				SetMissionInfo(i, MissionController.instance.PickMission(missionList[i].priority.GetID(),
				                                                         DB.instance.GetItem(levelCode)
				                                                         .GetItemType().levelMissions[i].xValue),
				               !missionList[i].priority.availability);
			}

		}	

		// The debug unlock button is hidden outside debug builds.
		if (!Debug.isDebugBuild)
		{
			transform.Find("Widget_LevelMissions/Button_UnlockLevel").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A null mission leaves the slot's text, icon and FixedMission state unchanged.
	/// </summary>
	private void SetMissionInfo(int id, Mission mission, bool missionCompleted = false)
	{
		if (missions != null && mission != null)
		{
			missions[id].Find("Description").GetComponent<UILabel>().text = mission.GetName();
			missions[id].Find("IconBG/Icon").GetComponent<UISprite>().spriteName = mission.GetIconName();
			missions[id].Find("IconBG/Number").GetComponent<UILabel>().text = mission.GetIconDescription();
		}

		// Endless levels hide FixedMission along with its star, while fixed levels show it and set
		// the star from missionCompleted.
		if (DB.instance.GetItem(worldLevel.GetCode()).GetItemType().endlessLevel)
		{
			if (mission != null)
			{
				missions[id].Find("FixedMission").gameObject.SetActive(false);
			}
		}
		else
		{
			if (mission != null)
			{
				missions[id].Find("FixedMission").gameObject.SetActive(true);
				missions[id].Find("FixedMission/Star").gameObject.SetActive(missionCompleted);
			}	
		}
		
	}
	
	#region Panel implementation
	/// <summary>
	/// The panel tracks the view and starts with the sidebars closed before refreshing its content.
	/// SDLPanel_OnOpenAndActive opens the sidebars later.
	/// </summary>
	protected override void SDLPanel_OnOpen()
    {
    	GameController.Instance.TrackView("MAP_MISSIONS");
        SetSideBarsClosed();
		Init();
    }

	protected override void SDLPanel_OnOpenAndActive()
	{
		OpenSideBars();
	}

    protected override void SDLPanel_OnClose()
    {
    	// This pops the view pushed by TrackView in SDLPanel_OnOpen.
    	GameController.Instance.PopTrackedView();
    	CloseSidebars();
    }

	public override void Back()
	{

		ButtonClose();
	}

    #endregion
	
	#region buttons
	public void ButtonClose()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.MapMissions);
		WorldMapController.Instance.Button_Close();
	}
	
	public void Play()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.MapMissions);
		WorldMapController.Instance.Button_Play();
	}

	public void GoBackstage()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.MapMissions);
		WorldMapController.Instance.Button_GoToLevelBackstage();
	}
	
	/// <summary>
	/// Marking every saved mission unavailable makes Init show it as completed. The method then
	/// completes the level with three true flags, unlocks the next level, closes the panel and
	/// rebuilds the world map.
	/// </summary>
	public void ButtonUnlock()
	{
		int levelCode = WorldMapController.Instance.GetActiveLevel().GetCode();
		
		LevelSaveData levelData = GameController.Instance.GetLevelData(levelCode);
		for (int id = 0; id < levelData.missions.Count; id++)
		{
			levelData.missions[id].priority.availability = false;						
		}
		GameController.Instance.CompleteLevel(levelCode, new bool[3] { true, true, true }, true);
		GameController.Instance.DoUnlockNextLevel(levelCode);
		
		ButtonClose();
		WorldMapController.Instance.InitController();
	}

	
	public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
	{
		base.OnNavButtonClicked(buttonType);
		// The nav bar's Play goes backstage instead of calling Play, and it matches the two
		// buttons returned by GetNavBarButtons.
		switch (buttonType)
		{
		case NavButtons.ButtonType.Abort:
			ButtonClose();
			break;
		case NavButtons.ButtonType.Play:
			GoBackstage();
			break;
		}
	}
	
	public override NavButtons.ButtonType[] GetNavBarButtons()
	{
		return new NavButtons.ButtonType[]{NavButtons.ButtonType.Abort, NavButtons.ButtonType.Play};
	}
	
	#endregion
}
