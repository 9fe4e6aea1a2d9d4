/*
 * Acts as the long-lived singleton that ties scene flow, the player's saved progress and the
 * in-run HUD together. Awake keeps the first instance alive across scene loads and forwards the
 * loaded scene index to LevelLoaded, which runs InitWorldmap, InitMenu or InitGame; the Load*Room
 * methods record nextScene and then load the Loading scene. Most getters and setters read or
 * change currentSaveDataContainer, which Init fills through LoadSaveGame (or WriteNewSaveGame), so
 * it has to exist before they run. During a level, Update and GameUpdate advance the level timer
 * and HUD counters, and Restart resets the run without reloading the scene. Ad, analytics and
 * leaderboard calls go through the miberen.AbstractManager instances.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class GameController : MonoBehaviour
{
		/// <summary>
		/// Created at the end of Init; InitWorldmap, InitMenu and InitGame each call
		/// PreloadPatterns on it, so it must not be replaced between scenes.
		/// </summary>
		public SerializeLevelController SerializeLevelController;

		/// <summary>
		/// Cleared by InitWorldmap, InitMenu and Restart; while it is true, MiniGameIsEnabled
		/// returns false.
		/// </summary>
		public bool miniGameCompleted;

		/// <summary>
		/// SetState stores one of these; only the Game value makes Update call GameUpdate each
		/// frame.
		/// </summary>
		public enum GameState
		{
				Menu = 0,
				Zoom = 1,
				Intro = 2,
				MiniGame = 3,
				Game = 4,
				Pause = 5,
				GameOver = 6,
				Transition = 7,

		}

		/// <summary>
		/// LevelLoaded casts the build index of the loaded scene straight to this enum, and the
		/// Load*Room methods store these same numbers in nextScene, so the values must match the
		/// scene order in the build settings.
		/// </summary>
		public enum Scenes
		{
				ExpansionLoader = 0,
				MoreGames = 1,
				Loading = 2,
				Menu = 3,
				WorldMap = 4,
				Game = 5,
				MiniGame = 6
		}

		/// <summary>
		/// Base level code: the playable level code is always tutorialLevel + levelIndex, so
		/// levelIndex 0 is the tutorial and levelIndex 3 gives 5004. IsTutorialRun compares against
		/// it and GetCurrentLevelData falls back to it when no level is selected.
		/// </summary>
		private const int tutorialLevel = 5001;

		/// <summary>
		/// Set by LoadMenuRoom; when true, InitMenu invokes OpenShop 0.1 s after the menu scene
		/// loads.
		/// </summary>
		private bool DoShopShortcut = false;
		public bool newHighScore = false;
		public bool showMissionResults = false;

	public float AndroidAPIVersion {get;private set;}

	public bool CanVibrate {get; private set;}

	/// <summary>
	/// True from the moment ShowInterstitial pauses time to show an interstitial until
	/// InterstitialDismissed restores it.
	/// </summary>
	public bool InterstitialActive {get; private set;}

		/// <summary>
		/// Singleton
		/// </summary>
		public static GameController Instance=null;

	/// <summary>
	/// The state of the game.
	/// </summary>
	[SerializeField]
	private GameState gameState;

	private bool waitForZoom;
	public bool miniGameFirstRun = true;
	/// <summary>
	/// Recorded by each Load*Room method before the scene changes; GameUpdate uses it to reopen the
	/// HUD when the game scene was entered from the minigame.
	/// </summary>
	public Scenes lastScene = GameController.Scenes.WorldMap;

	private GameState nextState;

	public ScrollController ScrollController {get; private set;}

	/// <summary>
	/// Drives GetCurrentContinentID, GetLeaderboardName and the subcategory lookup that picks
	/// CurrentLevel; changed only through SetLevelInfo.
	/// </summary>
	private string levelContinent = "Europe";

	/// <summary>
	/// The current level.
	/// </summary>
	public DBItem CurrentLevel;
	/// <summary>
	/// Stays -1 until InitGame stores the level's scaffoldVersion plus 4.
	/// </summary>
	private int scaffoldType = -1;
	/// <summary>
	/// The AudioController instance.
	/// </summary>
	public AudioController AudioController {get;private set;}
	/// <summary>
	/// The buyable dictionary.
	/// </summary>
	public Dictionary<PlayerGender, List<int>> buyableDict;
	/// <summary>
	/// Start in menu state.
	/// </summary>
	[SerializeField]
	private bool startInMenu = false;
	/// <summary>
	/// metersCounter UILabel
	/// </summary>
	private UILabel metersCounter;
	/// <summary>
	/// timeCounter UILabel
	/// </summary>
	private UILabel timeCounter;
	/// <summary>
	/// timeFillBar UISprite
	/// </summary>
	private UISprite timeFillBar;
	/// <summary>
	/// coinCounter UILabel
	/// </summary>
	private UILabel coinCounter;

	private bool slowMo;
	/// <summary>
	/// Set by SetGameStarted and cleared by each scene init and Restart; GamePause and GameUpdate
	/// only act on a run that has started.
	/// </summary>
	private bool started = false;
	private bool fadeMusic;
	public bool gameEnded;
	/// <summary>
	/// Reset to 5 seconds on every LevelLoaded and counted down in Update; GetNotificationCountdown
	/// reports it clamped to 0–5.
	/// </summary>
	private float loadedCountdown;
	/// <summary>
	/// Scene index for the Loading scene to read through GetNextScene; uses the Scenes numbering.
	/// </summary>
	private int nextScene;

	/// <summary>
	/// Coins picked up in the current run, kept apart from the saved coin total and cleared by
	/// InitGame and Restart.
	/// </summary>
	private int gameCoins;
	/// <summary>
	/// Realtime stamp of the last SaveGameTime call; starts at 0, so the first save adds all time
	/// since startup.
	/// </summary>
	private float gameTimeTracker;
	/// <summary>
	/// Seconds of level time used so far; GameUpdate adds to it only while the timer is allowed to
	/// run, and GetRemainLevelTime subtracts it from levelTime.
	/// </summary>
	private float levelTimeTracker;
	/// <summary>
	/// Total level length in seconds, parsed from the level's "mm:ss" entry in InitGame; it is not
	/// set for endless levels.
	/// </summary>
	private float levelTime;
	/// <summary>
	/// Last seconds value written to the time label, so Update rewrites the text only when the
	/// displayed second changes.
	/// </summary>
	private int labelTimeTrackerSeconds;
	/// <summary>
	/// Last distance written to the meters label, used the same way to skip redundant text updates.
	/// </summary>
	private float labelDistanceTracker;
	/// <summary>
	/// Set to 1 by InitGame and raised by each Restart; LevelCompleted reports it as the TRIES
	/// analytics label.
	/// </summary>
	private int leveltries;
	private HighScoreSignSpawner highscoreSpawner;
	/// <summary>
	/// Character PlayerControl object
	/// </summary>
	public GameObject Player {get;private set;}
	/// <summary>
	/// HeightCollider object
	/// </summary>
	public HeightColliders HeightCollider {get;private set;}
	/// <summary>
	/// Flash object
	/// </summary>
	public Flash Flash {get;private set;}
	/// <summary>
	/// Main Camera CameraController instance
	/// </summary>
	public CameraController CameraController {get;private set;}
	/// <summary>
	/// The plugin manager.
	/// </summary>
	public PluginManager PluginManager {get;private set;}
	/// <summary>
	/// The rateMe object.
	/// </summary>
	public RateMeFBController RateMeFBController {get; private set;}
	/// <summary>
	/// The RemoveAds object
	/// </summary>
	public RemoveAdsPopupController RemoveAdsPopupController {get;private set;}
	/// <summary>
	/// The StateSwitcher object
	/// </summary>
	public StateSwitcher stateSwitcher {get;private set;}
	/// <summary>
	/// The SpriteController object
	/// </summary>
	public SpriteController spriteController {get;private set;}

		/// <summary>
		/// Initializes the level id.
		/// </summary>
		private int levelIndex = 0;
		/// <summary>
		/// Copied from the current level's item type in InitGame; it decides between the meters and
		/// timer HUD and between endless and normal mission setup.
		/// </summary>
		private bool isEndlessLevel = false;

		/// <summary>
		/// Minigame rewards carried into the next run: shield layers, a queued magnet and a
		/// 200-coin bar boost in SetGameStarted. SetMiniGamePowerUps with no arguments clears all
		/// three, which each scene init and Restart does.
		/// </summary>
		private int miniGameShieldLayers = 0;
		private bool miniGameMagnet = false;
		private bool miniGameDoubleCoin = false;

		/// <summary>
		/// Sets the scaffold type.
		/// </summary>
		/// <param name="version">Version.</param>
		public void SetScaffoldType(int version)
		{
				scaffoldType = version;
		}

		/// <summary>
		/// Gets the type of the scaffold.
		/// </summary>
		/// <returns>The scaffold type.</returns>
		public int GetScaffoldType()
		{
				return scaffoldType;
		}

		/// <summary>
		/// Sets the level info.
		/// </summary>
		/// <param name="continent">Continent.</param>
		/// <param name="level">Level.</param>
		public void SetLevelInfo(string continent, int level)
		{
				levelContinent = continent;
				levelIndex = level;
		}

		/// <summary>
		/// Gets the continent.
		/// </summary>
		/// <returns>The continent.</returns>
		public string GetContinent()
		{
				return levelContinent;
		}

		/// <summary>
		/// Determines whether this instance is endless level returns 1].
		/// </summary>
		/// <returns><c>true</c> if this instance is endless level; otherwise, <c>false</c>.</returns>
		public bool IsEndlessLevel()
		{
				return isEndlessLevel;
		}

		/// <summary>
		/// Gets the player coins.
		/// </summary>
		/// <returns>The player coins.</returns>
		public int GetPlayerCoins()
		{
				return currentSaveDataContainer.playerSaveData.coins;
		}

		/// <summary>
		/// Gets the player gender.
		/// </summary>
		/// <returns>The player gender.</returns>
		public PlayerGender GetPlayerGender()
		{
				// Slot 0 of the customization array holds the gender as an int rather than an item
				// code.
				return (PlayerGender)currentSaveDataContainer.playerSaveData.customization[0];
		}

		/// <summary>
		/// Gets the player skin color.
		/// </summary>
		/// <returns>The player skin color.</returns>
		public SkinColor GetPlayerSkinColor()
		{
				// skinColor keeps one entry per gender, indexed by the gender's int value, so each
				// gender keeps its own skin color.
				return (SkinColor)currentSaveDataContainer.playerSaveData.skinColor[(int)GetPlayerGender()];
		}
		public void SetPlayerSkinColor(SkinColor color)
		{
				currentSaveDataContainer.playerSaveData.skinColor[(int)GetPlayerGender()] = (int)color;
		}

		/// <summary>
		/// Sets the player coins.
		/// </summary>
		/// <param name="coins">Coins.</param>
		public void SetPlayerCoins(int coins)
		{
				currentSaveDataContainer.playerSaveData.coins = coins;
		}

		/// <summary>
		/// Incrementes the player coins.
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void IncrementPlayerCoins(int amount = 1)
		{
				// Like the other setters here, this changes only the in-memory save; it reaches
				// disk on the next WriteSaveGame.
				currentSaveDataContainer.playerSaveData.coins += amount;
				if (coinCounter!=null)
				{
						coinCounter.text = GetPlayerGameCoins().ToString();
				}
		}

		/// <summary>
		/// Gets the player highscore.
		/// </summary>
		/// <param name="continentID">Continent I.</param>
		/// <returns>The player highscore.</returns>
		public int GetPlayerHighscore(int continentID = -1)
		{
				// -1 means "use the continent of the current level".
				if (continentID == -1)
				{
						continentID = GetCurrentContinentID();
				}
				int index = currentSaveDataContainer.playerSaveData.distance.FindIndex(x => x.continentID == continentID);
				// A continent without a distance record reports a highscore of 0.
				if (index >= 0)
				{
						return currentSaveDataContainer.playerSaveData.distance[index].distance;
				}
				return 0;
		}

		/// <summary>
		/// Sets the player highscore from the scrollcontroller.
		/// </summary>
		/// <param name="continentID">Continent I.</param>
		public void SetPlayerHighscore(int continentID = -1)
		{
				if (continentID == -1)
				{
						continentID = GetCurrentContinentID();
				}
				int meters = ScrollController.GetMeters();
				int highscore = GetPlayerHighscore(continentID);
				// Only a strictly greater distance counts; a tie is not a new record. The save is
				// written either way.
				if (meters > highscore)
				{
						int index = currentSaveDataContainer.playerSaveData.distance.FindIndex(x => x.continentID == continentID);
						// If the continent has no distance record, nothing is stored or sent even
						// when meters beats the default 0.
						if (index >= 0)
						{
								currentSaveDataContainer.playerSaveData.distance[index].distance = meters;
								SendLeaderboardScore(meters);
								// Set here and read by other code; nothing in this class resets
								// it.
								newHighScore = true;
						}
				}
				WriteSaveGame(true);
		}

		private void SendLeaderboardScore(long distance)
		{
				// The leaderboard name comes from levelContinent, so a continent without a mapping
				// sends with an empty name.
				miberen.AbstractManager<galrerel.SocialGamingManager, miberen.SocialGamingConnector, galrerel.SocialGamingManager.Delegate>.Instance.SendScore(GetLeaderboardName(levelContinent), distance);
		}

		public void UpdateLeaderboardStarsScore()
		{
				miberen.AbstractManager<galrerel.SocialGamingManager, miberen.SocialGamingConnector, galrerel.SocialGamingManager.Delegate>.Instance.SendScore("stars", GetStarCount());
		}

		public string GetLeaderboardName(string continent = "")
		{
				// An empty argument falls back to the current continent.
				if (continent == string.Empty)
						continent = levelContinent;

				switch (continent)
				{
						case "Europe":
								return "europe";
						case "Asia":
								return "asia";
						case "North America":
								return "northamerica";
						case "South America":
								return "southamerica";
						case "Africa":
								return "africa";
						case "Australia":
								return "australia";
				}

				// Any continent not listed yields an empty string.
				return string.Empty;
		}

		/// <summary>
		/// Gets the current continent ID.
		/// </summary>
		/// <returns>The continent ID.</returns>
		public int GetCurrentContinentID()
		{
				// Only two continents have their own id; every other continent falls to 0 and so
				// shares Europe's distance record.
				switch (levelContinent)
				{
						case "Europe":
								return 0;
						case "North America":
								return 1;
						default:
								return 0;
				}
		}

		/// <summary>
		/// Gets the star count.
		/// </summary>
		/// <returns>The star count.</returns>
		public int GetStarCount()
		{
				int count = 0;
				// Counts stars across all unlocked levels: each mission whose
				// priority.availability is false is one star. UnlockLevel creates missions with
				// availability true, so a new level adds nothing.
				foreach (LevelSaveData level in currentSaveDataContainer.levelSaveData)
				{
						for (int i = 0; i < level.missions.Count; i++)
						{
								if (!level.missions[i].priority.availability)
								{
										count++;
								}
						}
				}

				return count;
		}

		/// <summary>
		/// Gets the max star count.
		/// </summary>
		/// <returns>The max star count.</returns>
		[Obsolete("This Method only returns the stars from Europe")]
		public int GetMaxStarCount()
		{
				int count = 0;
				// Looks only at category 4, subcategory 1 levels and their first three mission
				// slots; a slot with missionID 0 is empty and not counted.
				List<DBItem> items = DB.instance.GetCategory(4).getItemsFromSubCategory(1);
				foreach (DBItem item in items)
				{
						for (int j = 0; j < 3; j++)
						{
								if (item.GetItemType().levelMissions[j].missionID != 0)
								{
										count++;
								}
						}
				}
				return count;
		}

		/// <summary>
		/// Gets the player hearts.
		/// </summary>
		/// <returns>The player hearts.</returns>
		public int GetHearts()
		{
				return currentSaveDataContainer.playerSaveData.hearts;
		}

		/// <summary>
		/// Incrementes the hearts.
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void IncrementHearts(int amount = 1)
		{
				currentSaveDataContainer.playerSaveData.hearts += amount;
		}

		/// <summary>
		/// Decrements the hearts.
		/// </summary>
		public void DecrementHearts()
		{
				// Clamped so hearts never go below zero.
				currentSaveDataContainer.playerSaveData.hearts = Mathf.Max(currentSaveDataContainer.playerSaveData.hearts - 1, 0);
		}

		/// <summary>
		/// Gets the invert movement setting.
		/// </summary>
		/// <returns><c>true</c>, if invert is turned on, <c>false</c> otherwise.</returns>
		public bool GetInvertMovement()
		{
				return currentSaveDataContainer.playerSaveData.invertMovement;
		}

		/// <summary>
		/// Sets the invert.
		/// </summary>
		/// <param name="invert">If set to <c>true</c> invert.</param>
		public void SetInvertMovement(bool invert)
		{
				currentSaveDataContainer.playerSaveData.invertMovement = invert;
		}

		/// <summary>
		/// Gets the shopped items ID.
		/// </summary>
		/// <returns>The shopped items ID.</returns>
		public List<ShoppedItemClass> GetShoppedItems()
		{
				return currentSaveDataContainer.playerSaveData.shoppedItems;
		}

		public int GetSpriteColor(int itemCode)
		{
				// Looks up the stored color for the item. An existing entry is returned directly.
				// Without one, an entry is created from the item's default sprite color only when
				// the shopped-items lookup returns an index above zero; otherwise 1 is returned.
				int index = currentSaveDataContainer.playerSaveData.customizationColors.FindIndex(x => x.code == itemCode);
				if (index == -1)
				{
						//Add new color for an existing shopped item
						if (currentSaveDataContainer.playerSaveData.shoppedItems.FindIndex(x => x.code == itemCode) > 0)
						{
								currentSaveDataContainer.playerSaveData.customizationColors.Add(new CustomizationColors(itemCode, DB.instance.GetItem(itemCode).GetItemType().spritecolor));
						}
						else
						{
								return 1;
						}
				}
				else
				{
						return currentSaveDataContainer.playerSaveData.customizationColors[index].color;
				}

				// Re-finds the entry just added; its color is used only when the item is marked
				// colorizeSprite, else 1 is returned.
				index = currentSaveDataContainer.playerSaveData.customizationColors.FindIndex(x => x.code == itemCode);
				if (DB.instance.GetItem(itemCode).GetItemType().colorizeSprite)
				{
						return currentSaveDataContainer.playerSaveData.customizationColors[index].color;
				}
				else
				{
						return 1;
				}
		}

		/// <summary>
		/// Adds the shopped item.
		/// </summary>
		/// <param name="item">Item.</param>
		public void AddShoppedItem(int item, ShopItemState state)
		{
				// Codes of zero or below are ignored, which is how the -1 "empty slot" entries of
				// the default outfits are skipped.
				if (item <= 0)
						return;

				int index = currentSaveDataContainer.playerSaveData.shoppedItems.FindIndex(x => x.code == item);
				// A new item gets both a shopped entry and a customization color entry seeded from
				// the database's sprite color; any exception from the lookup is logged and
				// swallowed.
				if (index == -1)
				{
						try
						{
								currentSaveDataContainer.playerSaveData.shoppedItems.Add(new ShoppedItemClass(item, (int)state));
								currentSaveDataContainer.playerSaveData.customizationColors.Add(new CustomizationColors(item, DB.instance.GetItem(item).GetItemType().spritecolor));
						}
						catch (Exception ex)
						{
								Debug.LogException(ex);
						}
				}
				else
				{
						//only update if the state is not already bought
						if (currentSaveDataContainer.playerSaveData.shoppedItems[index].status != (int)ShopItemState.Bought)
						{
								// Bought is final: once an item is Bought, later calls with New or
								// Locked leave it unchanged.
								currentSaveDataContainer.playerSaveData.shoppedItems[index].status = (int)state;
						}
				}
		}

		/// <summary>
		/// Gets the powerup on start.
		/// </summary>
		/// <returns>The powerup on start.</returns>
		public StateSwitcher.PowerUps? GetPowerupOnStart()
		{
				// powerupOnStart works as a FIFO queue; this reads the head without removing it,
				// and null means the queue is empty.
				if (currentSaveDataContainer.playerSaveData.powerupOnStart.Count == 0)
						return null;
				return (StateSwitcher.PowerUps)currentSaveDataContainer.playerSaveData.powerupOnStart[0];
		}

		public void RemovePowerupOnStart()
		{
				if (currentSaveDataContainer.playerSaveData.powerupOnStart.Count > 0)
						currentSaveDataContainer.playerSaveData.powerupOnStart.RemoveAt(0);
		}

		/// <summary>
		/// Sets the powerup to start.
		/// </summary>
		/// <param name="powerup">Powerup.</param>
		public void SetPowerupOnStart(StateSwitcher.PowerUps powerup)
		{
				currentSaveDataContainer.playerSaveData.powerupOnStart.Add((int)powerup);
		}

		/// <summary>
		/// Gets the customization values.
		/// <param name="gender">
		/// Gender specifies which customization array should be used. (male or female)
		/// We distinguish this only in Backstage, not in minigame or ingame.</param>
		/// In those cases the value will be null and the customization of the persons gender will be returned.</param>
		/// <returns>The customization values.</returns>
		public int[] GetCustomizationValues(PlayerGender? gender = null)
		{
				// Ten values: index 0 is the gender slot, 1–9 are the nine outfit slots of the
				// requested gender (or the saved gender when none is given).
				int[] values = new int[10];
				for (int i = 0; i < values.Length; i++)
				{
						values[i] = currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(i, gender)];
				}
				return values;
		}

		/// <summary>
		/// Maps the part to its slot id 1–9, stores the item code in the current gender's half of
		/// the array and saves without syncing achievements. A part with no case stores nothing but
		/// still saves.
		/// </summary>
		public void SetCustomizationValues(Customizable cust, int itemCode, bool livetile = true)
		{
				switch (cust)
				{
						case Customizable.HatFront:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(1)] = itemCode;
								break;

						case Customizable.Beard:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(2)] = itemCode;
								break;

						case Customizable.Glasses:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(3)] = itemCode;
								break;

						case Customizable.Top:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(4)] = itemCode;
								break;

						case Customizable.Pelvis:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(5)] = itemCode;
								break;

						case Customizable.HairFront:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(6)] = itemCode;
								break;

						case Customizable.EarLeft:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(7)] = itemCode;
								break;

						case Customizable.Nose:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(8)] = itemCode;
								break;

						case Customizable.Wart:
								currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(9)] = itemCode;
								break;
				}

				WriteSaveGame(false);
		}

		private int GenderIndependentCustomizationID(int id, PlayerGender? gender = null)
		{
				// Slot 0 is the gender itself and is shared by both genders.
				if (id == 0)
				{
						// 0 means gender is not changed.
						return id;
				}
				else
				{
						// The customization array holds slots 1–9 for one gender and 10–18 for the
						// other: a male slot adds 9, so Top (4) becomes 13 for Male and stays 4
						// for Female.
						PlayerGender? targetGender = gender ?? (PlayerGender)currentSaveDataContainer.playerSaveData.customization[0];
						if (targetGender == PlayerGender.Male)
						{
								id = id + 9;
						}
				}

				return id;
		}

		public bool GetCharacterCustomization()
		{
				return currentSaveDataContainer.playerSaveData.characterCustomization;
		}

		/// <summary>
		/// Sets the customization values.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="itemCode">Item code.</param>
		public void SetCustomizationValues(int id, int itemCode)
		{
				// Writes to the current gender's half of the array but does not save.
				currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(id)] = itemCode;
		}

		/// <summary>
		/// Converts an int to Customizable
		/// </summary>
		/// <returns>Customizable.</returns>
		/// <param name="id">Identifier.</param>
		public Customizable IntToSavedCustomizable(int id)
		{

				// Inverse of SavedCustomizableToInt for ids 1–9; anything else falls back to
				// Beard.
				switch (id)
				{
						case 1:
								return Customizable.HatFront;
						case 2:
								return Customizable.Beard;
						case 3:
								return Customizable.Glasses;
						case 4:
								return Customizable.Top;
						case 5:
								return Customizable.Pelvis;
						case 6:
								return Customizable.HairFront;
						case 7:
								return Customizable.EarLeft;
						case 8:
								return Customizable.Nose;
						case 9:
								return Customizable.Wart;
				}
				return Customizable.Beard;
		}

		/// <summary>
		/// Converts a Customizable to int
		/// </summary>
		/// <returns>Customizable.</returns>
		/// <param name="cust">Cust.</param>
		public int SavedCustomizableToInt(Customizable cust)
		{
				switch (cust)
				{
						case Customizable.HatFront:
								return 1;
						case Customizable.Beard:
								return 2;
						case Customizable.Glasses:
								return 3;
						case Customizable.Top:
								return 4;
						case Customizable.Pelvis:
								return 5;
						case Customizable.HairFront:
								return 6;
						case Customizable.EarLeft:
								return 7;
						case Customizable.Nose:
								return 8;
						case Customizable.Wart:
								return 9;
				}
				UnityEngine.Debug.Log("Eror: Cust Not caught " + cust);
				// An unmapped part logs and returns 1, the HatFront slot.
				return 1;
		}

		public int GetInterstitialWeight()
		{
				// Number of ShowInterstitial calls needed before an interstitial is shown.
				return currentSaveDataContainer.interstitialInformationData.show_after_level_value;
		}

	//Save the game
	//----------------------------------------
		/// <summary>
		/// Saves the travelled game time.
		/// </summary>
		public void SaveGameTime()
		{
				// Adds the real time elapsed since the last call to the hall-of-fame play time and
				// restarts the interval, so each second is counted once. Realtime keeps counting
				// while timeScale is 0.
				currentSaveDataContainer.hallOfFameSaveData.time += Time.realtimeSinceStartup-gameTimeTracker;
				gameTimeTracker = Time.realtimeSinceStartup;
		}

		public void UpdateLiveTile()
		{
				if (LiveTileController.Instance != null)
				{
						LiveTileController.Instance.TakeSnapshot();
				}
		}

	/// <summary>
	/// Writes the save game.
	/// </summary>
	public void WriteSaveGame(bool syncAchievments = true)
	{
			// Achievements are synced before saving so the file holds the merged state; callers
			// pass false when only local data changed.
			if (syncAchievments)
			{
					AchievementController.instance.SyncOnlineWithLocal();
			}
			SaveGameTime();

			// Serializes the whole container to the file from GetSaveGamePath, replacing the
			// previous save.
			currentSaveDataContainer.Save(GetSaveGamePath());
	}

		/// <summary>
		/// Writes a new save game.
		/// </summary>
		public void WriteNewSaveGame()
		{
				// Builds a fresh save in memory, seeds defaults, unlocks the starting levels and
				// writes it to disk. Any existing save is replaced in memory first.
				currentSaveDataContainer = new SaveDataContainer();
				currentSaveDataContainer.version = 1;

				currentSaveDataContainer.interstitialInformationData = new InterstitialInformation();
				// Default interstitial weights and the interstitial threshold; UpgradeSaveGame
				// seeds the same values into old saves that lack them.
				currentSaveDataContainer.interstitialInformationData.AdmobInterstitial_weight = 8;
				currentSaveDataContainer.interstitialInformationData.ChartboostInterstitial_weight = 2;
				currentSaveDataContainer.interstitialInformationData.AdColonyInterstitial_weight = 6;
				currentSaveDataContainer.interstitialInformationData.show_after_level_value = 3;
				currentSaveDataContainer.offerwallInformationData = new OfferwallInformation();
				currentSaveDataContainer.offerwallInformationData.SponsorpayOfferwall_weigth = 1;
				currentSaveDataContainer.offerwallInformationData.SuperSonicOfferwall_weight = 1;
				currentSaveDataContainer.playerSaveData = new PlayerSaveData();
				currentSaveDataContainer.playerSaveData.coins = 0;
				// A new player starts with 25 hearts and 0 coins.
				currentSaveDataContainer.playerSaveData.hearts = 25;

				currentSaveDataContainer.playerSaveData.adsAway = true;
				currentSaveDataContainer.playerSaveData.characterCustomization = true;

				currentSaveDataContainer.playerSaveData.sound[0] = 1;
				currentSaveDataContainer.playerSaveData.sound[1] = 0.75f;
				currentSaveDataContainer.playerSaveData.hapticsLevel = (int)VibrationStrength.Medium;

				currentSaveDataContainer.playerSaveData.miniGameFirstRun = true;
				currentSaveDataContainer.playerSaveData.miniGameFreeRuns = 0;

				currentSaveDataContainer.playerSaveData.dailyIndex = 1;
				currentSaveDataContainer.playerSaveData.distance = new List<SaveGameData.DistanceClass>();
				// One distance record for each of the two continent ids that GetCurrentContinentID
				// can return.
				currentSaveDataContainer.playerSaveData.distance.Add(new SaveGameData.DistanceClass(0));
				currentSaveDataContainer.playerSaveData.distance.Add(new SaveGameData.DistanceClass(1));

				// Must run after playerSaveData exists, because it writes customization slots and
				// shopped items into it.
				SetDefaultItems();
				// Marks every slot of the current gender's outfit as bought; the defaults are
				// already Bought, so this leaves their states unchanged.
				for (int i = 1; i < GetCustomizationValues().Length; i++)
				{
						AddShoppedItem(GetCustomizationValues()[i],ShopItemState.Bought);
				}

				currentSaveDataContainer.missionSaveData = new MissionSaveData();

				currentSaveDataContainer.hallOfFameSaveData = new HallOfFameSaveData();
				// HOFController and AchievementController load from the container, so they run
				// after their sections are created.
				HOFController.instance.Load();

				currentSaveDataContainer.achievementSaveData = new AchievementSaveData();
				currentSaveDataContainer.achievementSaveData.achievements = new List<AchievementSaveData.AchievementSaveItem>();
				AchievementController.instance.Load();

				currentSaveDataContainer.levelSaveData = new List<LevelSaveData>();
				// Seeds the level list with three starting levels; only the second one plays its
				// unlock animation.
				UnlockLevel(tutorialLevel, false);
				UnlockLevel(5044);
				UnlockLevel(5054, false);

				// Persists without syncing achievements.
				WriteSaveGame(false);
		}

		/// <summary>
		/// Gets the remaining level time.
		/// </summary>
		/// <returns>The remain level time.</returns>
		public float GetRemainLevelTime()
		{
				// Can go negative once the tracker passes levelTime in the frame that ends the
				// level.
				return levelTime-levelTimeTracker;
		}

		public float GetLevelTime()
		{
				return levelTime;
		}

		private void SetRemainLeveltime(float newTime)
		{
				// Sets how much time is left: with levelTime 90 and newTime 30, the tracker
				// becomes 60.
				levelTimeTracker = levelTime-newTime;
		}

		/// <summary>
		/// Disables the level animation.
		/// </summary>
		public void DisableUnlockLevelAnimation(int code)
		{
				// A level without save data is ignored.
				int index = currentSaveDataContainer.levelSaveData.FindIndex(x => x.levelCode == code);
				if (index != -1)
				{
						currentSaveDataContainer.levelSaveData[index].unlockAnimation = false;
				}
		}

		/// <summary>
		/// Activates ads.
		/// </summary>
		public void ActivateAds()
		{
				// Sets up the ad plugin, requests an ad, then notifies OnAdsEnable subscribers.
				Instance.PluginManager.InitializeAds();
				Instance.PluginManager.SetAdHeight();

				miberen.AbstractManager<galrerel.AdManager, miberen.AdConnector, galrerel.AdManager.Delegate>.Instance.RequestAd();

				if (OnAdsEnable != null)
				{
						OnAdsEnable();
				}
		}

	/// <summary>
	/// Static events, so subscribers outlive scene changes and the singleton.
	/// </summary>
	public delegate void OnAdsEnableEvent();
	public static OnAdsEnableEvent OnAdsEnable;
	public delegate void OnAdsDisableEvent();
	public static OnAdsDisableEvent OnAdsDisable;
	/// <summary>
	/// Removes ads.
	/// </summary>
	public void SetAdsAway(bool state)
	{
			// Only the true branch does anything: it zeroes the ad height, hides and disposes the
			// ad module, recreates it, refreshes screen info and saves the flag.
			if (state)
			{
					SetAdHeight(0);
					miberen.AbstractManager<galrerel.AdManager, miberen.AdConnector, galrerel.AdManager.Delegate>.Instance.SetAdVisibility(false);

					miberen.AbstractManager<galrerel.AdManager, miberen.AdConnector, galrerel.AdManager.Delegate>.Instance.Dispose();
					miberen.AbstractManager<galrerel.AdManager, miberen.AdConnector, galrerel.AdManager.Delegate>.Instance.CreateModule("MyAds01", "dummy", 8);

					// ScreenInfo is refreshed after the ad height changes to 0.
					base.GetComponent<ScreenInfo>().UpdateScreenInformation();
					currentSaveDataContainer.playerSaveData.adsAway = true;
					WriteSaveGame(false);
			}
	}

	public bool GetAdsAway()
	{
			if (currentSaveDataContainer != null)
			{
					// Ads count as away when no save exists yet, when level 5018 has no save data,
					// or when the adsAway flag is set.
					return (Instance.GetLevelData(5018) == null || currentSaveDataContainer.playerSaveData.adsAway);
			}
			else
					return true;
	}

	#region level progressing

	/// <summary>
	/// Completes the level.
	/// </summary>
	/// <param name="code">Code.</param>
	/// <param name="stars">Missions.</param>
	/// <param name="completed">If set to <c>true</c> completed.</param>
	public void CompleteLevel(int code, bool[] stars, bool completed)
	{
		// The level must already have save data; Find returns null for a level that was never
		// unlocked.
		LevelSaveData save = currentSaveDataContainer.levelSaveData.Find(x => x.levelCode == code);
		// A copy is stored so later changes to the caller's array do not reach the save.
		bool[] starAnim = new bool[stars.Length];
		for (int i = 0; i < stars.Length; i++)
		{
				starAnim[i] = stars[i];
		}
		save.starAnimation = starAnim;
		// completed only moves from false to true; a failed replay never clears it.
		if (!save.completed)
		{
				save.completed = completed;
		}
		// Saves with achievement sync, then pushes the new star total to the leaderboard.
		WriteSaveGame();

		Instance.UpdateLeaderboardStarsScore();

		// On the world map, every level flag is refreshed so the completion shows without
		// reloading the scene.
		if (completed && sceneLoaded == Scenes.WorldMap)
		{
				foreach (WorldMapLevel level in GameObject.Find("Map/Levels").GetComponentsInChildren<WorldMapLevel>())
				{
						level.RefreshFlag();
				}
		}
	}
	
	/// <summary>
	/// Unlocks the next level.
	/// </summary>
	/// <param name="code">Code.</param>
	public void DoUnlockNextLevel(int code)
	{
		LevelSaveData save = currentSaveDataContainer.levelSaveData.Find(x => x.levelCode == code);
		// Marks the level completed before UnlockNextLevel, whose check needs at least one
		// completed requirement.
		save.completed = true;
		UnlockNextLevel(code);
		WriteSaveGame();
	}

		/// <summary>
		/// Determines whether this instance has unlocked next level the specified code.
		/// </summary>
		/// <returns><c>true</c> if this instance has unlocked next level the specified code; otherwise, <c>false</c>.</returns>
		/// <param name="code">Code.</param>
		public bool HasUnlockedNextLevel(int code)
		{

				// Throws for a level without save data; callers are expected to pass unlocked
				// levels.
				LevelSaveData save = currentSaveDataContainer.levelSaveData.Find(x => x.levelCode == code);
				return save.completed;
		}

		/// <summary>
		/// Levels the dead end.
		/// </summary>
		/// <returns><c>true</c>, if dead end was levelded, <c>false</c> otherwise.</returns>
		/// <param name="code">Code.</param>
		public bool LevelDeadEnd(int code)
		{
				// Checks every level of the same subcategory: returns false if any lists this code
				// in its comma-separated levelRequirement, true if none do.
				List<DBItem> items = DB.instance.GetCategory(4).getItemsFromSubCategory(DB.instance.GetItem(code).subcategory);
				foreach (DBItem item in items)
				{
						string[] toUnlock = item.GetItemType().levelRequirement.Split(new char[]{','});
						foreach (string s in toUnlock)
						{
								// Empty pieces, from an empty requirement or a trailing comma, are
								// skipped before parsing.
								if (s != string.Empty && int.Parse(s) == code)
								{
										return false;
								}
						}
				}
				return true;
		}

	/// <summary>
	/// Unlocks the level.
	/// </summary>
	/// <param name="code">Code.</param>
	private void UnlockLevel(int code, bool unlockedAnimation = true)
	{
		// No-op for a level that already has save data, so repeated unlocks keep progress and
		// mission state.
		int index = currentSaveDataContainer.levelSaveData.FindIndex(x => x.levelCode == code);
		if (index == -1)
		{
				DBItem item = DB.instance.GetItem(code);
				// Levels 5004 and 5005 trigger extra setup on first unlock; 5004 also unlocks the
				// minigame and grants its free run.
				if (code == 5004)
				{
						UnlockMinigame();

						RateMeFBController.Initialize(global::RateMeFBController.Style.RateMe);
				}				
				if (code == 5005)
				{
						RateMeFBController.Initialize(global::RateMeFBController.Style.RateMe);
				}

				LevelSaveData save = new LevelSaveData();
				save.levelCode = code;
				save.starAnimation = new bool[3];
				save.unlockAnimation = unlockedAnimation;
				save.missions = new List<MissionSaveData.MissionSaveItem>();
				// A normal level gets one mission save per mission in the database, all available
				// with zero priority. An endless level gets three empty slots that
				// MissionController fills.
				if (!item.GetItemType().endlessLevel)
				{
						foreach (DBLevelMissions mission in item.GetItemType().levelMissions)
						{
								MissionSaveData.MissionSaveItem missionSave = new MissionSaveData.MissionSaveItem();
								missionSave.progression = new List<object>();
								missionSave.priority = new MissionsInternal.MissionPriority();
								missionSave.priority.availability = true;
								missionSave.priority.missionID = mission.missionID;
								missionSave.priority.priority = 0;
								missionSave.priority.prioritySteps = 0;
								save.missions.Add(missionSave);
						}
				}
				else
				{
						for (int i = 0; i < 3; i++)
						{
								save.missions.Add(new MissionSaveData.MissionSaveItem());
						}
						MissionController.instance.SetupFirstEndlessMissions(item.GetItemType().endlessLevelMissions, ref save);
				}
				currentSaveDataContainer.levelSaveData.Add(save);
		}
	}
	/// <summary>
	/// Unlocks the next level.
	/// </summary>
	/// <param name="code">Code.</param>
	public void UnlockNextLevel(int currentLevel)
	{
		// For each level in the same subcategory whose requirement list includes currentLevel,
		// unlocks it if any listed requirement is completed. With "5002,5003" and only 5003
		// completed, the level unlocks.
		List<DBItem> items = DB.instance.GetCategory(4).getItemsFromSubCategory(DB.instance.GetItem(currentLevel).subcategory);
		foreach(DBItem item in items)
		{
			string[] toUnlock = item.GetItemType().levelRequirement.Split(new char[]{','});
			List<int> toUnlockInt = new List<int>();
			
			foreach (string s in toUnlock)
			{
				if (s != string.Empty)
				{
					toUnlockInt.Add(Int32.Parse(s));
				}
			}

			// Levels that do not depend on currentLevel are skipped.
			if (!toUnlockInt.Contains(currentLevel))
			{
				continue;
			}

			bool unlock = false;

			// Requirements are ORed: one completed requirement is enough.
			foreach (int i in toUnlockInt)
			{
				LevelSaveData level = GetLevelData(i);
				if (level != null && level.completed == true)
				{
					unlock = true;
					break;
				}
			}

			if (unlock)
			{
				UnlockLevel(item.code);
			}
		}
	}
	
	/// <summary>
	/// Unlocks a level.
	/// </summary>
	/// <param name="code">Code.</param>
	public void ReUnlockLevel(int code)
	{
	}

	public LevelSaveData GetCurrentLevelData()
	{
		// With no level selected yet, the tutorial's data is returned.
		if (CurrentLevel == null)
		{
			return GetLevelData(tutorialLevel);
		}
		return GetLevelData(CurrentLevel.code);
	}
	
	public LevelSaveData GetLevelData(int levelCode)
	{
		// Linear search by level code; null when the level has never been unlocked.
		int index = currentSaveDataContainer.levelSaveData.FindIndex(x => x.levelCode == levelCode);
		if (index != -1)
		{
			return currentSaveDataContainer.levelSaveData[index];
		}
		return null;
	}
	#endregion
	/// <summary>
	/// Ad height in unscaled units, set by SetAdHeight and zeroed when ads are removed.
	/// </summary>
	private float adHeight = 0;

	/// <summary>
	/// 720 divided by the native screen height, computed in Init; converts ad height to the reduced
	/// resolution.
	/// </summary>
	private float resolutionScale;

	/// <summary>
	/// Counts ShowInterstitial calls since the last shown interstitial.
	/// </summary>
	int interstitialCounter = 0;
	public float GetAdHeight()
	{
			// With a 1080-pixel native height the scale is 0.667, so an ad height of 90 reports
			// 60.
			return adHeight * resolutionScale;
	}

	public void SetAdHeight(float height)
	{
			adHeight = height;
	}

	/// <summary>
	/// Sets the default items.
	/// </summary>
	private void SetDefaultItems()
	{
				// Gender slot 0 is set first; then each default outfit piece j goes to slot j+1 of
				// its gender, so female pieces fill 1–9 and male pieces 10–18.
				currentSaveDataContainer.playerSaveData.customization[0] = 0;

				int[] defaultItems = GetDefaultOutfit(PlayerGender.Female);
				for (int j=0; j<defaultItems.Length; ++j)
				{
						currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(j + 1, PlayerGender.Female)] = defaultItems[j];
						// The -1 entries of the outfit are skipped by AddShoppedItem's guard.
						AddShoppedItem(defaultItems[j],ShopItemState.Bought);
				}

				defaultItems = GetDefaultOutfit(PlayerGender.Male);
				for (int j=0; j<defaultItems.Length; ++j)
				{
						currentSaveDataContainer.playerSaveData.customization[GenderIndependentCustomizationID(j + 1, PlayerGender.Male)] = defaultItems[j];
						AddShoppedItem(defaultItems[j], ShopItemState.Bought);
				}

				//shop item
				foreach (var item in DB.instance.GetCategory(2).items)
				{
						if (item.GetItemType().unlockedOnDefault)
						{
								AddShoppedItem(item.code, ShopItemState.New);
						}
						else
						{
								AddShoppedItem(item.code, ShopItemState.Locked);
						}
				}
	}

		/// <summary>
		/// Gets the default outfit of a chosen gender.
		/// </summary>
		/// <returns>The default outfit.</returns>
		/// <param name="gender">Gender.</param>
		public int[] GetDefaultOutfit(PlayerGender gender)
		{
			// Nine slots matching customization ids 1–9; -1 marks an empty slot. Only slots 3–5
			// (ids 4–6: Top, Pelvis, HairFront) carry a default item per gender.
			int[] defaultOutfit = new int[9];
			defaultOutfit[0] =	-1;
			defaultOutfit[1] =	-1;
			defaultOutfit[2] =	-1;
			defaultOutfit[6] =	-1;
			defaultOutfit[7] =	-1;
			defaultOutfit[8] =	-1;
			if (gender == PlayerGender.Female) {
				defaultOutfit[3] =	3005;
				defaultOutfit[4] =	3007;
				defaultOutfit[5] =	3079;
			} else if (gender == PlayerGender.Male) {
				defaultOutfit[3] =	3004;
				defaultOutfit[4] =	3006;
				defaultOutfit[5] =	3041;
			}
				return defaultOutfit;
		}

		#region Daily Reward
		private void CheckDailyReward()
		{
				// checkDaily is set only by Init, so the check runs once per app launch, on the
				// first world map load.
				if (!checkDaily)
						return;

				DateTime oldDate = new DateTime(currentSaveDataContainer.playerSaveData.dailyTimer);
				// Days from midnight of the stored day to now: a last claim yesterday at 23:00 and
				// now 08:00 gives 1, a claim earlier today gives 0 and changes nothing.
				int diff = (DateTime.Now - oldDate.Date).Days;
				if (diff == 1)
				{
						// A consecutive day moves the reward index along 1..7, wrapping from 7
						// back to 1.
						currentSaveDataContainer.playerSaveData.dailyIndex++;
						if (currentSaveDataContainer.playerSaveData.dailyIndex > 7)
								currentSaveDataContainer.playerSaveData.dailyIndex = 1;

						// The panel opens after a short delay through Invoke, which finds the
						// method by its string name, so renaming OpenDaily breaks it.
						Invoke("OpenDaily", 0.1f);
				}
				else if (diff > 1)
				{
						// A timer of 0 makes oldDate the minimum DateTime, giving a huge diff;
						// this first login only records now and opens no panel.
						if (currentSaveDataContainer.playerSaveData.dailyTimer == 0) //is the first login
						{
								currentSaveDataContainer.playerSaveData.dailyTimer = DateTime.Now.Ticks;
						}
						else
						{
								// A gap of two or more days restarts the streak at 1.
								currentSaveDataContainer.playerSaveData.dailyIndex = 1;
								Invoke("OpenDaily", 0.1f);
						}
				}
				else if (diff < 0)
				{
						// A stored date in the future, such as after the device clock is set back,
						// also restarts the streak.
						currentSaveDataContainer.playerSaveData.dailyIndex = 1;
						Invoke("OpenDaily", 0.1f);
				}
				checkDaily = false;
		}

		/// <summary>
		/// Opens the daily reward window.
		/// </summary>
		private void OpenDaily()
		{
				PanelsController.Instance.OpenPanel(PanelsController.Instance.Daily);
				// The claim time is stamped when the panel opens, which anchors the next day's
				// diff.
				currentSaveDataContainer.playerSaveData.dailyTimer = DateTime.Now.Ticks;
		}
		#endregion

		IEnumerator CheckRemoveAdsPopup(float cd)
		{
				// Waits in scaled time, so the check is delayed while timeScale is 0.
				yield return new WaitForSeconds(cd);
				if (RemoveAdsPopupController.Show())
				{
						PanelsController.Instance.OpenPanel(PanelsController.Instance.RemoveAdsPopups);
				}
		}

		IEnumerator CheckRateMeFBTimers(float cd)
		{
				yield return new WaitForSeconds(cd);
				// The RateMe panel takes precedence; the FB style panel is considered only when
				// RateMe does not qualify.
				if (RateMeFBController.Show(global::RateMeFBController.Style.RateMe))
				{
						PanelsController.Instance.OpenPanel(PanelsController.Instance.RateMe);
				}
				else if (RateMeFBController.Show(global::RateMeFBController.Style.FB))
				{
						PanelsController.Instance.OpenPanel(PanelsController.Instance.Facebook);
				}
		}

		public static string GetSaveGamePath()
		{
				// Single save file under Unity's persistentDataPath, used for both load and save.
				return Application.persistentDataPath + "/saveData";
		}

		public SaveDataContainer GetSaveDataContainer()
		{
				return currentSaveDataContainer;
		}

		/// <summary>
		/// Unlocks the minigame.
		/// </summary>
		public void UnlockMinigame()
		{
				// Grants one free run and saves right away.
				currentSaveDataContainer.playerSaveData.miniGameUnlocked = true;
				IncrementFreeMinigames();
				WriteSaveGame(false);
		}

		/// <summary>
		/// Adds a free Minigame run, e.g. rateus and fb.
		/// </summary>
		public void IncrementFreeMinigames(int amount = 1)
		{
				currentSaveDataContainer.playerSaveData.miniGameFreeRuns += amount;
		}

		public void DecrementFreeMinigames(int amount = 1)
		{
				currentSaveDataContainer.playerSaveData.miniGameFreeRuns -= amount;
		}

		/// <summary>
		/// Determines whether the Minigame is available.
		/// </summary>
		public bool MiniGameIsEnabled()
		{
			// Needs CurrentLevel to be set; the minigame is offered only when unlocked, not yet
			// completed in this visit, and outside the tutorial.
			if (MiniGameIsUnlocked() && !miniGameCompleted && CurrentLevel.code != tutorialLevel)
				return true;

			return false;
		}

		public bool MiniGameIsFree()
		{
			return currentSaveDataContainer.playerSaveData.miniGameFreeRuns > 0;
		}

		public int GetFreeMiniGames()
		{
				return currentSaveDataContainer.playerSaveData.miniGameFreeRuns;
		}

		/// <summary>
		/// Determines whether the minigame is unlocked.
		/// </summary>
		public bool MiniGameIsUnlocked()
		{
				return currentSaveDataContainer.playerSaveData.miniGameUnlocked;
		}

		public void SetMiniGamePowerUps(int layer = 0, bool magnet = false, bool doubleCoin = false)
		{
				miniGameShieldLayers = layer;
				miniGameMagnet = magnet;
				miniGameDoubleCoin = doubleCoin;
		}

		/// <summary>
		/// determines if the menu should be adjusted to fit the screen
		/// </summary>
		/// <returns>The menu.</returns>
		public bool UseAdjustedMenu()
		{
				// Returns true for aspect ratios narrower than about 4:3: 1024x768 gives 1.333 and
				// qualifies, 1920x1080 gives 1.78 and does not.
				float myaspect = (float)Screen.width / (float)Screen.height;
				return (myaspect < 1.34f);
		}

		public void SaveInterstitialInformation(InterstitialInformation inf)
		{
				// Replaces the stored ad configuration wholesale and saves.
				currentSaveDataContainer.interstitialInformationData = inf;
			WriteSaveGame(false);
		}

		public void SaveOfferwallInformation(OfferwallInformation inf)
		{
				currentSaveDataContainer.offerwallInformationData = inf;
			WriteSaveGame(false);
		}
		
		
		#region Upgrades

		/// <summary>
		/// Powerup Types
		/// </summary>
		public enum Upgradeable
		{
				Surf = 0,
				Boost,
				Balloon,
				DoubleCoin,
				Magnet,
				Boat,
				Jump,
				Revive,
				Stone,
				NULL,
		}
	/// <summary>
	/// Sets the powerup upgrade level.
	/// </summary>
	/// <param name="upgradeable">Upgradeable.</param>
	/// <param name="level">Level.</param>
	public void SetPowerupUpgradeLevel(GameController.Upgradeable upgradeable, int level)
	{
			// NULL has no field, so it changes nothing, but the save is still written.
			switch (upgradeable)
			{
					case GameController.Upgradeable.Boat:
							currentSaveDataContainer.playerSaveData.upgradeLvlBoat = level;
							break;
					case GameController.Upgradeable.Boost:
							currentSaveDataContainer.playerSaveData.upgradeLvlBoost = level;
							break;
					case GameController.Upgradeable.Balloon:
							currentSaveDataContainer.playerSaveData.upgradeLvlBalloon = level;
							break;
					case GameController.Upgradeable.DoubleCoin:
							currentSaveDataContainer.playerSaveData.upgradeLvlDoubleCoin = level;
							break;
					case GameController.Upgradeable.Jump:
							currentSaveDataContainer.playerSaveData.upgradeLvlJump = level;
							break;
					case GameController.Upgradeable.Magnet:
							currentSaveDataContainer.playerSaveData.upgradeLvlMagnet = level;
							break;
					case GameController.Upgradeable.Revive:
							currentSaveDataContainer.playerSaveData.upgradeLvlRevive = level;
							break;
					case GameController.Upgradeable.Surf:
							currentSaveDataContainer.playerSaveData.upgradeLvlSurf = level;
							break;
					case GameController.Upgradeable.Stone:
							currentSaveDataContainer.playerSaveData.upgradeLvlStone = level;
							break;
			}
			WriteSaveGame(false);
	}
	
	/// <summary>
	/// Gets the powerup upgrade level.
	/// </summary>
	/// <returns>The powerup upgrade level.</returns>
	/// <param name="upgradeable">Upgradeable.</param>
	public int GetPowerupUpgradeLevel(GameController.Upgradeable upgradeable)
	{
			switch (upgradeable)
			{
					case GameController.Upgradeable.Boat:
							return currentSaveDataContainer.playerSaveData.upgradeLvlBoat;
					case GameController.Upgradeable.Boost:
							return currentSaveDataContainer.playerSaveData.upgradeLvlBoost;
					case GameController.Upgradeable.Jump:
							return currentSaveDataContainer.playerSaveData.upgradeLvlJump;
					case GameController.Upgradeable.Magnet:
							return currentSaveDataContainer.playerSaveData.upgradeLvlMagnet;
					case GameController.Upgradeable.Revive:
							return currentSaveDataContainer.playerSaveData.upgradeLvlRevive;
					case GameController.Upgradeable.Surf:
							return currentSaveDataContainer.playerSaveData.upgradeLvlSurf;
					case GameController.Upgradeable.DoubleCoin:
							return currentSaveDataContainer.playerSaveData.upgradeLvlDoubleCoin;
					case GameController.Upgradeable.Balloon:
							return currentSaveDataContainer.playerSaveData.upgradeLvlBalloon;
					case GameController.Upgradeable.Stone:
							return currentSaveDataContainer.playerSaveData.upgradeLvlStone;
			}
			// -1 is returned for NULL or any value without a field.
			return -1;
	}

	public int GetUpgradeSteps(Upgradeable upgradeable)
	{
			return UpgradeContainer.GetSteps(upgradeable);
	}

	/// <summary>
	/// Gets the upgrade price.
	/// </summary>
	/// <returns>The upgrade price.</returns>
	/// <param name="upgradeable">Upgradeable.</param>
	public int GetUpgradePrice(GameController.Upgradeable upgradeable)
	{
			// Price and value are looked up for the current level of the upgrade.
			return UpgradeContainer.GetPrice(upgradeable, GetPowerupUpgradeLevel(upgradeable));
	}
	
	/// <summary>
	/// Gets the upgrade value.
	/// </summary>
	/// <returns>The upgrade value.</returns>
	/// <param name="upgradeable">Upgradeable.</param>
	public float GetUpgradeValue(GameController.Upgradeable upgradeable)
	{
		return UpgradeContainer.GetValues(upgradeable, GetPowerupUpgradeLevel(upgradeable));
	}
		#endregion

		public void SetFadeMusic(bool fade)
		{
				fadeMusic = fade;
		}

		public bool GetFadeMusic()
		{
				return fadeMusic;
		}

		public GameState State()
		{
				return gameState;
		}

		public enum ItemType
		{
				Hair = 0,
				Hats,
				Faces,
				Shirts,
				Pants,
		}
		
		#region Singleton methods

		private void Awake()
		{
			// Runs on every GameController that wakes, including a duplicate from a newly loaded
			// scene.
			StopAllCoroutines();
			Resources.UnloadUnusedAssets();
			// The first instance becomes the singleton, initializes and survives scene loads; a
			// later duplicate destroys its whole root object.
			if (GameController.Instance==null)
		{
				GameController.Instance = this;
			Init();
			DontDestroyOnLoad(transform.root.gameObject);
		}
		else if (GameController.Instance!=this)
		{
			Destroy(transform.root.gameObject);
		}
			// Called even from a duplicate that is being destroyed, so the surviving instance runs
			// the scene-specific init for each newly loaded scene.
			Instance.LevelLoaded(Application.loadedLevel);
        

		}

		#endregion
		
		#region init methods
		
		/// <summary>
		/// Inits the singletons.
		/// then LoadSaveGame
		/// then creates the desired gameobjects
		/// </summary>
		private void Init()
		{
		// Runs once for the surviving instance. The controller singletons are created before
		// LoadSaveGame, because loading calls their Load methods.
		GameObject fontSwitcher = (GameObject)Resources.Load("Fonts/SDLFont");
		fontSwitcher.GetComponent<FontSwitcher>().Init();
		Application.backgroundLoadingPriority = ThreadPriority.High;
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
				// The frame rate cap applies only outside the editor.
				Application.targetFrameRate = 60;
		}
				//asset loader
				AssetLoaderSDL.Instance.Preload();

		if (MissionController.instance == null)
				base.GetComponent<MissionController>().Singleton();
		if (HOFController.instance == null)
				base.GetComponent<HOFController>().Singleton();
		if (AchievementController.instance == null)
				base.GetComponent<AchievementController>().Singleton();

				base.GetComponent<LoadFromWebController>().Init();
		// Everything after this line may read currentSaveDataContainer.
		LoadSaveGame();

				GameObject pluginobj;
				// Reuses a PluginManager already in the scene, otherwise instantiates the prefab
				// from Resources.
				pluginobj = GameObject.Find("PluginManager");
				if (pluginobj == null)
				{
						pluginobj = (GameObject)Instantiate(Resources.Load("Misc/PluginManager"));
				}
				PluginManager = pluginobj.GetComponent<PluginManager>();

		GameObject audioobj;
		audioobj = GameObject.Find("AudioController");
		// AudioController may be absent in the first scene; the scene inits look it up again when
		// it is still null.
		if (audioobj != null)
		{
			AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
			AudioController.Init();
		}
				// Arms the one-time daily reward check done in InitWorldmap.
				checkDaily = true;

				// Rescales the screen to a 720-pixel height keeping the aspect: 1920x1080 becomes
				// 1280x720 with a scale of 0.667.
				resolutionScale = 720 / (float)Screen.height;
				int width = (int)(Screen.width * resolutionScale);
				int height = (int)(Screen.height * resolutionScale);
				Screen.SetResolution(width, height, true);

				RateMeFBController = base.GetComponent<RateMeFBController>();
				RemoveAdsPopupController = base.GetComponent<RemoveAdsPopupController>();
				// The rate prompts are initialized only when a timeout is already stored in the
				// save.
				if (currentSaveDataContainer.playerSaveData.rateMeTimeout != 0)
						RateMeFBController.Initialize(global::RateMeFBController.Style.RateMe);
				if (currentSaveDataContainer.playerSaveData.fbTimeout != 0)
						RateMeFBController.Initialize(global::RateMeFBController.Style.FB);
				RemoveAdsPopupController.Initialize();

				CanVibrate = galrerel.Platform.Instance.HasVibration();
				CanVibrate = false;

				//Load buyable items
				buyableDict = new Dictionary<PlayerGender, List<int>>();
				// Every PlayerGender value gets a five-entry list of zeros.
				foreach (PlayerGender gender in Enum.GetValues (typeof(PlayerGender))) {
					buyableDict.Add (gender, new List<int>() {0,0,0,0,0});
				}

				LoadFromWebController.StartLoadInformationFromWeb(global::LoadFromWebController.CallType.DownloadableContent);
				SerializeLevelController = new SerializeLevelController();
	}

		private IEnumerator ShowAnalyticsPopup()
		{
				yield return null;
				PanelsController.Instance.OpenPanel(PanelsController.Instance.Analytics);
		}

		/// <summary>
		/// Inits the scene for 5.
		/// </summary>
		private void InitWorldmap()
		{
				// Clears minigame rewards and any queued start powerup before the world map shows.
				miniGameCompleted = false;
				SetMiniGamePowerUps();
				RemovePowerupOnStart();
				RequestInterstitial();
				//init audio controller
				if (AudioController == null)
				{
						AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
						AudioController.Init();
				}
				// Delayed through Invoke by string name, like the other music starters.
				Invoke("PlayMapMusic", 0.1f);

		started = false;
		// Runs only on the first world map load after launch, because it clears checkDaily.
		CheckDailyReward();
				SerializeLevelController.PreloadPatterns();

				// PluginManager stuff
				PluginManager.InitializeAds();

				Instance.TrackView("WORLDMAP");
				StartCoroutine(CheckRemoveAdsPopup(0.75f));
		}

		private void PlayMapMusic()
		{
				AudioController.PlayMusic(MusicPlaylist.Map);
				AudioController.Instance.FadeMusic(1, 0.05f);
		}

		/// <summary>
		/// Inits the scene for title.
		/// </summary>
		private void InitMenu()
		{
				// Shares the reset steps of InitWorldmap, then resolves CurrentLevel from the
				// continent and levelIndex.
				miniGameCompleted = false;
				SetMiniGamePowerUps();
				RemovePowerupOnStart();
				RequestInterstitial();
				//init audio controller
				if (AudioController == null)
				{
						AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
						AudioController.Init();
				}
				Invoke("PlayMenuMusic", 0.1f);
		string chapter = levelContinent;
		var subCategoryIndex = DB.instance.GetCategory(4).subCategory.FindIndex(x => x == chapter); //4=level, _europe
		// Finds the continent's subcategory by name and the level whose code is tutorialLevel +
		// levelIndex; a pair that matches no level leaves CurrentLevel null and the next line
		// throws.
		CurrentLevel = DB.instance.GetCategory(4).getItemsFromSubCategory(subCategoryIndex).Find(x => x.code == tutorialLevel + levelIndex);
		currentSaveDataContainer.playerSaveData.lastPlayedLevel = CurrentLevel.code;
		started = false;
				SerializeLevelController.PreloadPatterns();

				// PluginManager stuff
				PluginManager.InitializeAds();

				Instance.TrackView("BACKSTAGE");
				StartCoroutine(CheckRateMeFBTimers(0.1f));

				// Set by LoadMenuRoom(true), so the menu goes straight to customization.
				if (DoShopShortcut)
				{
						Invoke("OpenShop", 0.1f);
				}

				// Saves lastPlayedLevel and the cleared powerup queue.
				WriteSaveGame(false);
				StartCoroutine(CheckRemoveAdsPopup(0.75f));
		}

		private void PlayMenuMusic()
		{
				AudioController.PlayMusic(MusicPlaylist.Menu);
				AudioController.Instance.FadeMusic(1, 0.05f);
		}

		private void OpenShop()
		{
				// Rebuilds the panel stack as Backstage with Customization on top.
				PanelsController.Instance.Backstage.Deactivate();
				PanelsController.Instance.ClearPanels();
				PanelsController.Instance.AddToStack(PanelsController.Instance.Backstage);
				PanelsController.Instance.OpenPanel(PanelsController.Instance.Customization);
		}

		/// <summary>
		/// Inits the game.
		/// </summary>
		private void InitGame()
		{
				// Counts this game start toward the interstitial threshold and may show one
				// immediately.
				PluginManager.InitializeAds();
				RequestVideoInterstitial();

				ShowInterstitial();
                
				//init audio controller
				if (AudioController == null)
				{
						AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
						AudioController.Init();
				}

				started = false;

				// CurrentLevel is looked up again only when it is missing or does not match
				// tutorialLevel + levelIndex.
				if (CurrentLevel == null || CurrentLevel.code != tutorialLevel + levelIndex)
				{
						string chapter = levelContinent;
						var subCategoryIndex = DB.instance.GetCategory(4).subCategory.FindIndex(x => x == chapter); //4=level, _europe
		                
						CurrentLevel = DB.instance.GetCategory(4).getItemsFromSubCategory(subCategoryIndex).Find(
						x => x.code == tutorialLevel + levelIndex);
		                currentSaveDataContainer.playerSaveData.lastPlayedLevel = CurrentLevel.code;
				}

				// Stores the level's scaffoldVersion plus 4.
				SetScaffoldType(CurrentLevel.GetItemType().scaffoldVersion + 4); // 4 or 5


				if (SpriteController.Instance == null)
						GameObject.Find("SpriteController").GetComponent<SpriteController>().Singleton();
				SpriteController.Instance.Init();

				isEndlessLevel = CurrentLevel.GetItemType().endlessLevel;
				if (!isEndlessLevel)
				{
						// levelTime is parsed as "mm:ss", so Hour is always 0; "01:30" gives 90
						// seconds. Endless levels keep the previous levelTime.
						DateTime parsedLevelTime = DateTime.ParseExact(DB.instance.GetItem(CurrentLevel.code).GetItemType().levelTime, "mm:ss", null);
						levelTime = (float)new TimeSpan(parsedLevelTime.Hour, parsedLevelTime.Minute, parsedLevelTime.Second).TotalSeconds;
				}
		gameEnded = false;
		levelTimeTracker = 0;
                leveltries = 1;
                // Makes sure the level has save data before GetCurrentLevelData and CompleteLevel
                // need it; an existing entry is left alone.
                UnlockLevel(CurrentLevel.code, true);

		Invoke("PlayGameMusic", 0.1f);
				StartCoroutine(AudioController.PlaySoundDelayed(SoundClip.CrowdAtmo, 0.1f, 1));

		highscoreSpawner = GameObject.Find("HighscoresignSpawner").GetComponent<HighScoreSignSpawner>();

		// init flash
		Flash = GameObject.Find("Flash").GetComponent<Flash>();

		// init player
		Player = GameObject.Find("Player");
		
		stateSwitcher = Player.GetComponent<StateSwitcher>();

				HeightCollider = GameObject.Find("HeightCollider").GetComponent<HeightColliders>();

				// A new ScrollController object is made for each game scene load; Init has to run
				// before AssetLoaderSDL's Init and InitHandlers after it.
				GameObject scrollObject = new GameObject("ScrollController");
				ScrollController = scrollObject.AddComponent<ScrollController>();
				ScrollController.Init();
				AssetLoaderSDL.Instance.Init();
				ScrollController.InitHandlers();

		CameraController = Camera.main.GetComponent<CameraController>();

		GetComponent<ScreenInfo>().Reset();

		//init UI elements
		//mileage 
		metersCounter = GameObject.Find("Counter_Meters/Label_MetersCounter").GetComponent<UILabel>();
		timeCounter = GameObject.Find("Counter_Time/Label_TimeCounter").GetComponent<UILabel>();
		// Endless levels show meters and hide the timer; timed levels do the reverse. The hidden
		// counter is set to null, which Update treats as "do not update".
		if (isEndlessLevel)
		{
				metersCounter.text = ScrollController.GetMeters().ToString();
				timeCounter.parent.gameObject.SetActive(false);
				timeCounter = null;
		}
		else
		{
				timeFillBar = GameObject.Find("Counter_Time/FillBar").GetComponent<UISprite>();
				timeCounter.text = String.Empty;
				metersCounter.parent.gameObject.SetActive(false);
				metersCounter = null;
		}

		coinCounter = GameObject.Find("Counter_Coins/Label_CoinCounter").GetComponent<UILabel>();
		coinCounter.text = "0";
		gameCoins = 0;

		if (currentSaveDataContainer.playerSaveData.analyticsEnabled == 1)
		{
			PluginManager.InitAnalytics();
		}

				// Endless and timed levels get different mission setups, mirrored in Restart.
				if (IsEndlessLevel())
				{						
						MissionController.instance.InitEndlessMissions(CurrentLevel.GetItemType().endlessLevelMissions);
				}
				else
				{
						MissionController.instance.InitMissions(CurrentLevel.GetItemType().levelMissions);
				}

				SerializeLevelController.PreloadPatterns();

				Instance.TrackView("MAIN_MENU");

				// Shield layers from the minigame are applied every game start; zero when none
				// were won.
				stateSwitcher.SetShieldLayers(miniGameShieldLayers);
				// A minigame magnet is queued like a bought start powerup and spawned below.
				if (miniGameMagnet)
						SetPowerupOnStart(StateSwitcher.PowerUps.Magnet);

				// The tutorial keeps the queue untouched; otherwise the head of the queue is
				// spawned and removed.
				if (!IsTutorialRun())
				{
						var powerupOnStart = GetPowerupOnStart();
						if (powerupOnStart != null)
						{
								GameObject entity = AssetLoaderSDL.Instance.GetAsset(1078);
								float width = ScreenInfo.screenWidth;
								// The pickup is placed 35 percent of a screen width right of the
								// camera at height 2, so it appears ahead of the player.
								entity.transform.position = new Vector3(width * 0.35f + Camera.main.transform.position.x, 2, 0);
								entity.GetComponent<Powerup>().SetPower((StateSwitcher.PowerUps)powerupOnStart, true);

								RemovePowerupOnStart();
						}
				}


		}
		
		/// <summary>
		/// Plays the game music.
		/// </summary>
		private void PlayGameMusic()
		{
				AudioController.PlayMusic(MusicPlaylist.Game);
				AudioController.Instance.FadeMusic(1, 0.05f);
		}

	#endregion

	#region update game state with freezeframe breaks

	private void Update()
	{
		// check game state
		if (State() == GameState.Game)
		{
			// Game logic advances only in the Game state; HUD labels below update whenever the
			// game scene is loaded.
			GameUpdate();
		}
		switch (sceneLoaded)
		{
				case Scenes.Game:
						// UPDATE: meters
						if (metersCounter != null)
						{
								// The meters label is rewritten only when the value changes.
								float meters = ScrollController.GetMeters();
								if (labelDistanceTracker != meters)
								{
										metersCounter.text = meters.ToString();
										labelDistanceTracker = meters;
								}
						}

						if (timeCounter != null)
						{
								// The fill shows the fraction of time used. Adding one second
								// rounds the displayed remaining time up: 59.6 seconds left shows
								// 01:00, 0.3 seconds shows 00:01.
								timeFillBar.fillAmount = levelTimeTracker / levelTime;
								TimeSpan t = TimeSpan.FromSeconds(levelTime - levelTimeTracker + 1);

								if (t.Seconds != labelTimeTrackerSeconds)
								{
										timeCounter.text = String.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
										labelTimeTrackerSeconds = t.Seconds;
								}
								// Once the level has ended the label is pinned to 00:00.
								if (gameEnded)
								{
										timeCounter.text = "00:00";
								}
						}
				break;
		}
		if (loadedCountdown > 0)
				loadedCountdown -= Time.deltaTime;
	}

	private void LateUpdate()
	{
		PlayerControlLayer.Tick();
	}

	private void GameUpdate()
	{
		// Returning from the minigame into a started run: the main menu is swapped for the HUD
		// once no panel fade is running.
		if (PanelsController.Instance.HudPanel && !PanelsController.Instance.HudPanel.gameObject.activeInHierarchy && lastScene == GameController.Scenes.MiniGame && GetGameStarted())
		{
				if (PanelsController.Instance.IsFading())
						return;
				PanelsController.Instance.ClosePanel(PanelsController.Instance.MainMenu);
				PanelsController.Instance.OpenPanel(PanelsController.Instance.HudPanel);
		}

		// The level clock runs only on a timed level that has not ended, while a living player
		// control exists and no tutorial is active, so deaths and tutorials do not use time.
		if (!isEndlessLevel && !gameEnded && stateSwitcher.GetCurrentControl() && !stateSwitcher.GetCurrentControl().playerDead && !TutorialController.Instance.IsActive())
		{
			levelTimeTracker += Time.deltaTime;
			// gameEnded is set right after, so LevelCompleted runs once per run.
			if (levelTimeTracker >= levelTime)
			{
				LevelCompleted();
				gameEnded =true;
			}
		}

		if  (waitForZoom)
		{
			if (CameraController.ZoomDone())
			{
				SetState(nextState);
				waitForZoom = false;
			}
		}

		// Slot 0 holds the current powerup id, slot 1 the distance covered this frame (speed times
		// distanceToMeter times deltaTime); the array goes to AchievementController every frame.
		if ((int)achievementDistanceTracker[0] != stateSwitcher.currentPowerupID)
		{
				achievementDistanceTracker[0] = stateSwitcher.currentPowerupID;
		}
		achievementDistanceTracker[1] = ScrollController.GetScrollSpeed() * ScrollController.distanceToMeter * Time.deltaTime;
		AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Distance, achievementDistanceTracker));
		
	}
		object[] achievementDistanceTracker = { 0, 0.0f };

	#endregion
	
	#region LevelCompleted
	/// <summary>
	/// Level completed
	/// </summary>
	public void LevelCompleted()
	{
		// Tells missions that level number levelIndex + 1 was finished.
		MissionController.instance.SendInfo(new MissionInfo.MissionLevelInfo(levelIndex + 1, true));

		// LastLap
		stateSwitcher.GetPowerup(StateSwitcher.PowerUps.LevelEnd, false);

		//hide hud
		PanelsController.Instance.HudPanel.Deactivate();

		//Zoom Camera 
		GameController.Instance.CameraController.LerpVignetteAlpha(0.75f, 3f);
			ScrollController.LevelCompleted();

		// Reports how many attempts this level took since InitGame.
		TrackEvent("LEVEL", "TRIES", leveltries.ToString());
	}

	#endregion

	public void SetGameStarted(bool started)
	{
		// Called for both start and stop; the tutorial controller is initialized every time and
		// the tutorial routine starts for the tutorial level.
		TutorialController.Instance.Init(IsTutorialRun());
		if (IsTutorialRun())
		{
			PanelsController.Instance.Tutorial.StartTutorialRoutine();
		}

				// Reports outfit, level played, stage touch and overall distance start to the
				// tracking controllers.
				MissionController.instance.SendInfo(new MissionInfo.MissionCustomizationInfo(new object[]{GetCustomizationValues() }));
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Outfit, new object[]{GetCustomizationValues()}));
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.LevelPlayed, new object[]{CurrentLevel.code}));
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Stage));
				HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Overall, new object[]{true, 0f}));
				if (IsTutorialRun())
				{
					ScrollController.GetPatternHandler().SpawnPattern(0);
				}


				// The minigame double-coin reward becomes a 200 increment on the coin bar.
				if (miniGameDoubleCoin)
						CoinBar.Instance.Increment(200);

		if (started)
		{
				// Marks the current level as played; this needs its save data, which InitGame
				// creates.
				GetCurrentLevelData().levelPlayed = true;
			if (Debug.isDebugBuild)
			{
				GameObject.FindGameObjectWithTag("FPSCounter").GetComponent<FPSCOUNTER>().Reset();
			}
				Instance.TrackView("INGAME");
		}
		this.started = started;
	}

	public bool GetGameStarted()
	{
		return this.started;
	}

	private void StartGame()
	{
		SetState(GameState.Game);
	}

	public void SetState(GameState state)
	{
		// Repeated calls with the same state are ignored, except Menu, which is always reassigned.
		if (gameState == state && state != GameState.Menu)
			return;

		gameState = state;
	}

	public void Revive()
	{
		// Revives the player control and resets scroll speed.
		Player.GetComponent<PlayerControl_Default>().Reanimate();
			ScrollController.ResetScrollSpeed(true);
	}

	public void DoRevive()
	{
		AudioController.PlaySound(SoundClip.Revive);
				// Music comes back to full volume 0.3 s after the revive sound.
				StartCoroutine(FadeDelayed(1.0f, 0.3f));
		MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Revive));
				AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.UsedHeart));

				GameObject reviveObject = Resources.Load<GameObject>("LevelObjects/Revive");
				// The revive effect spawns slightly above the player and is parented to it so it
				// follows; every customizable part except the eyes resets its color.
				GameObject reviveInstance = (GameObject)Instantiate(reviveObject, Instance.Player.transform.position, Quaternion.identity);
				reviveInstance.transform.position = new Vector3(reviveInstance.transform.position.x, reviveInstance.transform.position.y + 0.5f, -0.1f);
				reviveInstance.transform.parent = Player.transform;
				foreach (CustomizablePart child in Player.GetComponentsInChildren<CustomizablePart>())
				{
						if (child.type == Customizable.Eyes) { continue; }
						child.ResetColor();
				}
	}

	private IEnumerator FadeDelayed(float percent, float time)
	{
			// Delay uses scaled time.
			yield return new WaitForSeconds(time);
			AudioController.Instance.FadeMusic(percent, 0.4f);
	}

	#region Scene management
	public void LoadGameRoom()
	{
		// Records the current scene, then stores 5 (Scenes.Game) for the Loading scene.
		lastScene = sceneLoaded;
		nextScene = 5;
		Application.LoadLevel("Loading");
	}

	public void LoadMenuRoom(bool shopShortcut = false)
	{
		lastScene = sceneLoaded;
		DoShopShortcut = shopShortcut;
			showMissionResults = true;
		nextScene = 3;
		if (AudioController.Instance)
		{
				AudioController.Instance.StopSound(SoundClip.CrowdAtmo);
		}
		Application.LoadLevel("Loading");

		// Scene references belong to the scene being unloaded, so they are cleared and the scroll
		// content unloaded.
		Flash = null;
		Player = null;
		coinCounter = null;
		metersCounter = null;
		HeightCollider = null;
		CameraController = null;
		if (ScrollController) {
			ScrollController.UnloadAll ();
		}
	}

	public void LoadWorldRoom()
	{
		lastScene = sceneLoaded;
			showMissionResults = true;
		nextScene = 4;
		if (AudioController.Instance)
		{
				AudioController.Instance.StopSound(SoundClip.CrowdAtmo);
		}
		Application.LoadLevel("Loading");
		Flash = null;
		Player = null;
		coinCounter = null;
		metersCounter = null;
		HeightCollider = null;
		CameraController = null;
		if (ScrollController)
		{
			ScrollController.UnloadAll();
		}
	}

	public void LoadMiniGameRoom()
	{
		lastScene = sceneLoaded;
		showMissionResults = true;
		nextScene = 6;
		// The state is set to MiniGame before loading, which also keeps GamePause from opening its
		// panel.
		GameController.Instance.SetState(GameController.GameState.MiniGame);
				Application.LoadLevel("Loading");
		Flash = null;
		Player = null;
		coinCounter = null;
		metersCounter = null;
		HeightCollider = null;
		CameraController = null;
		if (ScrollController)
		{
			ScrollController.UnloadAll();
		}
	}
	#endregion

	public int GetNextScene()
	{
		return nextScene;
	}

	public VibrationStrength GetHapticsVibrationStrength()
	{
		return (VibrationStrength)currentSaveDataContainer.playerSaveData.hapticsLevel;
	}

	public void SetHapticsVibrationStrength(VibrationStrength value)
	{
		currentSaveDataContainer.playerSaveData.hapticsLevel = (int)value;
	}

	public float GetNotificationCountdown()
	{
		return Mathf.Clamp(loadedCountdown,0,5);
	}
		public IEnumerator OpenIntroductionPanelIfFirstRun(Scenes scene)
		{
				// A short delay lets the scene's panels settle before the introduction is checked.
				yield return new WaitForSeconds(0.25f);
				switch (scene)
				{
						case Scenes.Menu:
								// The backstage introduction waits while character customization
								// is open.
								if (!GetSaveDataContainer().playerSaveData.SeenBS1Tutorial && !PanelsController.Instance.CharacterCustomization.gameObject.activeInHierarchy)
								{
										PanelsController.Instance.IntroductionPanel.OpenWithText(Panel_Introduction.IntroductionTexts.Backstage1Introduction);
								}
								break;
						case Scenes.WorldMap:
								if (!GetSaveDataContainer().playerSaveData.SeenWMTutorial)
								{
										PanelsController.Instance.IntroductionPanel.OpenWithText(Panel_Introduction.IntroductionTexts.WorldMapIntroduction);
								}
								break;
						case Scenes.MiniGame:
								if (GetSaveDataContainer().playerSaveData.miniGameFirstRun)
								{
										PanelsController.Instance.IntroductionPanel.OpenWithText(Panel_Introduction.IntroductionTexts.MiniGameIntroduction);
								}
								break;
						case Scenes.Game:
								if (IsEndlessLevel() && !GetSaveDataContainer().playerSaveData.SeenEndlessTutorial)
								{
										PanelsController.Instance.IntroductionPanel.OpenWithText(Panel_Introduction.IntroductionTexts.EndlessIntroduction);
								}
								break;
				}
		}
		public Scenes sceneLoaded {get; private set;}
		public void LevelLoaded(int level)
		{
		// The build index is cast straight to Scenes, and the countdown starts at 5 seconds.
		// Scenes without a case get no init, only the introduction check.
		sceneLoaded = (Scenes)level;
		loadedCountdown = 5f;
		switch (sceneLoaded)
		{
				case Scenes.WorldMap:
						InitWorldmap();
				break;
				case Scenes.Menu:
						InitMenu();
				break;
				case Scenes.Game:
						InitGame();
				break;
		}
				StartCoroutine(OpenIntroductionPanelIfFirstRun(sceneLoaded));
		}

		private void Start()
		{
				// Start runs once, for the surviving instance, and sets the state for the first
				// scene.
				if (sceneLoaded == Scenes.Menu)
				{
						SetState(GameState.Menu);
						AudioController.Instance.UpdatePlaylistVolume();
                        FBReward();
				}
                else if (sceneLoaded == Scenes.Game)
                {
                    SetState(GameState.Game);
						AudioController.Instance.UpdatePlaylistVolume();
                }


		}

		public IEnumerator RestartDelayed(float time)
		{
				// Waits in real time, so the restart happens even with timeScale at 0.
				float realTime = Time.realtimeSinceStartup;
				while (Time.realtimeSinceStartup < realTime + time)
				{
						yield return null;
				}
				Restart();
		}

	/// <summary>
	/// Restart the game.
	/// </summary>
	public void Restart()
	{
                float restartStartTime = Time.realtimeSinceStartup;

		// Undoes any pause from an interstitial or slow motion.
		Time.timeScale = 1;

		//load interstitial ad
			RequestVideoInterstitial();

    miniGameCompleted = false;

		// Remove power-up before restart.
		SetMiniGamePowerUps();
		RemovePowerupOnStart();

		if(PanelsController.Instance.GameOver.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.GameOver);
		}
		if (PanelsController.Instance.LevelScore.gameObject.activeInHierarchy)
		{
				PanelsController.Instance.ClosePanel(PanelsController.Instance.LevelScore);
		}

                // The run counts as not started until SetGameStarted is called again.
                started = false;
		gameEnded = false;

		levelTimeTracker = 0;
		// Each restart counts as another try for the TRIES event.
		leveltries++;
		
		//reset ScrollController
			ScrollController.Clear();
			ScrollController.SetOriginalScrollSpeed(0);
			
			AssetLoaderSDL.Instance.Reset();
		PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
		PanelsController.Instance.RemoveFromStack(PanelsController.Instance.HudPanel);
		if (isEndlessLevel)
		{
			MissionController.instance.InitEndlessMissions(CurrentLevel.GetItemType().endlessLevelMissions);
		}
		else
		{
			MissionController.instance.InitMissions(CurrentLevel.GetItemType().levelMissions);
		}

		CoinBar.Instance.Reset();
		
		if (!isEndlessLevel)
		{
			PanelsController.Instance.CountdownEffect.Reset();
		}

		PanelsController.Instance.MenuHUD.ResetLastRunCheck();

			// Same order as in InitGame: Init before InitHandlers.
			ScrollController.Init();
			ScrollController.InitHandlers();

			Camera.main.GetComponent<CameraController>().Reset();

			// Player, coins, coin bar and revive count are reset so the new run starts clean.
			Player.GetComponent<StateSwitcher>().Reset();
			ResetPlayerGameCoins();
			coinCounter.text = gameCoins.ToString();
		CoinBar.Instance.Reset();
		PanelsController.Instance.Revive.TimesRevived = 0;
		PanelsController.Instance.Restart();
		PanelsController.Instance.MenuHUD.EnableOptionsButton(true);

		if (IsEndlessLevel())
		{
				highscoreSpawner.Reset();
				highscoreSpawner.SpawnStageSign(2.35f);
		}

				Instance.TrackView("MAIN_MENU");
				AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1, 0.1f, 0);
				AudioController.Instance.StopMusic();
                Invoke("PlayGameMusic", 0.1f);
		// A full garbage collection runs on restart.
		GC.Collect();

			foreach (CustomizablePart item in Player.GetComponentsInChildren<CustomizablePart>())
			{
					if (item.type == Customizable.Eyes) { continue; }
					item.ResetColor();
			}


        
			if (Debug.isDebugBuild)
		{
                Debug.Log("RestartTime: " + (Time.realtimeSinceStartup - restartStartTime));
		}

        
	}

		private void OnApplicationFocus(bool focusStatus)
		{
				// Losing focus is treated like a pause.
				GamePause(!focusStatus);
		}

		private void OnApplicationPause(bool pauseStatus)
		{
				GamePause(pauseStatus);
				// Saves with achievement sync when the app is paused.
				if (pauseStatus)
				{
						WriteSaveGame(true);
				}
		}

	public void GamePause(bool pauseStatus)
	{
			if (pauseStatus)
			{
					// Top of the panel stack, or null when it is empty.
					int stackCount = PanelsController.Instance.PanelStack.Count - 1;
					Panel panel = null;
					if (stackCount >= 0)
					{
							panel = PanelsController.Instance.PanelStack[stackCount];
					}

					// The pause panel opens only in a started game run that is not already paused
					// or in the minigame, with the HUD active and none of the listed result,
					// purchase or revive panels on top.
					if (sceneLoaded == Scenes.Game && gameState != GameState.Pause && gameState != GameState.MiniGame && 
			    panel != PanelsController.Instance.InApp && panel != PanelsController.Instance.Revive &&
			    panel != PanelsController.Instance.Score && panel != PanelsController.Instance.LevelScore &&
								panel != PanelsController.Instance.GameOver && started &&
			    PanelsController.Instance.HudPanel.gameObject.activeInHierarchy)
			{
									PanelsController.Instance.OpenPanel(PanelsController.Instance.PausePanel,true,0);
									PanelsController.Instance.PausePanel.InstantOpen();
			}
                    // A pending reward panel is checked on every pause.
                    FBReward();
			}
			else if (PanelsController.Instance.MenuHUD)
			{
				// wait for pause animation
					PanelsController.Instance.MenuHUD.UpdateCoinLabelDelay(0.25f);
			}
	}

        private void FBReward()
        {
            // A fbTimeout of -2 marks a reward waiting to be shown; the panel opens and shows its
            // reward.
            if (currentSaveDataContainer.playerSaveData.fbTimeout == -2)//-2 to show
            {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Facebook, true, 0.5f);
					if (PanelsController.Instance.Facebook)
					{
    	        	PanelsController.Instance.Facebook.ShowReward();
					}
            }
        }

	public int GetPlayerGameCoins()
	{
		return gameCoins;
	}

	public void ResetPlayerGameCoins()
	{
		gameCoins = 0;
	}

	public static void OpenPrivacyPolicy()
	{
		Application.OpenURL("http://play.example/privacy/");
	}

	public void IncrementPlayerInGameCoins(int amount = 1)
	{
		gameCoins += amount;
		if (coinCounter!=null)
		{
			coinCounter.text = gameCoins.ToString();
		}
	}

	public void DecrementPlayerInGameCoins(int amount = 1)
	{
		// In-run coins never drop below zero.
		gameCoins = Mathf.Max(gameCoins - amount, 0);
		if (coinCounter != null)
		{
			coinCounter.text = gameCoins.ToString();
		}
	}

	/// <summary>
	/// Stack of view names, newest last, mirrored to analytics.
	/// </summary>
	private List<string> trackedViews = new List<string>();

	/// <summary>
	/// If the view is already in the list all views above will be popped (!without sending them).
	/// This should be used only if we want to go back to a view. Otherwise use always TrackView.
	/// </summary>
	/// <param name="view">View.</param>
	public void TrackView(string view)
	{
			if (trackedViews.Count > 0)
			{
					// An existing view cuts the stack back to its last occurrence before being
					// re-added: [A,B,C] with "B" becomes [A,B]. The analytics manager always
					// receives the view.
					int i = trackedViews.LastIndexOf(view);
					if (i > -1)
					{
							trackedViews.RemoveRange(i, trackedViews.Count - i);
					}
			}
			trackedViews.Add(view);
			miberen.AbstractManager<galrerel.AnalyticsManager, miberen.AnalyticsConnector, object>.Instance.EnterView(view);
	}

	/// <summary>
	/// Identifies the second last view as current view (and causes reset to second last view).
	/// This maesnt that the current view will be removed! Only the second last view is early equal to the current view.
	/// There is no need to send the viewnames only the current view, since plugmanage identifies always the current view.
	/// </summary>
	public void PopTrackedView()
	{
			if (trackedViews.Count > 0)
			{
					// Drops the top view and re-enters the one underneath: [A,B,C] becomes [A,B]
					// and B is sent again.
					trackedViews.RemoveAt(trackedViews.Count - 1); // the last view
					if (trackedViews.Count > 0)
					{
							TrackView(trackedViews[trackedViews.Count - 1]); //the underneath
					}
			}
	}

	public string GetLastView()
	{
			if (trackedViews.Count > 0)
					return trackedViews[trackedViews.Count - 1];
			return string.Empty;
	}

	public void TrackEvent(string category, string action, string label)
	{
			miberen.AbstractManager<galrerel.AnalyticsManager, miberen.AnalyticsConnector, object>.Instance.LogEventWithParameters(category, action, label, null);
	}

	//save game functions
	/// <summary>
	/// Loads the save game.
	/// </summary>
		SaveDataContainer currentSaveDataContainer;
		/// <summary>
		/// Loads and upgrades the save, then lets the controllers load their sections. Any failure,
		/// XML or otherwise, falls back to a fresh save that replaces the file; debug builds log
		/// which path was taken.
		/// </summary>
		void LoadSaveGame()
		{
				string filePath = GetSaveGamePath();
				if (File.Exists(filePath))
				{
						try
						{
								currentSaveDataContainer = SaveDataContainer.Load(filePath);
								UpgradeSaveGame();

								HOFController.instance.Load();
								MissionController.instance.Load();
								AchievementController.instance.Load();
						}
						catch (XmlException ex)
						{
								if (UnityEngine.Debug.isDebugBuild)
								{
										UnityEngine.Debug.Log("SaveGame: 1");
										UnityEngine.Debug.LogException(ex);
								}
								WriteNewSaveGame();
						}
						catch (Exception ex)
						{
								if (UnityEngine.Debug.isDebugBuild)
								{
										UnityEngine.Debug.Log("SaveGame: 2");
										UnityEngine.Debug.LogException(ex);
								}
								WriteNewSaveGame();
						}
				}
				else
				{
						if (Debug.isDebugBuild)
						{
								Debug.Log("GameController.LoadSaveGame File Doesn't Exists");
						}
						WriteNewSaveGame();
				}
		}

		void UpgradeSaveGame()
		{
				// Runs only when the stored version differs; every step below is inside this
				// check.
				if (currentSaveDataContainer.version != SaveDataContainer.saveGameVersion)
				{
						currentSaveDataContainer.version = SaveDataContainer.saveGameVersion;

						HallOfFameSaveData newHOF = new HallOfFameSaveData();
						// Each hall-of-fame array is resized to the current default length,
						// keeping existing values.
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.records, newHOF.records.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.distance, newHOF.distance.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.collection, newHOF.collection.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.collision, newHOF.collision.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.death, newHOF.death.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.game, newHOF.game.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.grinding, newHOF.grinding.Length);
						IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.dodged, newHOF.dodged.Length);
			IncreaseSaveGameArraySize(ref currentSaveDataContainer.hallOfFameSaveData.minigame, newHOF.minigame.Length);

				// Adds missing distance records until there are two: a save with one record gets a
				// record for continent id 1.
				for (int i = 2, l = currentSaveDataContainer.playerSaveData.distance.Count; l < i; l++)
				{
					currentSaveDataContainer.playerSaveData.distance.Add(new SaveGameData.DistanceClass(l));
				}

				// Older saves lacking the ad configuration get the same defaults as
				// WriteNewSaveGame.
				if (currentSaveDataContainer.interstitialInformationData == null)
				{
						currentSaveDataContainer.interstitialInformationData = new InterstitialInformation();
						currentSaveDataContainer.interstitialInformationData.AdmobInterstitial_weight = 8;
						currentSaveDataContainer.interstitialInformationData.ChartboostInterstitial_weight = 2;
						currentSaveDataContainer.interstitialInformationData.AdColonyInterstitial_weight = 6;
						currentSaveDataContainer.interstitialInformationData.show_after_level_value = 3;
				}

				if (currentSaveDataContainer.offerwallInformationData == null)
				{
						currentSaveDataContainer.offerwallInformationData = new OfferwallInformation();
						currentSaveDataContainer.offerwallInformationData.SponsorpayOfferwall_weigth = 1;
						currentSaveDataContainer.offerwallInformationData.SuperSonicOfferwall_weight = 1;
				}
		}
		}

		void IncreaseSaveGameArraySize<T>(ref T[] arr, int newLength)
		{
				// Resizes while keeping the common prefix: a 3-element array grown to 5 keeps its
				// 3 values and gets two defaults; shrunk to 2 it keeps the first 2.
				if (newLength > arr.Length)
				{
						T[] tmp = arr;
						arr = new T[newLength];
						Array.Copy(tmp, arr, tmp.Length);
				}
				else if (newLength < arr.Length)
				{
						T[] tmp = arr;
						arr = new T[newLength];
						Array.Copy(tmp, arr, newLength);
				}
		}
		
		#region Ads controller

		private void RequestInterstitial()
		{
				// No interstitial is requested while ads are away.
				if (GetAdsAway())
						return;
				miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.RequestInterstitial("DefaultInterstitial");
		}

		private void RequestVideoInterstitial()
		{
				miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.RequestInterstitial("SuperSonicInterstitial");
		}

		public void ShowInterstitial()
		{
		    if (GetAdsAway())
		        return;

				// With the default threshold of 3, the third call shows an interstitial if one is
				// ready and resets the count. If none is ready the count keeps growing, so the
				// next call that finds one ready shows it.
				interstitialCounter++;
				if (interstitialCounter >= GetInterstitialWeight() && miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.IsInterstitialReady("DefaultInterstitial"))
				{
						//stop audio
						AudioController.Instance.Mute();
						// Time stops and audio is muted while the ad shows; InterstitialDismissed
						// must be called to undo both.
						Time.timeScale = 0;
						InterstitialActive = true;
						miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.ShowInterstitial("DefaultInterstitial");
						interstitialCounter = 0;
				}
		}

		public void InterstitialDismissed()
		{
				InterstitialActive = false;
				Time.timeScale = 1;
				AudioController.Instance.Unmute();
				
		}

	public void ShowVideoInterstitial()
	{
		//stop audio
		AudioController.Instance.Mute();
		miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.ShowInterstitial ("SuperSonicInterstitial");
	}

	/// <summary>
	/// Shows the ad panel
	/// True if ad available
	/// </summary>
	public bool ShowVideoAdPanel () {
				// Only logs and reports whether a video interstitial is ready.
				UnityEngine.Debug.Log("AdPanel? " + IsVideoInterstitialReady());
		return IsVideoInterstitialReady();
	}

		public bool IsVideoInterstitialReady()
		{
				return miberen.AbstractManager<galrerel.InterstitialManager, miberen.InterstitialConnector, galrerel.InterstitialManager.Delegate>.Instance.IsInterstitialReady("SuperSonicInterstitial");
		}
		
		#endregion
		#region Tutorial methods

		public bool IsTutorialRun()
		{
				// Needs CurrentLevel to be set.
				return (CurrentLevel.code == tutorialLevel);
		}
		
		#endregion
		#region Pull To Refresh methods

		/// <summary>
		/// Set to true once in Init and cleared after the first CheckDailyReward.
		/// </summary>
		private bool checkDaily = false;
		
		#endregion
}
