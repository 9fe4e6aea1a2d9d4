/*
 * Runs the end-of-run score screen for endless missions: it shows the level name, flag and three
 * active missions, records the completed ones, then reveals the mission stars one by one. Opening
 * clears init and calls Initialize, which sets the game-over state, fills the texts and checks
 * completion. Initialize then hides the in-game HUD and tutorial and starts the SolveStars
 * coroutine. While that coroutine runs, the running flag makes Back, the nav button and the button
 * handlers return without acting.
 */
using UnityEngine;
using System.Collections;

public class Panel_EndlessMissionScore : Panel
{

    /// <summary>
    /// Star sockets of the three mission rows, found in Initialize and driven by SolveStars in slot
    /// order.
    /// </summary>
    ScoreScreenStar[] Smissions;
    [SerializeField]
    public Transform coinbar;


    bool init;
    /// <summary>
    /// True while SolveStars is revealing stars; input handlers return early while it is set.
    /// </summary>
    public bool running;


    /// <summary>
    /// Builds a localisation key from the level's DB name, e.g. "Old Town" becomes "T_OLD_TOWN",
    /// and a flag sprite name from "spr_Flag_", the country code and "01".
    /// </summary>
    void LoadLevelInfo()
    {
        string areaName = DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode).name;
        areaName = galrerel.Language.Get("T_" + areaName.Replace(' ', '_').ToUpper());
        transform.Find("Widget_LevelMissions/LevelName").GetComponent<UILabel>().text = areaName;
        Sprite Flag = SpriteLoader.GetSprite("Map", "spr_Flag_" + CountryCodeConverter.Get(DB.instance.GetItem(GameController.Instance.GetCurrentLevelData().levelCode)) + "01");
        transform.Find("Widget_LevelMissions/Sprite_MissionFlag").transform.GetComponent<UI2DSprite>().nextSprite = Flag;
    }

    /// <summary>
    /// Needs at least three entries in the active mission list; a null entry leaves that row's
    /// texts as they were.
    /// </summary>
    public void InitMissionVisualsAndTexts()
    {

        System.Collections.Generic.List<Mission> missions = MissionController.instance.GetActiveMissions();

        for (int i = 0; i < 3; i++)
        {
            InitMisison(missions[i], i);
        }

    }

    public void InitMisison(Mission mission, int index)
    {
        if (mission != null)
        {

            transform.Find("Widget_LevelMissions").gameObject.SetActive(true);

            Transform currentMission = transform.Find("Widget_LevelMissions/SpriteBG_Mission" + (index + 1));
            currentMission.Find("Description").GetComponent<UILabel>().text = mission.GetName();
            currentMission.Find("IconBG/Icon").GetComponent<UISprite>().spriteName = mission.GetIconName();
            currentMission.Find("IconBG/Number").GetComponent<UILabel>().text = mission.GetIconDescription();
        }
    }

    void Initialize()
    {
        GameController.Instance.SetState(GameController.GameState.GameOver);

        LoadLevelInfo();
        InitMissionVisualsAndTexts();

        // OnOpen sets init to false just before calling, so the rest runs on each opening; the
        // flag only stops a second call within one opening.
        if (init)
            return;

        foreach (UITweener t in PanelOpeningTweens)
        {
            t.ResetToBeginning();
        }

        
        Smissions = new ScoreScreenStar[3];
        for (int i = 0; i < Smissions.Length; i++)
        {
            Smissions[i] = transform.Find("Widget_LevelMissions/SpriteBG_Mission" + (i + 1) + "/StarSocket").GetComponent<ScoreScreenStar>();
            Smissions[i].Init();

        }



        System.Collections.Generic.List<Mission> missions = MissionController.instance.GetActiveMissions();
        LevelSaveData data = GameController.Instance.GetCurrentLevelData();

        int[] idsMissionCompleted = new int[3];
        // A mission counts only when its slot is available in the level data and its progress is
        // exactly 100. Each such mission is marked completed, tracked by slot number and reported
        // to HOFController.
        for (int i = 0; i < 3; i++)
        {
            idsMissionCompleted[i] = -1;
            if (data.missions[i].priority.availability)
            {
                if (missions[i] != null && missions[i].GetProgress() == 100f)
                {

                    MissionController.instance.MarkAsCompleted(missions[i].GetID());

                    idsMissionCompleted[i] = data.missions[i].GetID();
                    GameController.Instance.TrackEvent("LEVEL", "MISSION_COMPLETE", i.ToString());
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFGameInfo(
                            HOFInfo.HOFGameInfo.Target.Missions
                        )
                    );
                }
            }
        }

        PanelsController.Instance.MenuHUD.SetOptionsButton(true);

        
        // The in-game HUD is closed, deactivated and taken off the panel stack. The tutorial gets
        // the same treatment only while it is showing.
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.gameObject.SetActive(false);
        PanelsController.Instance.RemoveFromStack(PanelsController.Instance.HudPanel);

        if (PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);
            PanelsController.Instance.Tutorial.gameObject.SetActive(false);
            PanelsController.Instance.RemoveFromStack(PanelsController.Instance.Tutorial);
        }
        HOFController.instance.GameEnded();
        StartCoroutine(SolveStars());
        init = true;
    }

	/// <summary>
	/// Reveals stars 1 to 3 in order. Each SolveStar returns its animation length; the coroutine
	/// waits that long, applies Replace and RefreshFillAmount, then waits half as long again. If
	/// every call returned 1 s, the last star would finish about 0.3 + 0.3 + 1.5 + 1.5 + 1 = 4.6 s
	/// after the start.
	/// </summary>
	public IEnumerator SolveStars()
	{
        running = true;
        float wait = 0.3f;
		yield return new WaitForSeconds (0.3f);
		ShowButtons ();
		yield return new WaitForSeconds (wait);
		wait = Smissions [0].SolveStar (1);
		yield return new WaitForSeconds (wait);
		Smissions [0].Replace (0);
		Smissions [0].RefreshFillAmount ();
		yield return new WaitForSeconds (wait * 0.5f);

		wait = Smissions [1].SolveStar (2);
		yield return new WaitForSeconds (wait);
		Smissions [1].Replace (1);
		Smissions [1].RefreshFillAmount ();
		yield return new WaitForSeconds (wait * 0.5f);

		wait = Smissions [2].SolveStar (3);
		yield return new WaitForSeconds (wait);
		Smissions [2].Replace (2);
		Smissions [2].RefreshFillAmount ();


        // The video ad panel opens only after the last star's duration plus 0.35 s, and running is
        // cleared after that, so input stays blocked until then.
        if (GameController.Instance.ShowVideoAdPanel())
        {
            yield return new WaitForSeconds(wait + 0.35f);
            
            PanelsController.Instance.OpenPanel(PanelsController.Instance.VideoAd);

        }

        running = false;
	}

	void ShowButtons()
	{
		PanelsController.Instance.Score.isPlaying = false;
        OpenSideBars();
    }

	// Update is called once per frame
	void Update()
	{

	}

	void UpdateCoinLabel()
	{
		PanelsController.Instance.MenuHUD.UpdateCoinLabel ();
	}



	/// <summary>
	/// Back acts as Confirm once the stars are done.
	/// </summary>
	public override void Back ()
    {
        if (running)
            return;
        OnNavButtonClicked (NavButtons.ButtonType.Confirm);
	}

	/// <summary>
	/// Pops the tracked view either way; only a true result loads the world map.
	/// </summary>
	public void PopupResult (bool result)
	{
		GameController.Instance.PopTrackedView();
		if (result) 
		{
			GameController.Instance.LoadWorldRoom ();	
		}
	}


	#region panel methods

	protected override void SDLPanel_OnOpen ()
	{
		base.gameObject.SetActive (true);

		init = false;
		Initialize ();
    }

	protected override void SDLPanel_OnOpened ()
	{
		PanelOpeningTweens [0].transform.localScale = Vector3.one;

    }
	public void Button_WorldMap()
    {
        if (running)
            return;
        GameController.Instance.AudioController.PlaySound (SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel (this);
		GameController.Instance.LoadWorldRoom ();

	}

	public void Button_Restart()
    {
        if (running)
            return;
        GameController.Instance.AudioController.PlaySound (SoundClip.ButtonClick);
		PanelsController.Instance.MenuHUD.DisableHud ();
        PanelsController.Instance.LoadFadeToBlack();
    }

    public void Button_Backstage()
    {
        if (running)
            return;
        // The current scene is stored before the menu room is loaded.
        GameController.Instance.lastScene = GameController.Instance.sceneLoaded;
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.LoadMenuRoom(false);
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        if (running)
            return;

        base.OnNavButtonClicked(buttonType);
		switch (buttonType)
        {
            case NavButtons.ButtonType.Confirm:
                // Confirm marks the score panel finished before closing this one.
                PanelsController.Instance.Score.Setstate(Panel_Score.ScoreState.Finished);
                PanelsController.Instance.ClosePanel(this);
                break;
        }
    }

    #endregion


    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        SetSideBarsClosed();
    }

    /// <summary>
    /// The nav bar offers only Confirm, the one button OnNavButtonClicked acts on.
    /// </summary>
    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        return new NavButtons.ButtonType[1]
        {
            NavButtons.ButtonType.Confirm
        };
    }
}
