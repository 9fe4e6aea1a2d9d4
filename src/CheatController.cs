using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The CheatController responsible for handling all the keycombinations needed to cheat.
/// A list of allowed combinations is maintained. Every new GPKey is added to KeyList.
/// At the end of every every Update, it is checked what the most recent keypresses are and then it is matched
/// against all known cheat keycombinations that users might try.
/// </summary>
public class CheatController : MonoBehaviour
{
    public enum GPKey
    {
        Null,

        UP,
        DOWN,
        LEFT,
        RIGHT,

        A,
        B,
        X,
        Y,
        L1,
        R1,
        BACK,
    }

    public class Cheat
    {
        public GPKey[] Combination { get; private set; }
        private EventDelegate TriggeredDelegate;

        public Cheat(GPKey[] combination, EventDelegate triggeredDelegate)
        {
            Combination = combination;
            TriggeredDelegate = triggeredDelegate;
        }

        /// <summary>
        /// Triggers the event that follows a combination, returns whether the event was triggered succesfully or not
        /// </summary>
        /// <returns><c>true</c>, if trigger succeeded, <c>false</c> otherwise.</returns>
        public bool Trigger()
        {
            // A failing cheat is caught and logged so it cannot break Update. The caller ignores
            // the result and clears the key list either way.
            try
            {
                TriggeredDelegate.Execute();
                return true;
            }
            catch
            {
                Debug.LogError("Triggering cheat failed.");
                return false;
            }
        }
    }

    public const int CombinationLength = 6;
    /// <summary>
    /// UnlockNextLevel; L1, R1, Up, Down, Left, Right
    /// </summary>
    public static GPKey[] Combination_UnlockNextLevel = 
    { GPKey.L1, GPKey.R1, GPKey.UP, GPKey.DOWN, GPKey.LEFT, GPKey.RIGHT };
    /// <summary>
    /// 10 Hearts; R1, R1, L1, L1, Up, Down
    /// </summary>
    public static GPKey[] Combination_10Hearts =
    { GPKey.R1, GPKey.R1, GPKey.L1, GPKey.L1, GPKey.UP, GPKey.DOWN };
    /// <summary>
    /// 1000Coins; L1, L1, R1, R1, Left, Right
    /// </summary>
    public static GPKey[] Combination_1000Coins =
    { GPKey.L1, GPKey.L1, GPKey.R1, GPKey.R1, GPKey.LEFT, GPKey.RIGHT };

    /// <summary>
    /// The singleton instance of the CheatController.
    /// </summary>
    public CheatController Instance;

    /// <summary>
    /// The list of all KeysPresses. No distinction is made between a KeyDown and a KeyUp,
    /// only the first is added. The length of this list is always CombinationLength(6)(or less)
    /// </summary>
    public List<GPKey> KeyList;
    private Dictionary<string, Cheat> CheatDic;

