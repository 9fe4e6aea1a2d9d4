/*
 * Drives side-scrolling for a level. It owns the scroll speed, the distance travelled and a list
 * of every scrolling object for each item type, while six handlers (background, crowd, pattern,
 * light, attic, product placement) spawn and recycle items through it. Init must run before
 * InitHandlers, and Update does nothing until Init sets the init flag. Each frame Update lerps or
 * ramps the speed, ticks every handler, then advances gameOffset and passes items that have fallen
 * off the left edge back to their handler or releases them. lastItemsArray keeps, per type and
 * layer, the item that new ones are chained after, so objects tile end to end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScrollController : MonoBehaviour
{
    /// <summary>
    /// World units convert to meters at 0.4, so 10 units scrolled count as 4 meters.
    /// </summary>
    public const float distanceToMeter		= 0.4f;
    /// <summary>
    /// Speed gained per second while no lerp target is pending and the tutorial is inactive. After
    /// 100 seconds of steady ramping the speed has risen by 4.25.
    /// </summary>
    public const float speedIncreaser		= 0.0425f;
	public const float defaultLerpSpeed		= 1.5f;
	public const float atticOffset			= 12.5f;	

	private BackgroundHandler	backgroundHandler;
    private PatternHandler      patternHandler;
    private CrowdHandler        crowdHandler;
    private LightHandler        lightHandler;
    private AtticHandler        atticHandler;
    private ProductPlacementHandler productHandler;

    /// <summary>
    /// One list per ScrollItemType, indexed by the enum's int value. Awake sizes the array from
    /// Enum.GetValues, so the enum values must run contiguously from 0 for each cast to reach the
    /// right list.
    /// </summary>
    private List<ScrollItem>[]	scrollItemsArray;
    /// <summary>
    /// For each type, six layer slots hold the item that the next SetToEnd call chains after. Layer
    /// arguments must therefore stay within 0 to 5.
    /// </summary>
    private ScrollItem[][]      lastItemsArray;

    [Range(0, 75)]
    [SerializeField]
    private float scrollSpeed;
    /// <summary>
    /// The speed that ResetScrollSpeed returns to. SetScrollSpeed refreshes it unless told not to.
    /// </summary>
    private float origScrollSpeed;
    
    private float distanceCounter;
    private float parallaxAmount;

    private bool init = false;

	private float lerpSpeed = defaultLerpSpeed;

    private GameObject scrollParent;

    private List<ScrollItem> outsideScreens = new List<ScrollItem>();

    public float startSpeed = 8.75f;

	/// <summary>
	/// Target speed for the lerp in NormalUpdate. A value of -1 means no lerp is pending, and the
	/// speed ramps up on its own instead.
	/// </summary>
	public float lerpScrollSpeed { get; private set; }

    public bool useAttic = false;

    /// <summary>
    /// Time.time after which SwitchStage accepts another switch. Calls made before it are ignored.
    /// </summary>
    private float stageSwitchCooldown;
    private float stageSwitchTime = 1f;

    private float gameOffset = 0;      //used instead of Unity transforms to get the worldPosition. Gets the added distances of our offset

    /// <summary>
    /// This frame's displacement, with negative x, or zero while stopped. GetNormalSpeedX reports
    /// it as a positive distance.
    /// </summary>
    private Vector3 normalSpeed;

    void Awake()
    {
        ScrollItemType[] scrollTypes = (ScrollItemType[])Enum.GetValues(typeof(ScrollItemType));
        scrollItemsArray = new List<ScrollItem>[scrollTypes.Length];
        lastItemsArray = new ScrollItem[scrollTypes.Length][];

        //init all lists and pass all items belonging to that type to them
        foreach (var type in scrollTypes)
        {
            scrollItemsArray[(int) type] = new List<ScrollItem>();
            lastItemsArray[(int)type] = new ScrollItem[6];
        }

        //so the scrolling objects arent clustered in the Hierarchy
        scrollParent = new GameObject("ScrollObjects");
    }

	// Use this for initialization
	public void Init()
    {
		scrollSpeed 		= 0;
		lerpScrollSpeed 	= -1;
		distanceCounter 	= 0;
        parallaxAmount 		= 50.0f;
        // The level's item type supplies the starting speed. Values under 1 fall back to 10.
        startSpeed = GameController.Instance.CurrentLevel.GetItemType().scrollSpeed;
        if (startSpeed < 1)
        {
            startSpeed = 10;
        }
		lerpSpeed 			= defaultLerpSpeed;
		gameOffset 			= 0;
		useAttic = false;

        // Setting the cooldown to the current time lets the first SwitchStage call through at
        // once.
        stageSwitchCooldown = Time.time;

		// Handlers are created only when missing. Init after UnloadAll rebuilds them, while a
		// repeated Init keeps the existing ones.
		if (backgroundHandler == null) {
			backgroundHandler = new BackgroundHandler(this);
		}
		if (crowdHandler == null) {
			crowdHandler = new CrowdHandler(this);
		}
		if (patternHandler == null) {
			patternHandler = new PatternHandler(this);
		}

		if (lightHandler == null) {
			lightHandler = new LightHandler(this);
		}

		if (atticHandler == null) {
			atticHandler = new AtticHandler(this);
		}

		if (productHandler == null) {
			productHandler = new ProductPlacementHandler(this);
    	}

        GameController.Instance.HeightCollider.SetColliderActive(true);

        init = true;
	}

	//Inits Scroll handler
	public void InitHandlers()
    {
		backgroundHandler.Init();
        crowdHandler.Init();
        patternHandler.Init();
        lightHandler.Init();
        atticHandler.Init();
        productHandler.Init();

		// The level starts on stage, so the attic handler begins inactive while the others run.
		// SwitchStage flips this set.
		atticHandler.SetActive (false);
        
		patternHandler.SetActive(true);
		backgroundHandler.SetActive(true);
        crowdHandler.SetActive(true);
        lightHandler.SetActive(true);
        productHandler.SetActive(true);
	}

	private void Update()
    {
        if (init == false)
            return;

        NormalUpdate();
		UpdateHandlers();
        UpdateScrolling();
	}

	private void NormalUpdate(){
		// Lerp toward the target at lerpSpeed per second. Because the lerp only approaches the
		// target, the speed is snapped to it and the target cleared once within 0.1, which ends
		// the lerp.
		if (this.lerpScrollSpeed != -1f) {
			this.scrollSpeed = Mathf.Lerp (this.scrollSpeed, this.lerpScrollSpeed, this.lerpSpeed * Time.deltaTime);
			if (Mathf.Abs (this.scrollSpeed - this.lerpScrollSpeed) < 0.1f) {
				this.scrollSpeed = this.lerpScrollSpeed;
				this.lerpScrollSpeed = -1;
			}
		} else {
			// With no target set, the speed creeps up by speedIncreaser per second, except during
			// the tutorial or while fully stopped.
			if (TutorialController.Instance.IsActive () == false && scrollSpeed != 0 && lerpScrollSpeed != 0) {
				this.scrollSpeed += ScrollController.speedIncreaser * Time.deltaTime;
			}
		}
	}

	private void UpdateHandlers(){
		backgroundHandler.Update ();
        crowdHandler.Update();
        lightHandler.Update();
		atticHandler.Update ();
		patternHandler.Update ();
		productHandler.Update ();
	}

	public void SwitchStage(bool toAttic = true, bool updateCamera = true){

        // Switches are limited to one per stageSwitchTime (1 second). A call inside the window
        // returns before changing anything, including the HOF report.
        if (Time.time >= stageSwitchCooldown)
        {
            stageSwitchCooldown = Time.time + stageSwitchTime;
        }
        else
        {
            return;
        }

        this.useAttic = toAttic;
		if (toAttic) {
			// Attic items left from an earlier visit are released, and their layer anchors are
			// reset to empty items, so the attic list starts empty.
			ClearScrollingList (ScrollItemType.Attic);
			
			atticHandler.SetActive(true);
			patternHandler.SetActive(true);
			backgroundHandler.SetActive(false);
	        crowdHandler.SetActive(false);
	        lightHandler.SetActive(false);
	        productHandler.SetActive(false);

            if (GameController.Instance.AudioController != null)
            {
                GameController.Instance.AudioController.FadeBusToVolume(AudioBus.ATMO, 0.5f, 0.5f);
                GameController.Instance.AudioController.FadeMusic(0.8f, 0.5f);
            }
		
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.BounceToAttic));


            if (updateCamera)
            {
                Camera.main.GetComponent<CameraController>().ToAttic();
            }
		} else {
			atticHandler.SetActive(false);
            // The pattern handler is not restarted when stateSwitcher is missing or the current
            // control is PlayerControl_LevelEnd. LevelCompleted switches patterns off for the
            // ending.
            if (GameController.Instance.stateSwitcher && !(GameController.Instance.stateSwitcher.GetCurrentControl() is PlayerControl_LevelEnd))
            {
                patternHandler.SetActive(true);
            }
			backgroundHandler.SetActive(true);
	        crowdHandler.SetActive(true);
	        lightHandler.SetActive(true);
	        productHandler.SetActive(true);

            if (GameController.Instance.AudioController != null)
            {
                GameController.Instance.AudioController.FadeBusToVolume(AudioBus.ATMO, 1.0f, 0.5f);
                GameController.Instance.AudioController.FadeMusic(1.0f, 0.5f);
            }

            if (updateCamera)
            {
			    Camera.main.GetComponent<CameraController>().ToStage();
            }

            GameController.Instance.Player.GetComponent<StateSwitcher>().SetInvincible();
		}


        // Each accepted switch reports its direction and the current distance in meters to the HOF
        // controller.
        HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Attic, toAttic, GetMetersF()));
	}

	private void UpdateScrolling(){
		// When scrolling stops, normalSpeed is zeroed so GetNormalSpeedX reads 0, and culling and
		// distance counting are skipped.
		if (this.scrollSpeed == 0) {
			normalSpeed = Vector3.zero;
			return;
		}

        // Offset, culling and distance advance only in the Game state. In any other state
        // normalSpeed keeps its value from the last Game frame.
        if (GameController.Instance.State() == GameController.GameState.Game)
        {
            normalSpeed = new Vector3(-this.scrollSpeed * Time.deltaTime, 0f, 0f);
            // gameOffset grows by speed times deltaTime, and distanceCounter by 0.4 of that. At
            // speed 10 and 0.02 s per frame, the offset gains 0.2 and the distance 0.08 meters
            // each frame.
            gameOffset -=  normalSpeed.x;

            // The culling line sits two units left of the camera's left edge, shifted by
            // gameOffset into the same space as item positions.
            float checkX = gameOffset + ScreenInfo.cameraLeft - 2;

            for (int i = 0; i < scrollItemsArray.Length; i++)
            {
                if (scrollItemsArray[i].Count == 0)
                    continue;
				
                float tempX = 0;
                for (int j = 0; j < scrollItemsArray[i].Count; j++)
                {
                    tempX = scrollItemsArray[i][j].transform.position.x;
                    // Items to the right of gameOffset are never culled.
                    if (tempX > gameOffset)
                    {
                        continue;
                    }
                    //the outbound (relative) screen position of the object
                    if (tempX + scrollItemsArray[i][j].widthOffset <= checkX - scrollItemsArray[i][j].transform.position.z)
                    {
                        // An item counts as gone when its right edge (x plus widthOffset) passes
                        // the culling line, moved further left by its z, so deeper items must
                        // travel further. With checkX 89, x 80, widthOffset 5 and z 0, the test 85
                        // ≤ 89 culls it.
                        outsideScreens.Add(scrollItemsArray[i][j]);
                    }
                }
            }

            // Culled items are gathered first and handled after the scan, because removing them
            // changes the lists being iterated. Items with a handler go to its OutsideScreen, and
            // the rest are dropped from Misc and released.
            if(outsideScreens.Count > 0)
            {
                for (int i = 0; i < outsideScreens.Count; i++)
                {
                    //call via ScrollHandler to properly remove items
                    if (outsideScreens[i].scrollHandler == null)
                    {
                        //we have miscellaneous typed ScrollItems
                        RemoveScrollItem(ScrollItemType.Misc, outsideScreens[i]);

                        //we need this, otherwise no crowd fillers will be visible!
                        AssetLoaderSDL.Instance.RemoveAsset(outsideScreens[i].gameObject);
                    }
                    else
                    {
                        outsideScreens[i].scrollHandler.OutsideScreen(outsideScreens[i]);
                    }
                }
                // Emptied after handling, so each culled item is processed once for that frame.
                outsideScreens.Clear();
            }

            //add to counter
            //calc meters
            distanceCounter -= normalSpeed.x * distanceToMeter;
        }
    }

    /// <summary>
    /// Empties every list and releases each GameObject through the asset loader. Each item is
    /// removed from the list of its handler's type, or from Misc when it has no handler.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < scrollItemsArray.Length; i++)
        {
            while (scrollItemsArray[i].Count > 0)
            {
                var g = scrollItemsArray[i][0].gameObject;
				if(scrollItemsArray[i][0].scrollHandler != null)
				{
					RemoveScrollItem(scrollItemsArray[i][0].scrollHandler.handlerType, scrollItemsArray[i][0]);
				}else{
					RemoveScrollItem(ScrollItemType.Misc, scrollItemsArray[i][0]);
				}
				AssetLoaderSDL.Instance.RemoveAsset(g);
            }
        }
    }

    /// <summary>
    /// Drops all handler references and stops Update. A later Init recreates the handlers because
    /// they are null.
    /// </summary>
    public void UnloadAll(){
        if (backgroundHandler != null) {
            backgroundHandler = null;
        }

        if (patternHandler != null) {
            patternHandler = null;
        }

        if (crowdHandler != null) {
            crowdHandler = null;
        }

        if (lightHandler != null) {
            lightHandler = null;
        }

        if (atticHandler != null) {
            atticHandler = null;
        }
        
        if (productHandler != null) {
            productHandler = null;
        }

        init = false;
    }

	/// <summary>
	/// Releases every item and refills each layer slot with an empty ScrollItem whose gameObject is
	/// null. SetToEnd and SetToLastItem treat such a slot as having no anchor.
	/// </summary>
	private void ClearScrollingList(){
		for (int i = 0; i < scrollItemsArray.Length; i++) {
			while(scrollItemsArray[i].Count > 0){
				AssetLoaderSDL.Instance.RemoveAsset(scrollItemsArray[i][0].gameObject);
				scrollItemsArray[i].RemoveAt(0);
			}

			for (int j = 0; j < lastItemsArray[i].Length; j++) {
				lastItemsArray[i][j] = new ScrollItem();
			}
		}
	}

	/// <summary>
	/// Does the same as the overload above for one type only. SwitchStage uses it on the attic
	/// list.
	/// </summary>
	private void ClearScrollingList(ScrollItemType sType){
		int typeI = (int)sType;
		
		//remove old
		while (scrollItemsArray[typeI].Count>0) {
			AssetLoaderSDL.Instance.RemoveAsset(scrollItemsArray[typeI][0].gameObject);
			scrollItemsArray[typeI].RemoveAt(0);
		}

		for (int j = 0; j < lastItemsArray[typeI].Length; j++) {
			lastItemsArray[typeI][j] = new ScrollItem();
		}
	}

	//### adders ###

    public ScrollItem AddMiscItem(GameObject scrollItem, float width)
    {
        // Misc items have no handler and no extra offset, so widthOffset equals width.
        // UpdateScrolling culls them itself and releases their GameObject.
        var item = new ScrollItem();
        item.gameObject = scrollItem;
        item.transform = item.gameObject.transform;
		
		item.width = width;
		item.widthOffset = item.width;
		
		scrollItemsArray[(int) ScrollItemType.Misc].Add(item);
        return item;
    }

    private ScrollItem AddItem(ScrollHandler handler, GameObject scrollItem, float width, int layer, float offset)
    {
        var item = new ScrollItem();
        item.scrollHandler = handler;

        item.gameObject = scrollItem;
        item.transform = item.gameObject.transform;
        item.scrollableObject = scrollItem.GetComponent<ScrollableObject>();

        item.offset = offset;
        item.width = width;
        // The culling test compares width plus the outside-screen offset, so a positive offset
        // keeps the item alive longer past the edge.
        item.widthOffset = item.width + item.offset;
        item.layer = layer;

        // index records the list count at insertion. Nothing here renumbers it after removals.
        item.index = scrollItemsArray[(int)handler.handlerType].Count;

        scrollItemsArray[(int)handler.handlerType].Add(item);
        return item;
    }

    /// <summary>
    /// Registers an item at its current position. With registerAsLastItem it becomes its layer's
    /// anchor, so the next SetToEnd chains after it.
    /// </summary>
    public void AddScrollItem(ScrollHandler handler, GameObject scrollItem, float width, int layer = 0, bool registerAsLastItem = true, float outsideScreenOffset = 0)
    {
        ScrollItem s = AddItem(handler, scrollItem, width, layer, outsideScreenOffset);

        //put after its own layer
        if (registerAsLastItem)
            lastItemsArray[(int)handler.handlerType][layer] = s;
    }

    /// <summary>
    /// Registers the item and moves it directly after its layer's anchor, making it the new anchor.
    /// The offset keeps the value passed in, because SetToEnd only changes the offset when its own
    /// offset argument is nonzero.
    /// </summary>
    public void AddScrollItemToEnd(ScrollHandler handler, GameObject scrollItem, float width, int layer = 0, float outsideScreenOffset = 0)
    {
        SetToEnd(handler.handlerType, AddItem(handler, scrollItem, width, layer, outsideScreenOffset), 0);
    }

    //### Remover ###

    public void RemoveScrollItem(ScrollItemType type, ScrollItem item)
    {
        // List.Remove matches by reference and does nothing when the item isn't in that type's
        // list.
        scrollItemsArray[(int)type].Remove(item);
    }

    /// <summary>
    /// Linear search of one type's list. It returns null for a null GameObject or when nothing
    /// matches.
    /// </summary>
    public ScrollItem GameObjectToScrollItem(ScrollItemType type, GameObject go)
    {
        if (go == null)
        {
            return null;
        }

        int i = (int)type;
        for (int j = 0; j < scrollItemsArray[i].Count; j++)
        {
            if (scrollItemsArray[i][j].gameObject == go)
            {
                return scrollItemsArray[i][j];
            }
        }

        return null;
    }

    /// <summary>
    //Removes the Passed item from ScrollController and moves all other items of the same type in the from of the last item
    //This method tries to fix weird layering issues, since unity doesnt handle scrollItem[i] .z == srollItem[i] .z + 0.01f / * 2f well
    /// </summary>
    public void RemoveAndJoinScrollItem(ScrollItemType type, ScrollItem item)
    {
        if (item == null)
            return;
        List<ScrollItem> startSortItems = new List<ScrollItem>();

        RemoveScrollItem(type, item);

        int typeI = (int)type;
        //iterate again and sort out all items that have the same layer as the item we removed
        for (int i = 0; i < scrollItemsArray[typeI].Count; i++)
        {
            if (scrollItemsArray[typeI][i].layer == item.layer)
            {
                startSortItems.Add(scrollItemsArray[typeI][i]);
            }
        }

        // When nothing else shares the removed item's layer, the anchor slot is left unchanged.
        if (startSortItems.Count == 0)
            return;

        //sort by position ascending
        startSortItems.Sort((ScrollItem s1, ScrollItem s2) =>
        {
            return (s1.transform.position.x).CompareTo(s2.transform.position.x);
        });

        //set the first item in the list as end of the block
        lastItemsArray[(int)type][item.layer] = startSortItems[0];
        //set the remaining items to the end
        for (int i = 1; i < startSortItems.Count; i++)
        {
            SetToEnd(type, startSortItems[i], 0);
        }
    }

    public void SetToEnd(ScrollItemType type, ScrollItem item, float offset = 0)
    {
        Transform transform = item.transform;
        int typeI = (int)type;
        // With a live anchor, x becomes the anchor's x plus its width while y and z stay; an
        // anchor at 20 with width 8 puts the item at 28. Without a live anchor the item keeps its
        // position but still becomes the anchor.
        if (lastItemsArray[typeI][item.layer] != null && lastItemsArray[typeI][item.layer].gameObject != null)
        {
            transform.position = new Vector3(lastItemsArray[typeI][item.layer].transform.position.x + lastItemsArray[typeI][item.layer].width, transform.position.y, transform.position.z);
        }

        lastItemsArray[typeI][item.layer] = item;

        // A zero offset leaves the item's existing offset and widthOffset untouched.
        if (offset != 0)
        {
            item.offset = offset;
            item.widthOffset = item.width + item.offset;
        }
    }

    /// <summary>
    /// Uses layer 0 only and copies the anchor's x instead of placing the item after it, so the
    /// item overlaps the previous anchor before replacing it.
    /// </summary>
    public void SetToLastItem(ScrollItemType type, ScrollItem item)
    {
        Transform transform = item.transform;
        int typeI = (int)type;
        if (lastItemsArray[typeI][0].gameObject != null)
        {
            transform.position = new Vector3(lastItemsArray[typeI][0].transform.position.x, transform.position.y, transform.position.z);
        }

        lastItemsArray[typeI][0] = item;
    }

    //### getter ###
    public ScrollItem GetLastItemPosition(ScrollItemType type, int layer = 0)
    {
        return lastItemsArray[(int)type][layer];
    }

    /// <summary>
    /// Empties one type's list, removing each item through its handler's type or Misc, and releases
    /// its GameObject.
    /// </summary>
    public void ClearType(ScrollItemType type)
    {
        int typeI = (int)type;
        while (scrollItemsArray[typeI].Count > 0)
        {
            var g = scrollItemsArray[typeI][0].gameObject;
			if(scrollItemsArray[typeI][0].scrollHandler != null)
			{
				RemoveScrollItem(scrollItemsArray[typeI][0].scrollHandler.handlerType, scrollItemsArray[typeI][0]);
			}else{
				RemoveScrollItem(ScrollItemType.Misc, scrollItemsArray[typeI][0]);
			}
            AssetLoaderSDL.Instance.RemoveAsset(g);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers affect culling and
    /// clearing.
    /// </summary>
    public List<ScrollItem> GetScrollItems(ScrollItemType type)
    {
        return scrollItemsArray[(int)type];
    }
    
    public float GetScrollSpeed()
    {
        return scrollSpeed;
    }

    public float GetNormalSpeedX()
    {
        return -normalSpeed.x;
    }
    
    public void SetScrollSpeed(float speed, bool lerp = false, bool saveOrigSpeed = true)
    {
        // A pending lerp is finished at once, so the original speed saved below is the target
        // value rather than a midway one.
        if (this.lerpScrollSpeed != -1 && this.scrollSpeed != this.lerpScrollSpeed)
        {
            this.scrollSpeed = this.lerpScrollSpeed;
        }

        this.lerpScrollSpeed = -1;

        // Save the orig speed... if its the attic BG, we can NOT save the attic speed as the 
        // regular speed for the game (which used to happen - causing speeds to go up)
        if (saveOrigSpeed)
        {
            // When saveOrigSpeed is false, as for attic speeds, the stage speed to return to stays
            // as it was.
            this.origScrollSpeed = Mathf.Clamp(this.scrollSpeed, 0, this.scrollSpeed);
        }

        // With lerp set, NormalUpdate eases toward the new speed; without it the speed jumps.
        if (lerp)
        {
            this.lerpScrollSpeed = speed;
        }
        else
        {
            this.scrollSpeed = speed;
        }
    }


    public void SetOriginalScrollSpeed(float origSpeed){
        this.origScrollSpeed    = origSpeed;
    }

    public float GetOriginalScrollSpeed()
    {
        return origScrollSpeed;
    }

    public void IncrementScrollSpeed(float speed, bool lerp = false)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("IncrementScrollSpeed");
        }

        // The sum is taken from scrollSpeed before SetScrollSpeed finishes any pending lerp.
        SetScrollSpeed(this.scrollSpeed + speed, lerp);
    }

    /// <summary>
    /// By default the speed lerps back to the saved original. Any pending lerp target is replaced.
    /// </summary>
    public void ResetScrollSpeed(bool lerp = true)
    {
        if (lerp)
        {
            this.lerpScrollSpeed = this.origScrollSpeed;
        }
        else
        {
            this.scrollSpeed = origScrollSpeed;
        }
    }

    public void SetLerpSpeed(float lSpeed = defaultLerpSpeed)
    {
        this.lerpSpeed = lSpeed;
    }

    public float GetGameOffset()
    {
        return gameOffset;
    }

    public int GetMeters()
    {
        return Mathf.RoundToInt(distanceCounter);
    }

    public string GetMetersS()
    {
        return Mathf.RoundToInt(distanceCounter).ToString();
    }

    public float GetMetersF()
    {
        return distanceCounter;
    }

    public CrowdHandler GetCrowdHandler()
    {
        return crowdHandler;
    }

    /// <summary>
    /// Layers further back scroll slower: speed minus offset times speed divided by parallaxAmount,
    /// which Init sets to 50. At speed 10, offset 25 gives 5 and offset 50 gives 0.
    /// </summary>
    public float GetCurrentParallaxSpeed(float offset)
    {
        return (scrollSpeed) - (offset * (scrollSpeed / parallaxAmount));
    }

    public Transform GetParent()
    {
        return scrollParent.transform;  
    }

	public LightHandler GetLightHandler()
    {
		return lightHandler;
	}

    public PatternHandler GetPatternHandler()
    {
        return patternHandler;
    }

    /// <summary>
    /// Starts the ending sequence and stops pattern spawning right away. The coroutine switches
    /// patterns off again at its end.
    /// </summary>
    public void LevelCompleted()
    {
        StartCoroutine(SpawnEndLevel());
        patternHandler.SetActive(false);
    }

    IEnumerator SpawnEndLevel()
    {
        GameController.Instance.CameraController.WhiteningVignetteFX();

        // Waits, checking every 0.1 s, until the player has left the attic.
        while (this.useAttic == true)
        {
            yield return new WaitForSeconds(.1f);
        }
        
        // The player's horizontal screen position as a fraction of the screen width.
        float ratio = Camera.main.WorldToScreenPoint(GameController.Instance.Player.transform.position).x / Screen.width;

        // Past 34% of the width, the player is pushed left and down at 7 times the ratio and given
        // that ratio in seconds to travel. A ratio of 0.5 gives a velocity of (-3.5, -3.5) and a
        // 0.5 s wait.
        if (ratio > .34)
        {
            GameController.Instance.stateSwitcher.GetCurrentControl().SetVelocity(new Vector2(-7f * ratio, -7f * ratio));
            yield return new WaitForSeconds(ratio);
        }
        
        // A crowd gap is spawned, and its ID is passed to the end barrier.
        int gapID = crowdHandler.GetSpawnedGaps();
        crowdHandler.SpawnGap(gapID, 25);

		GameObject endBarrier = AssetLoaderSDL.Instance.GetAsset(4035);

		endBarrier.GetComponent<LevelEndBarrier>().SetID(gapID);

        // The barrier and the tour bus are registered as misc items, so scrolling culls them like
        // other items without a handler.
        AddMiscItem(endBarrier, 2f);

		GameObject tourbus = AssetLoaderSDL.Instance.GetAsset(4036);

		// The bus is placed 0.9 screen widths to the right of the barrier, at height 0.6.
		tourbus.transform.position = new Vector3(endBarrier.transform.position.x + ScreenInfo.screenWidth * 0.9f, 0.6f, 0);

		AddMiscItem(tourbus, 0f);

		// This cast requires the current control to be PlayerControl_LevelEnd; any other control
		// throws InvalidCastException.
		PlayerControl_LevelEnd ple = (PlayerControl_LevelEnd) GameController.Instance.stateSwitcher.GetCurrentControl();
		ple.InitLevelEnd();
        
        patternHandler.SetActive(false);
    }
}
