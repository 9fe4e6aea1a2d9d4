/*
 * Drives the world map camera: each frame while the map HUD is the top panel, it pans toward a
 * target position from mouse, touch or gamepad input. It applies pinch or axis zoom with a
 * matching tilt, and clamps the target inside per-continent borders shrunk by the visible camera
 * extent. InitController builds the table of level markers for the active continent from the item
 * database and save data, sets their star, unlock and pulse states, and centres the camera on the
 * current level. Play and fly requests go through the tour bus, which drives to the chosen marker
 * and then loads a room or moves the map to another continent. For gamepad, remote and keyboard
 * input, a drag collider follows the screen centre and keeps moving on its own once the camera is
 * stopped at a border.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapController : MonoBehaviour 
{
    private Material DesaturateMat;

    //storage variables
    private float maxRotation;
    public float maxCameraOffset;
    public float actCameraOffsetX;
    public float actCameraOffsetY;
    private float zoomRatio;
    private bool startDragging;
    /// <summary>
    /// Multiplies the viewport-space drag delta into world units; HandleColliderPosition and
    /// HandleGPDrag also scale their per-second step from it.
    /// </summary>
    private float dragSpeed = 35.0f;
    /// <summary>
    /// A computed drag step shorter than 0.1 or longer than 25 world units is discarded in
    /// DragCamera, filtering jitter and jumps.
    /// </summary>
    private float minDragDistance = 0.1f;
    private float maxDragDistance = 25.0f;

    /// <summary>
    /// Seconds of recent pinch activity, capped at 0.8 and decaying back to 0; while above zero
    /// DragCamera ignores drag so a pinch does not also pan the map.
    /// </summary>
    private float zoomDone = 0;

    /// <summary>
    /// Extra distance the target may pass the borders while a touch is present or the mouse button
    /// went down this frame.
    /// </summary>
    private float bounceOffset = 10;

    private Vector3 velocityDrag = Vector3.zero;
    private float velocityZoom = 0.0f;

    private Vector3 dragOrigin;
    private Vector3 lastDragPosition;
    private Vector3 move;
    private Vector3 pos;

    private float pinchSpeed = 0.1f;
    private float minPinchSpeed = 40.0f;
    /// <summary>
    /// Pinch distance change, in pixels, that must be exceeded before a zoom step is taken.
    /// </summary>
    private float varianceInDistances = 1.0f;
    private Vector2 prevDist = new Vector2(0.0f, 0.0f);
    private Vector2 curDist = new Vector2(0.0f, 0.0f);

    private Vector3 targetPos;
    private Vector3 tourBusPosition;

    private Vector3 inputPosition;

    /// <summary>
    /// Summed absolute viewport movement since the current drag began; above 0.15 it makes
    /// ButtonClicked ignore clicks and InputBlocked report true.
    /// </summary>
    private Vector3 dragOffset;

    /// <summary>
    /// Keyed by the level's database code and holding only markers of the active continent;
    /// InitController rebuilds it on every call.
    /// </summary>
    private Dictionary<int, WorldMapLevel> worldmapLevels = new Dictionary<int, WorldMapLevel>();
    public List<WorldMapContinent> worldmapContinents = new List<WorldMapContinent>();

    /// <summary>
    /// The first controller to wake keeps this reference; later instances leave it unchanged.
    /// </summary>
    public static WorldMapController Instance = null;

    public static int[] REQUIRED_STARS = new int[] { 0, 60, 110, 160, 210, 260 };

    // Camera reference
    private Camera camera;

    // is true when a pop-up is open so that levels can't be selected
    public bool blockInput;

    // Map tour bus used with normal worldmap
    private TourBus tourBus;

    #region borders
    //storage variables for borders
    private float MAX_X;
    private float MAX_Y;
    private float MIN_X;
    private float MIN_Y;

    /// <summary>
    /// World-space camera limits per continent before RefreshBorders shrinks them by half the
    /// visible area and shifts Y with zoom.
    /// </summary>
    public enum Border_Europe
    {
        MAX_X = 90,
        MAX_Y = 154,
        MIN_X = -120,
        MIN_Y = -80,
    }
    public enum Border_N_America
    {
        MAX_X = -171,
        MAX_Y = 277,
        MIN_X = -568,
        MIN_Y = -152,
    }
    #endregion
    public enum ContinentID
    {
        Europe = 1,
        North_America = 2,
        South_America = 3,
        Asia = 4,
        Africa = 5,
        Australia = 6
    }

    #region Camera Zoom
    //storage variables for zoom constraints
    private float MAX_ZOOM_OUT;
    private float MAX_ZOOM_IN;
    private float START_ZOOM;
    #endregion
    #region drag collider variables
    /// <summary>
    /// Limits for the drag collider, set by RefreshColliderBorders from the continent box and the
    /// enabled level markers, and applied in CheckBorders.
    /// </summary>
    public float maxXCollider;
    public float maxYCollider;
    public float minXCollider;
    public float minYCollider;
    public DragCollider dragCollider;
    /// <summary>
    /// True while the collider sits at or past a camera border on that axis; the gamepad then stops
    /// moving the camera and moves only the collider.
    /// </summary>
    private bool blockCameraX;
    private bool blockCameraY;
    private Vector3 newColliderPosition;
    private Vector3 lastColliderPosition;
    #endregion
    #region storage variables for touch input
    //storage variables for zoom type
    private float newZoomPosition;
    //storage variables for touch input (touch zoom)
    private float touchDelta;
    private float speedTouch0;
    private float speedTouch1;
    //storage variable that indicates the selected level
    private WorldMapLevel activeLevel;
    private WorldMapContinent activeContinent;
    private WorldMapContinent newContinent;
    /// <summary>
    /// While true, DragCamera tracks the tour bus instead of the input target; set when the bus
    /// gets a destination and cleared when it arrives.
    /// </summary>
    private bool followTourbus = false;

    #endregion
    #region instantiation
    void Awake()
    {
        // Transparency is sorted by orthographic distance so overlapping sprites layer by depth
        // along the view axis, not by distance to the camera.
        camera = GetComponent<Camera>();
        camera.transparencySortMode = TransparencySortMode.Orthographic;
        //setting zoom constraints
        START_ZOOM = Camera.main.transform.localPosition.z;
        // Zoom limits sit relative to the starting depth: a start z of -100 allows -80 (in) down
        // to -150 (out).
        MAX_ZOOM_IN = START_ZOOM + 20;
        MAX_ZOOM_OUT = START_ZOOM - 50;

        // Euler angles come back in 0..360, so a tilt of 350 becomes -10 here; this value is both
        // the tilt at full zoom-in and the Y offset used to frame a level below the tilted camera.
        maxRotation = Camera.main.transform.eulerAngles.x;
        if (maxRotation > 180.0f)
            maxRotation -= 360;

        StopAllCoroutines();

        if (Instance == null)
            Instance = this;

        newZoomPosition = Camera.main.transform.localPosition.z;

        followTourbus = false;

        // Only X and Y come from the van; Z keeps the camera's own depth so following the bus does
        // not change the zoom.
        tourBusPosition = new Vector3(GameObject.Find("Van").transform.position.x, GameObject.Find("Van").transform.position.y, transform.localPosition.z);

        dragCollider = GameObject.Find("DragCollider").GetComponent<DragCollider> ();
    }

    void Start()
    {
        // Starting target equals the current position so the first SmoothDamp in DragCamera does
        // not move the camera.
        targetPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        blockInput = false;

        DesaturateMat = Resources.Load<Material>("Materials/Desaturate");

        tourBus = GameObject.Find("Map/Levels/TourBus").GetComponent<TourBus>();

		// Continents must be collected before InitController, which looks the active continent up
		// in this list.
		foreach (WorldMapContinent c in GameObject.Find("Map").GetComponentsInChildren<WorldMapContinent> ()) {
			worldmapContinents.Add (c);
		}

        InitController();

        AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Star, GameController.Instance.GetStarCount()));
    }

    /// <summary>
    /// Chooses the continent, registers the matching level markers, applies saved progress and
    /// places the camera on the current level; FlyToContinent calls it again after switching
    /// continent.
    /// </summary>
    public void InitController()
    {
        int activeLevelCode = GameController.Instance.GetSaveDataContainer().playerSaveData.lastPlayedLevel;
		// With no saved level the code falls back to 5001, and the same value is subtracted in
		// SetID below, so that code yields ID 0.
		if(activeLevelCode == 0) activeLevelCode = 5001;
        //Move camera
        int continentID = 0;
        // On first entry the continent is derived from the level: its database subcategory index
        // selects a subcategory name, which is matched against each continent's levelName.
        if (activeContinent == null)
        {
            continentID = DB.instance.GetItem(activeLevel == null ? activeLevelCode : activeLevel.GetCode()).subcategory;
            string continentName = DB.instance.GetCategory(4).subCategory[continentID];
            activeContinent = worldmapContinents.Find(x => x.levelName == continentName);
        }
        else
        {
            continentID = activeContinent.ID;
        }

        worldmapLevels.Clear();

        List <DBItem> missions = DB.instance.GetCategory(4).getItemsFromSubCategory(continentID);

        foreach (WorldMapLevel level in GameObject.Find("Map/Levels").GetComponentsInChildren<WorldMapLevel>())
        {
            DBItem levelItem;

            // A marker belongs to this continent only if its GameObject name matches a mission
            // item name; unmatched markers are neither registered nor changed.
            levelItem = missions.Find(x => x.name == level.gameObject.name);

            if (levelItem != null)
            {
                worldmapLevels.Add(levelItem.code, level);
				//Current Level?
                if (levelItem.code == (GameController.Instance.CurrentLevel == null ? activeLevelCode : GameController.Instance.CurrentLevel.code))
                {
                    activeLevel = level;
					activeLevel.SetActive(true);
                    // The camera sits maxRotation plus 5 units above the marker in Y so the tilted
                    // view frames it, and the target is synced so SmoothDamp does not pull it
                    // away.
                    transform.position = new Vector3(activeLevel.transform.localPosition.x, activeLevel.transform.localPosition.y + maxRotation + 5, transform.position.z);
                    targetPos = transform.position;
                    PanelsController.Instance.MenuHUD.DefaultSelectedButton = activeLevel.gameObject.GetComponent<GPSelectableElement>();
                    PanelsController.Instance.MenuHUD.GPSelectDefaultElement();
                }

				//Set Values from Saves
				level.SetDesaturateMat(DesaturateMat);
				level.SetID(levelItem.code - 5001);
				level.SetCode(levelItem.code);
				if (!(level is WorldMapAirport)) {
                    level.SetFlag (SpriteLoader.GetSprite("Map", "spr_Flag_"+CountryCodeConverter.Get(levelItem)+"01"));
				}
	            LevelSaveData levelData = GameController.Instance.GetLevelData(levelItem.code);
				bool[] missionCompleted = new bool[3];
				bool[] missionAnimation = new bool[3];
                if (levelData != null)
                {

                    for (int i = 0; i < 3; i++)
                    {
                        if (levelData.missions[i] != null)
                        {
                            // A mission counts as completed when its priority is no longer
                            // available.
                            missionCompleted[i] = !levelData.missions[i].priority.availability;
                            if (levelData.starAnimation != null)
                            {
                                missionAnimation[i] = levelData.starAnimation[i];
                                // Star animation flags are cleared as they are read, so the star
                                // animation plays only once per saved flag.
                                levelData.starAnimation[i] = false;
                            }
                        }
                        
                    }
                    level.SetStars(missionCompleted, missionAnimation);
                    level.SetActive(true);
                    // The active level is excluded from the unlock animation; an unlocking level
                    // that has never been played pulses with false, any other unplayed level
                    // pulses with true.
                    if (levelData.unlockAnimation && level != activeLevel)
                    {
                        level.UnlockAnimation();
                        NewLevelUnlocked(level);

                        if (!levelData.levelPlayed)
                        {
                            level.Pulse(false);
                        }
                    } else if(!levelData.levelPlayed)
                    {
                        level.Pulse(true);
                    }
                }
                else
                {
                    // Free Play/Mini modus ----------------
	                // when is a mini/free level free for playing
	                string[] levelRequirements=levelItem.GetItemType().levelRequirement.Split(',');
	                // Levels without save data check their comma-separated requirement list; the
	                // loop stops at the first code that has save data, and empty entries are
	                // skipped.
	                int reqLevel = 0; 
	                //check all levels which can unlock this one. At least one needs to be unlocked  
	                foreach (string lvl in levelRequirements)
	                {
                        if (string.IsNullOrEmpty(lvl))
                        {
                            continue;
                        }
		                reqLevel = int.Parse(lvl);
		                if (GameController.Instance.GetLevelData (reqLevel) != null) 
                            break;
	                }                	
                    // If no requirement had save data, reqLevel still holds the last parsed code
                    // (0 if none), which fails the check and hides the marker; two specific codes
                    // also always hide it, otherwise it is shown disabled with no stars.
                    if (GameController.Instance.GetLevelData(reqLevel) == null || reqLevel == 5006 || reqLevel == 5054)
                    {
						level.Hide ();
					} else {
						level.SetStars (missionCompleted);
	                    level.Disable();
                    }
                }

            }
		}

        // The drag collider is only enabled for gamepad, remote and keyboard input; mouse and
        // touch move the camera directly.
        SetColliderActive(InputController.currentInput == InputController.InputType.Gamepad ||
            InputController.currentInput == InputController.InputType.Remote ||
            InputController.currentInput == InputController.InputType.Keyboard);

        blockCameraX = false;
        blockCameraY = false;

		// Borders depend on activeContinent and, for the collider, on the markers registered
		// above, so they are refreshed only after the loop.
		RefreshBorders ();
		RefreshColliderBorders ();
        CheckBorders();

        tourBus.SeedConnectionList();
        tourBus.SetToLevel(activeLevel);

        // Requires an active level to have been found above; it becomes the element the gamepad
        // starts from.
        selectedLevel = activeLevel.transform.GetComponent<GPSelectableElement>();

        PanelsController.Instance.MenuHUD.SetTitle(GetTourTitel());
    }
    #endregion

    void Update()
    {
        // Camera input is only processed while the map HUD is the top panel, so open panels freeze
        // the map.
        if (PanelsController.Instance.getTopPanel() == PanelsController.Instance.MenuHUD)
        {
            DragCamera();
            ZoomCamera();
        }
    }
       

    #region updating camera
    /// <summary>
    /// Moves the camera toward its target each frame, either following the tour bus, from gamepad
    /// axes, or from mouse and touch drags, then clamps the target.
    /// </summary>
    public void DragCamera()
    {
        if (followTourbus) 
        {
            tourBusPosition.x = GameObject.Find("TourBus").transform.position.x;
            tourBusPosition.y = GameObject.Find("TourBus").transform.position.y + maxRotation;
            transform.position = Vector3.SmoothDamp(transform.position, tourBusPosition, ref velocityDrag, 0.15f);
        }
        else
        {
            if (InputController.ActiveJoystickID > -1)
            {
                // The gamepad path eases slightly slower (0.15 s) than the mouse and touch path
                // (0.12 s).
                transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocityDrag, 0.15f);
                HandleGPDrag();
            }
            else
            {
                transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocityDrag, 0.12f);

                if (InputController.JumpButtonDown(false))
                {
                    // A new press resets the drag reference and the accumulated offset, so a click
                    // after a finished drag is not blocked.
                    dragOrigin = UnityEngine.Input.mousePosition;
                    lastDragPosition = dragOrigin;
                    dragOffset = Vector3.zero;
                    startDragging = true;
                }
                else if (InputController.JumpButtonUp(true))
                {
                    startDragging = false;
                }

                if (!InputController.JumpButton(true) || !startDragging)
                {
                    return;
                }

                if (UnityEngine.Input.touchCount > 0)
                {
                    // When the finger did not move this frame, the reference is set to its current
                    // position so the delta below is zero and the map does not jump.
                    if (UnityEngine.Input.GetTouch(0).phase != TouchPhase.Moved)
                    {
                        lastDragPosition.x = UnityEngine.Input.GetTouch(0).position.x;
                        lastDragPosition.y = UnityEngine.Input.GetTouch(0).position.y;
                        lastDragPosition.z = 0.0f;
                    }

                    inputPosition.x = UnityEngine.Input.GetTouch(0).position.x;
                    inputPosition.y = UnityEngine.Input.GetTouch(0).position.y;
                    inputPosition.z = 0.0f;
                }
                else
                {
                    inputPosition = UnityEngine.Input.mousePosition;
                }
                // The pixel delta becomes viewport units and X is widened by the aspect ratio so
                // equal finger travel pans equally on both axes: 10% of the width at 16:9 gives
                // 0.178.
                pos = camera.ScreenToViewportPoint(inputPosition - lastDragPosition);
                pos.x *= camera.aspect;
                if (Camera.main.orthographic)
                {
                    // The sign is flipped so the map follows the finger; an orthographic camera
                    // scales by inverse local scale, a perspective one by depth relative to
                    // MAX_ZOOM_IN, so panning gets faster when zoomed out.
                    move = new Vector3(-pos.x * dragSpeed * (1.0f / transform.localScale.x), -pos.y * dragSpeed * (1.0f / transform.localScale.x), 0);
                }
                else
                {
                    move = new Vector3(-pos.x * dragSpeed * (Camera.main.transform.position.z / MAX_ZOOM_IN), -pos.y * dragSpeed * (Camera.main.transform.position.z / MAX_ZOOM_IN), 0);

                }
                //Move camera and collider at the same time
                if (zoomDone > 0.0f || move.magnitude < minDragDistance || move.magnitude > maxDragDistance || (UnityEngine.Input.touchCount == 2 && (Camera.main.transform.position.z < MAX_ZOOM_OUT + 0.1f || Camera.main.transform.position.z > MAX_ZOOM_IN - 0.1f)))
                    move = Vector3.zero;
                // Only the target moves here; the camera eases toward it on later frames through
                // SmoothDamp.
                targetPos = targetPos + move;

                if (UnityEngine.Input.touchCount > 0)
                {
                    lastDragPosition.x = UnityEngine.Input.GetTouch(0).position.x;
                    lastDragPosition.y = UnityEngine.Input.GetTouch(0).position.y;
                    lastDragPosition.z = 0.0f;
                }
                else
                {
                    lastDragPosition = UnityEngine.Input.mousePosition;
                }
                dragOffset += new Vector3(Mathf.Abs(pos.x), Mathf.Abs(pos.y), 0.0f);
            }
            // Runs after both input paths, so HandleGPDrag's ColliderMoved check compares
            // positions from the previous frame.
            HandleColliderPosition();
        }
        //Check Position
        CheckBorders();
    }

    /// <summary>
    /// Zoom is only handled for perspective cameras; an orthographic camera returns before any zoom
    /// or clamping.
    /// </summary>
    public void ZoomCamera()
    {
        if (Camera.main.orthographic)
        {
            return;
        }

        HandlePerspectiveZoom();

        //Check borders
        CheckBorders();
    }
    #endregion  

    #region drag collider methods
    /// <summary>
    /// Moves the gamepad collider with directional input at the same zoom-scaled speed as the
    /// camera, vertical at half speed, and snaps it back to the screen centre on any axis where the
    /// camera is not at a border.
    /// </summary>
    public void HandleColliderPosition()
    {
        if (InputController.IsUp())
        {
            // Speed scales by depth over MAX_ZOOM_OUT, both negative, so the factor is 1 at full
            // zoom-out and about 0.53 at -80 when zoom-out is -150.
            newColliderPosition.y += dragSpeed * 0.5f * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsDown())
        {
            newColliderPosition.y -= dragSpeed * 0.5f * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        if (InputController.IsRight())
        {
            newColliderPosition.x += dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsLeft())
        {
            newColliderPosition.x -= dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        //PC camera
        blockCameraX = (newColliderPosition.x >= MAX_X || newColliderPosition.x <= MIN_X);
        blockCameraY = (newColliderPosition.y >= MAX_Y || newColliderPosition.y <= MIN_Y);

        // Stored before the new position is applied so ColliderMoved can measure this frame's
        // step.
        lastColliderPosition = dragCollider.transform.position;
        if (!blockCameraX)
            ResetColliderX();
        if (!blockCameraY)
            ResetColliderY();

        dragCollider.transform.position = newColliderPosition;
    }
    public void ResetColliderPosition()
    {
        // Centre of the screen in world space, raised by up to 25 units as the camera zooms in: 0
        // at full zoom-out, about 11.7 at depth -80 with zoom-out at -150.
        newColliderPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        newColliderPosition.y += 25 - 25 * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
    }
    public void ResetColliderX()
    {
        newColliderPosition.x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0)).x;
    }

    public void ResetColliderY()
    {
        newColliderPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0)).y;
        newColliderPosition.y += 25 - 25 * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
    }
    #endregion

    public WorldMapLevel GetActiveLevel()
    {
        return activeLevel;
    }

    public WorldMapContinent GetActiveContinent()
    {
        return activeContinent;
    }

    public WorldMapContinent GetContinentByID(int id)
    {
        foreach (WorldMapContinent con in worldmapContinents)
        {
            if (con.ID == id)
                return con;
        }
        return null;
    }

    #region button events
    /// <summary>
    /// Selects a level marker and opens its panel, but ignores clicks that ended a drag, happen
    /// while more than one panel is stacked, or come while input is blocked.
    /// </summary>
    public void ButtonClicked(WorldMapButton btn)
    {
        if (dragOffset.magnitude > 0.15f)
        {
            return;
        }
        if (PanelsController.Instance.PanelStack.Count > 1)
        {
            return;
        }
        if (blockInput)
        {
            return;
        }

        if (btn is WorldMapLevel)
        {
            WorldMapLevel lvl = (WorldMapLevel)btn;
            if(activeLevel)
                activeLevel.SetActive(false);
            activeLevel = lvl;
            activeLevel.SetActive(true);

            // Stays blocked until Button_Close, so a second marker cannot be picked while the
            // panel is open.
            blockInput = true;

            if (btn is WorldMapAirport)
            {
                // Airports open their own panel; other levels open the missions panel.
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Airport, true, 0);
            }
            else
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.MapMissions, true);
            }
        }
    }

    /// <summary>
    /// The target continent is remembered for StartLevel, which flies there once the bus reaches
    /// the active airport.
    /// </summary>
    public void Button_Fly(WorldMapContinent target)
    {
        newContinent = target;

        Button_Play();
    }

    public void Button_Play()
    {
        // If the active level is registered for this continent, the bus drives there and
        // StartLevel runs on arrival; the camera follows only when SetDestination returns true.
        if (worldmapLevels.ContainsKey(activeLevel.GetCode()))
        {
            if (tourBus.SetDestination(worldmapLevels[activeLevel.GetCode()], StartLevel))
            {
                followTourbus = true;
            }
            // Reports the level's country to achievements as a float.
            AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.CountryPlayed, (float)DB.instance.GetItem(activeLevel.GetCode()).GetItemType().country));
        }
        else
        {
            StartLevel();
        }
    }
    public void Button_GoToLevelBackstage()
    {
        if (worldmapLevels.ContainsKey(activeLevel.GetCode()))
        {
            // Same route as Button_Play but ends in StartBackstage; here the camera follows the
            // bus regardless of SetDestination's result.
            tourBus.SetDestination(worldmapLevels[activeLevel.GetCode()], StartBackstage);
            followTourbus = true;

            AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.CountryPlayed, (float)DB.instance.GetItem(activeLevel.GetCode()).GetItemType().country));
        }
        else
        {
            StartBackstage();
        }
    }
    

    public void Button_Close()
    {
        blockInput = false;
    }

    /// <summary>
    /// Returns null for codes not registered on the current continent.
    /// </summary>
    public WorldMapLevel GetLevel(int code)
    {
        WorldMapLevel res = null;
        worldmapLevels.TryGetValue(code, out res);
        return res;
    }

    #endregion

    /// <summary>
    /// Arrival callback: airports trigger the flight to newContinent, other levels hand the
    /// continent subcategory name and level ID to the game controller and load the game room.
    /// </summary>
    private void StartLevel()
    {
        followTourbus = false;

        if (activeLevel is WorldMapAirport)
        {
            AudioController.Instance.PlaySound(SoundClip.Plane);

            FlyToContinent(newContinent);
        }
        else
        {
            GameController.Instance.SetLevelInfo(DB.instance.GetCategory(4).subCategory[activeContinent.ID], activeLevel.GetID());
            GameController.Instance.LoadGameRoom();
        }
    }

    /// <summary>
    /// Like StartLevel, but a non-airport level loads the menu room instead of the game room.
    /// </summary>
    private void StartBackstage()
    {
        followTourbus = false;

        if (activeLevel is WorldMapAirport)
        {
            AudioController.Instance.PlaySound(SoundClip.Plane);

            FlyToContinent(newContinent);
        }
        else
        {
            GameController.Instance.SetLevelInfo(DB.instance.GetCategory(4).subCategory[activeContinent.ID], activeLevel.GetID());
            GameController.Instance.LoadMenuRoom(false); 
        }
    }

    #region HelpMethods

    #region placement helper methods
    //this method ensures that the camera stays between its borders
    //NOTE: we have to make sure that this method is called after all transformations regarding dragging/zooming 
    //have been taken into account!
    private void CheckBorders()
    {
        // GetMouseButtonDown is true only on the press frame, so the bounce margin applies to
        // touches and press frames; otherwise the target is held to the exact borders.
        if (UnityEngine.Input.touchCount > 0 || UnityEngine.Input.GetMouseButtonDown(0))
        {
            if (targetPos.x > MAX_X + bounceOffset)
                targetPos.x = MAX_X + bounceOffset;
            else if (targetPos.x < MIN_X - bounceOffset)
                targetPos.x = MIN_X - bounceOffset;
            if (targetPos.y > MAX_Y + bounceOffset)
                targetPos.y = MAX_Y + bounceOffset;
            else if (targetPos.y < MIN_Y - bounceOffset)
                targetPos.y = MIN_Y - bounceOffset;
        }
        else
        {
            if (targetPos.x > MAX_X)
                targetPos.x = MAX_X;
            else if (targetPos.x < MIN_X)
                targetPos.x = MIN_X;
            if (targetPos.y > MAX_Y)
                targetPos.y = MAX_Y;
            else if (targetPos.y < MIN_Y)
                targetPos.y = MIN_Y;
        }

        //Collider conditions
        if (newColliderPosition.x > maxXCollider)
        {
            newColliderPosition.x = maxXCollider;
        }
        else if (newColliderPosition.x < minXCollider)
        {
            newColliderPosition.x = minXCollider;
        }

        if (newColliderPosition.y > maxYCollider)
        {
            newColliderPosition.y = maxYCollider;
        }
        else if (newColliderPosition.y < minYCollider)
        {
            newColliderPosition.y = minYCollider;
        }
    }

    #endregion

    /// <summary>
    /// Maps depth to 0 at full zoom-out and 1 at full zoom-in: with limits -80 and -150, depth -115
    /// gives (-35)/(-70) = 0.5, then 1 - 0.5 = 0.5.
    /// </summary>
    public void RefreshZoomRatio()
    {
        zoomRatio = (Camera.main.transform.position.z - MAX_ZOOM_IN) / (MAX_ZOOM_OUT - MAX_ZOOM_IN);
        zoomRatio = 1.0f - Mathf.Clamp(zoomRatio, 0.0f, 1.0f);
    }

    /// <summary>
    /// Sets the camera borders for the active continent, then pulls each inward by the half-extent
    /// visible at the current depth so the view edge, not the centre, stays inside.
    /// </summary>
    public void RefreshBorders()
    {
        RefreshZoomRatio();

        //Calculate Camera Edge   
        maxCameraOffset = Camera.main.farClipPlane * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) * Camera.main.aspect;
        // Half the visible height at this depth: at z -100 with a 60 degree field of view it is
        // about 57.7, and at aspect 1.6 the half-width is about 92.4.
        actCameraOffsetY = Mathf.Abs(transform.position.z) * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
        actCameraOffsetX = actCameraOffsetY * Camera.main.aspect;
        //Adjust Continent
        switch (activeContinent.ID)
        {
            case 1:
                MAX_X = (float)Border_Europe.MAX_X;
                // Both Y limits move down by up to 20 units as zoomRatio approaches 1, following
                // the tilt at close zoom.
                MAX_Y = (float)Border_Europe.MAX_Y - 20 * zoomRatio;
				MIN_X = (float)Border_Europe.MIN_X;
                MIN_Y = (float)Border_Europe.MIN_Y - 20 * zoomRatio;
                break;
            case 2:
                MAX_X = (float)Border_N_America.MAX_X;
                MAX_Y = (float)Border_N_America.MAX_Y - 20 * zoomRatio;
                MIN_X = (float)Border_N_America.MIN_X;
                MIN_Y = (float)Border_N_America.MIN_Y - 20 * zoomRatio;
                break;
            case 3:
                //South Am
                break;
            case 4:
                //Asia
                break;
            case 5:
                //Africa
                break;
            case 6:
                //Australia
                break;
        }

        // With the numbers above, Europe's X range 90 and -120 narrows to about -2.4 and -27.6.
        MAX_X -= actCameraOffsetX;
        MIN_X += actCameraOffsetX;
        MAX_Y -= actCameraOffsetY;
        MIN_Y += actCameraOffsetY;

        RefreshColliderBorders();
    }

    /// <summary>
    /// Starts each collider limit from the opposite edge of the continent box, so each enabled
    /// level marker outside the current range widens it until the range spans those markers.
    /// </summary>
    public void RefreshColliderBorders()
    {
        switch (activeContinent.ID)
        {
            case 1:
                maxXCollider = (float)Border_Europe.MIN_X;
                minXCollider = (float)Border_Europe.MAX_X;
                maxYCollider = (float)Border_Europe.MIN_Y;
                minYCollider = (float)Border_Europe.MAX_Y;
                break;
            case 2:
                maxXCollider = (float)Border_N_America.MIN_X;
                minXCollider = (float)Border_N_America.MAX_X;
                maxYCollider = (float)Border_N_America.MIN_Y;
                minYCollider = (float)Border_N_America.MAX_Y;
                break;
        }

        //extend collider border to maximum level extend
        foreach (KeyValuePair<int, WorldMapLevel> items in worldmapLevels)
        {
            WorldMapLevel l = items.Value;
            if (!l.IsDisabled())
            {
                if (l.transform.position.x < minXCollider)
                {
                    minXCollider = l.transform.position.x;
                }
                if (l.transform.position.x > maxXCollider)
                {
                    maxXCollider = l.transform.position.x;
                }
                if (l.transform.position.y < minYCollider)
                {
                    minYCollider = l.transform.position.y;
                }
                if (l.transform.position.y > maxYCollider)
                {
                    maxYCollider = l.transform.position.y;
                }
            }
        }
    }
    
    /// <summary>
    /// Tilts about X in proportion to zoom: 0 degrees at full zoom-out, maxRotation at full
    /// zoom-in, half of it at the midpoint.
    /// </summary>
    public void RefreshCameraRotation()
    {
        float pos = (transform.position.z - MAX_ZOOM_OUT) / (MAX_ZOOM_IN - MAX_ZOOM_OUT) * maxRotation;
        transform.rotation = Quaternion.AngleAxis(pos, Vector3.right);
    }

    // Targetposition needs to be set to increase the speed of animation
    public void SetTargetPosition(Vector3 target)
	{
		targetPos = target;
		// Keeps the current depth so only the map position changes, not the zoom.
		targetPos.z = transform.localPosition.z;
	}
	
	// Check if a world position is out of the visible area
	public bool TargetOutOfView(Vector3 target)
	{
		Vector3 targetOnScreen = Camera.main.WorldToScreenPoint(target);
		// Margins in pixels: 100 on the left, 10 on the right, 10 at the bottom shifted by
		// maxRotation, and 40% of the height at the top; integer division means a 1080 pixel
		// screen gives 10 * 40 = 400, so anything above y 680 is out of view.
		if(targetOnScreen.x - 100.0f < 0 || targetOnScreen.x + 10.0f > Screen.width || targetOnScreen.y - 10.0f + maxRotation < 0 || targetOnScreen.y + (Screen.height/100 * 40) > Screen.height) 
			return true;
		
		return false;
	}

    #region HandleZoom
    
    /// <summary>
    /// Reads a two-finger pinch or the zoom input axis into newZoomPosition, then eases the target
    /// depth toward it and refreshes borders and tilt.
    /// </summary>
    void HandlePerspectiveZoom()
    {
        if (UnityEngine.Input.touchCount == 2)
        {
            //current distance between finger touches
            curDist = UnityEngine.Input.GetTouch(0).position - UnityEngine.Input.GetTouch(1).position;

            //previous distance between finger touches
            prevDist = (UnityEngine.Input.GetTouch(0).position - UnityEngine.Input.GetTouch(0).deltaPosition) - (UnityEngine.Input.GetTouch(1).position - UnityEngine.Input.GetTouch(1).deltaPosition);

            //amount we need to zoom by
            touchDelta = curDist.magnitude - prevDist.magnitude;


            //Calc speed
            speedTouch0 = (UnityEngine.Input.GetTouch(0).deltaPosition.magnitude / UnityEngine.Input.GetTouch(0).deltaTime);
            speedTouch1 = (UnityEngine.Input.GetTouch(1).deltaPosition.magnitude / UnityEngine.Input.GetTouch(1).deltaTime);

            // Zooms out when the fingers close by at least 1 pixel and either both move faster
            // than 40 px/s, or one does while the other stays under 30 px/s; each qualifying frame
            // steps 4.5 units.
            if (touchDelta + varianceInDistances <= 0 &&
                ((speedTouch0 > minPinchSpeed) && (speedTouch1 > minPinchSpeed) ||
                 (speedTouch0 > minPinchSpeed) && (speedTouch1 < minPinchSpeed - 10) ||
                 (speedTouch1 > minPinchSpeed) && (speedTouch0 < minPinchSpeed - 10)))
            {
                //zoom out
                zoomDone += Time.deltaTime;
                if (zoomDone > 0.8f)
                {
                    zoomDone = 0.8f;
                }
                newZoomPosition = Mathf.Clamp(newZoomPosition - pinchSpeed * 45, MAX_ZOOM_OUT, MAX_ZOOM_IN);
            }
            else if (touchDelta - varianceInDistances > 0 &&
                ((speedTouch0 > minPinchSpeed) && (speedTouch1 > minPinchSpeed) ||
                 (speedTouch0 > minPinchSpeed) && (speedTouch1 < minPinchSpeed - 10) ||
                 (speedTouch1 > minPinchSpeed) && (speedTouch0 < minPinchSpeed - 10)))
            {
                //zoom in
                zoomDone += Time.deltaTime;
                if (zoomDone > 0.8f)
                {
                    zoomDone = 0.8f;
                }
                newZoomPosition = Mathf.Clamp(newZoomPosition + pinchSpeed * 45, MAX_ZOOM_OUT, MAX_ZOOM_IN);
            }
            else
            {
                zoomDone -= Time.deltaTime;
                if (zoomDone < 0.0f)
                {
                    zoomDone = 0;
                }
            }
        }
        else if (InputController.Zooming() != 0)
        {
            // Axis zoom steps 3 units per unit of input and recentres the gamepad collider for the
            // new depth.
            newZoomPosition = Mathf.Clamp(newZoomPosition + InputController.Zooming() * 3, MAX_ZOOM_OUT, MAX_ZOOM_IN);
            ResetColliderPosition();
        }
        else
        {
            // Without a pinch, zoomDone drops by a full unit per frame, so drag blocking ends at
            // once.
            zoomDone--;
            if (zoomDone < 0.0f)
            {
                zoomDone = 0;
            }
            newZoomPosition = Mathf.Clamp(newZoomPosition, MAX_ZOOM_OUT, MAX_ZOOM_IN);
        }

        //move the target smoothly
        targetPos.z = Mathf.SmoothDamp(Camera.main.transform.localPosition.z, newZoomPosition, ref velocityZoom, 0.005f);
        RefreshBorders();
        RefreshCameraRotation();
    }
    #endregion

    /// <summary>
    /// Moves the camera target with directional input at a zoom-scaled speed, on each axis only
    /// while the collider is not at a border there.
    /// </summary>
    private void HandleGPDrag()
    {
        // vertical
        if (InputController.IsUp() && !blockCameraY)
        {
            targetPos.y += dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsDown() && !blockCameraY)
        {
            targetPos.y -= dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        // horizontal
        if (InputController.IsRight() && !blockCameraX)
        {
            targetPos.x += dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }
        else if (InputController.IsLeft() && !blockCameraX)
        {
            targetPos.x -= dragSpeed * 6.5f * Time.deltaTime * (Camera.main.transform.position.z / MAX_ZOOM_OUT);
        }

        // Collider movement clears the drag offset, so the gamepad can still press level buttons
        // after moving.
        if (ColliderMoved())
        {
            dragOffset = Vector3.zero;
        }

        CheckBorders();
    }

    public bool ColliderMoved()
    {
        return (newColliderPosition - lastColliderPosition).magnitude > 0.01f;
    }

    //gamepad
    private GPSelectableElement selectedLevel;
    public GPSelectableElement GetSelectedLevel()
    {
        return selectedLevel;
    }
    public void SetSelectedLevel(GPSelectableElement newSelection)
    {
        selectedLevel = newSelection;
        PanelsController.Instance.GamepadController.SelectElement(newSelection);
    }

    #region fly to Continent methods
    /// <summary>
    /// If a screen fade is running, it retries once the fade ends; otherwise it switches to the
    /// target continent, makes its airport the active and last-played level, moves bus and camera
    /// there and rebuilds the map.
    /// </summary>
    public void FlyToContinent(WorldMapContinent target)
    {
        if (PanelsController.Instance.IsFading())
        {
            StartCoroutine(WaitForFadeThenFly(target));
        }
        else
        {
            PanelsController.Instance.LoadUnfadeFromBlack();
            followTourbus = false;
            activeContinent = target;
            activeLevel = target.airport;
            // The airport's code comes from the first item in category 4 whose name matches the
            // airport object.
            DBItem di = DB.instance.GetCategory(4).items.Find(x => x.name == activeLevel.gameObject.name);
            activeLevel.SetID(di.code - 5001);
            activeLevel.SetCode(di.code);

            GameController.Instance.GetSaveDataContainer().playerSaveData.lastPlayedLevel = activeLevel.GetCode();
            // Clearing the current level makes InitController pick the airport through
            // lastPlayedLevel.
            GameController.Instance.CurrentLevel = null;

            tourBus.SetToLevel(target.airport);
            transform.position = new Vector3(target.airport.transform.position.x, target.airport.transform.position.y + Camera.main.transform.rotation.x, transform.position.z);
            PanelsController.Instance.LoadUnfadeFromBlack();
            string title = activeContinent.levelName.ToUpper();
            title = title.Replace(' ', '_');
            PanelsController.Instance.MenuHUD.SetTitle(GetTourTitel());
            // activeContinent is already set, so InitController takes its ID rather than deriving
            // it from a level.
            InitController();
            RefreshBorders();
            ResetColliderPosition();
        }
    }

    /// <summary>
    /// Yields one frame at a time until the fade finishes, then retries the flight.
    /// </summary>
    private IEnumerator WaitForFadeThenFly(WorldMapContinent target)
    {
        while (PanelsController.Instance.IsFading())
        {
            yield return null;
        }
        FlyToContinent(target);
    }

    /// <summary>
    /// Called while InitController is still registering markers, so collider borders are widened
    /// with the markers known so far.
    /// </summary>
    public void NewLevelUnlocked(WorldMapLevel level)
    {
        if (TargetOutOfView(level.transform.position))
        {
            // Pans to the newly unlocked marker only when it is off screen, with the same
            // maxRotation Y offset used to frame the active level.
            targetPos = new Vector3(level.transform.position.x, level.transform.position.y + maxRotation, Camera.main.transform.position.z);
        }
        RefreshColliderBorders();
    }

    public string GetTourTitel()
    {
        // The continent name is uppercased with spaces turned into underscores, so a name "a b"
        // looks up "T_TOUR_A_B".
        string title = activeContinent.levelName.ToUpper();
		title = title.Replace(' ', '_');
        return galrerel.Language.Get("T_TOUR_"+ title);
    }
    #endregion

    /// <summary>
    /// True while a panel holds input or the current drag has moved past the click threshold.
    /// </summary>
    public bool InputBlocked()
    {
        return blockInput || dragOffset.magnitude > 0.15f;
    }

    public void SetColliderActive(bool active)
    {
        dragCollider.GetComponent<CircleCollider2D>().enabled = active;
    }
    
    #endregion

}