    /// <summary>
    /// Set the singleton instance
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        KeyList = new List<GPKey>();
        InitCheats();
    }
    /// <summary>
    /// Check for Cheat key-presses and add them to the KeyList. Then check if cheats were used.
    /// </summary>
    void Update()
    {
        // Presses are recorded only in debug builds, so cheats can never fire in release builds.
        if (!Debug.isDebugBuild)
            return;

        // The else-if chain records at most one key per frame, in this priority order. Two buttons
        // pressed in the same frame count as only the first one listed.
        if (InputController.Up())
        {
            KeyList.Add(GPKey.UP);
        }
        else if (InputController.Down())
        {
            KeyList.Add(GPKey.DOWN);
        }
        else if (InputController.Left())
        {
            KeyList.Add(GPKey.LEFT);
        }
        else if (InputController.Right())
        {
            KeyList.Add(GPKey.RIGHT);
        }
        else if (InputController.LeftTriggerDown())
        {
            KeyList.Add(GPKey.L1);
        }
        else if (InputController.RightTriggerDown())
        {
            KeyList.Add(GPKey.R1);
        }
        else if (InputController.ButtonX())
        {
            KeyList.Add(GPKey.X);
        }
        else if (InputController.ButtonY())
        {
            KeyList.Add(GPKey.Y);
        }
        else if (InputController.JumpButtonUp(false))
        {
            KeyList.Add(GPKey.A);
        }
        else if (InputController.ButtonBack())
        {
            KeyList.Add(GPKey.B);
        }
        CheckForCheats();
    }

    private void InitCheats()
    {
        CheatDic = new Dictionary<string, Cheat>();
        // The strings passed to EventDelegate must match the names of the methods below. Renaming
        // a method without changing its string breaks that cheat.
        CheatDic.Add("UnlockNextLevel", new Cheat(Combination_UnlockNextLevel, new EventDelegate(this, "UnlockNextLevel")));
        CheatDic.Add("10 Hearts", new Cheat(Combination_10Hearts, new EventDelegate(this, "Get_10_Hearts")));
        CheatDic.Add("1000 Coins", new Cheat(Combination_1000Coins, new EventDelegate(this, "Get_1000_Coins")));
    }

    private void CheckForCheats()
    {
        // Below six presses no combination can match yet.
        if (KeyList.Count < CombinationLength)
            return;
        // Drop the oldest presses so the list holds exactly the last six. A cheat matches only
        // when those six are its combination in order.
        while (KeyList.Count > CombinationLength)
        {
            KeyList.RemoveAt(0);
        }

        // The first cheat that matches wins and returns. The three combinations differ, so at most
        // one can match.
        foreach (Cheat c in CheatDic.Values)
        {
            for (int i = 0; i < CombinationLength; i++)
            {
                if (KeyList[i] != c.Combination[i])
                    break;    // Break into the next cheat, since this one differs
                if (i == CombinationLength - 1)
                {
                    c.Trigger();
                    // Clearing stops the same six presses from firing the cheat again on the next
                    // frame.
                    KeyList.Clear();
                    Debug.Log("Triggered");
                    return;  // out of loop, the previous code succesfully triggered a cheat
                }
                // else: check if the key-press matches the next key-press in the combination
            }
        }
    }

    /// <summary>
    /// Unlock next level for the level that has focus on the world map
    /// </summary>
    void UnlockNextLevel()
    {
        // This only works on the world map with a gamepad-focused element that is not an airport.
        if (GameController.Instance.sceneLoaded != GameController.Scenes.WorldMap)
        {
            return;
        }
        if (PanelsController.Instance.GamepadController.activeElement == null)
        {
            return;
        }
        if (PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapAirport>() != null)
        {
            return;
        }
        int currentLevelCode ;

        // If the focused element is not a level, the cheat falls back to the world map's active
        // level.
        if(PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapLevel>() == null)
        {
            currentLevelCode = WorldMapController.Instance.GetActiveLevel().GetCode();
        }
        else
        {
            currentLevelCode = PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapLevel>().GetCode();
        }

        
        LevelSaveData LSD = GameController.Instance.GetLevelData(currentLevelCode);

        // Turn off mission availability before completing the level, so the forced completion does
        // not leave those missions open.
        for (int i = 0; i < LSD.missions.Count; i++)
        {
            LSD.missions[i].priority.availability = false;
        }
        // All three flags are true, so the level is recorded as fully completed.
        GameController.Instance.CompleteLevel(currentLevelCode, new[] { true, true, true }, true);
        GameController.Instance.DoUnlockNextLevel(currentLevelCode); 
        // Re-initialise the map so the unlocked level shows up straight away.
        WorldMapController.Instance.InitController();
    }
    /// <summary>
    /// The Hearts will increment by ten.
    /// </summary>
    void Get_10_Hearts()
    {
        GameController.Instance.IncrementHearts(10);
        PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
    }

    /// <summary>
    /// Increment the amount of coins by a thousand.
    /// </summary>
    void Get_1000_Coins()
    {
        GameController.Instance.IncrementPlayerCoins(1000);
        PanelsController.Instance.MenuHUD.UpdateCoinLabel();
    }
}
