/*
 * Chooses level patterns, spawns them as scroll items and spaces them by distance in meters.
 * LoadPatterns runs in the constructor and sorts the level's DB patterns into buckets by type.
 * Fixed-position patterns go to Fixed, sorted by index. Powerup subcategories keep their own
 * bucket, and everything else, plus a magnet pattern, goes to Random. Update spawns a pattern
 * whenever the scrolled meters pass distance, then pushes distance beyond the new pattern.
 * SetPowerup and SetNextPattern switch which bucket is drawn from. In endless levels a growing
 * powerupChance occasionally spawns a powerup pattern.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class PatternHandler : ScrollHandler
{
    //Globals
    private enum PatternType
    {
        Fixed, Random, Obstacles, Balloon, Coin, Gaps, Attic, Boost, Boat, Surfing, Tutorial, Stone
    }
    public enum PatternVersion
    {
        Both, Normal, Special
    }

    /// <summary>
    /// Keyed by (int)PatternType. LoadPatterns creates a list for every type, so lookups by type
    /// always find one.
    /// </summary>
    private Dictionary<int, List<Pattern>> patterns = new Dictionary<int, List<Pattern>>();
    /// <summary>
    /// Maps each powerup to the pattern codes containing it. It is filled only while loading
    /// endless patterns.
    /// </summary>
    private Dictionary<StateSwitcher.PowerUps, List<int>> powerupPatternDic  = new Dictionary<StateSwitcher.PowerUps, List<int>>();
    private SerializeLevelController sController;
    private List<DBLevelSerialized> dbPatterns;
    private List<StateSwitcher.PowerUps> powerUps;
    private float distance;
    private float difficulty;
    /// <summary>
    /// A percentage checked against Random.Range(10, 100), so values below 10 never trigger. It
    /// rises by powerupIncrement after each Random pattern and resets when a powerup pattern is
    /// picked.
    /// </summary>
    private float powerupChance;
    private float powerupIncrement;
    private float patternExtraOffset = 0;
    /// <summary>
    /// Counts draws from the Random bucket, and patternIndex points at the next Fixed entry that
    /// counter is waiting for.
    /// </summary>
    private int patternCounter;
    private int patternIndex;
    private PatternType? nextPattern;
    /// <summary>
    /// The bucket of the current powerup, or null when no powerup has its own patterns.
    /// </summary>
    private PatternType? powerupPattern;
    private Transform mainCameraTransform;
    private const float patternOffset = 8.5f;
    /// <summary>
    /// Set once a shortened final pattern is placed for an ending powerup. After that, nothing
    /// spawns until SetPowerup clears it.
    /// </summary>
    private bool waitForPowerupEnd;


    /// <summary>
    /// Seconds after magnetSpawnTime before the magnet flags reset and another magnet may spawn.
    /// </summary>
    private float magnetCooldown = 44;

    private bool magnetSpawned = false;
    private bool magnetRepositioned = false;
    private float magnetHeight;
    private float magnetSpawnTime;


    //Constructor
    public PatternHandler(ScrollController sController)
    {
        scrollController = sController;
        handlerType = ScrollItemType.Pattern;
        this.sController = GameController.Instance.SerializeLevelController;
        // Patterns are built from the current level, so that level must be set before this handler
        // is created.
        LoadPatterns();
    }

    public override void Init()
    {
        distance = 1.0f;
        difficulty = 1.0f;
        patternCounter = 0;
        patternIndex = 0;
        powerupChance = 0.0f;
        NewPowerUpIncrementer();
        magnetSpawned = false;
        magnetRepositioned = false;
        sController.Reset();
        // This per-level spacing is added to the size of every pattern SpawnPattern places.
        patternExtraOffset = GameController.Instance.CurrentLevel.GetItemType().patternOffset;
        mainCameraTransform = Camera.main.transform;
    }

    private void LoadPatterns()
    {
        patterns.Clear();
        powerupPatternDic.Clear();
        foreach (PatternType pType in Enum.GetValues(typeof(PatternType)))
        {
            patterns.Add((int) pType, new List<Pattern>());
        }

        DBItem level = GameController.Instance.CurrentLevel;
        //taking subcategory names from db
        List<string> subCategory = DB.instance.GetCategory(1).subCategory;
        dbPatterns = GetLevelPatterns(level);
        
        foreach (DBLevelSerialized dbPattern in dbPatterns)
        {
            if (dbPattern.patternCode == 0)
            {
                continue;
            }

            Pattern p = new Pattern();
            p.item = DB.instance.GetItem(dbPattern.patternCode);
            p.difficulty = dbPattern.difficulty;

            // Difficulty 0 is treated as 1, so such patterns are eligible from the start.
            if (p.difficulty == 0)
            {
                p.difficulty = 1;
            }

            // A random starting priority from 0 to 100 varies which patterns come first.
            p.priority = Random.Range(0.0f, (100));
            // Zero means the pattern has no fixed slot. A positive index is the Random draw count
            // at which it must appear. Endless powerup patterns carry -1, never match the counter,
            // and are reached only through GetPowerupCode.
            p.index = dbPattern.fixedPosition;
            
            if (p.index == 0)
            {
                PatternType pType =
                    (PatternType) Enum.Parse(typeof(PatternType), subCategory[p.item.subcategory]);
                if (pType == PatternType.Attic || pType == PatternType.Balloon || pType == PatternType.Boat || pType == PatternType.Boost || pType == PatternType.Surfing || pType == PatternType.Tutorial || pType == PatternType.Stone)
                {
                    AddPattern((int) pType, p);
                }
                else
                {
                    AddPattern((int)PatternType.Random, p);
                }
                
            }
            else
            {
                AddPattern((int) PatternType.Fixed, p);
            }
        }
        // The magnet pattern starts at a lower priority (0 to 10) than the others.
        AddPattern((int) PatternType.Random, GetMagnetPattern());
        // Sorted ascending so that pickPriorityPattern can step through Fixed with patternIndex.
        patterns[(int)PatternType.Fixed].Sort((p1, p2) => p1.index.CompareTo(p2.index));
    }

    private Pattern GetMagnetPattern() {
        Pattern magnet = new Pattern();
        magnet.item = DB.instance.GetItem(2452);
        magnet.difficulty = 1;
        magnet.priority = Random.Range(0.0f, (10));
        magnet.index = 0;
        return magnet;
    }

    private void AddPattern(int type, Pattern p)
    {
        patterns[type].Add(p);
    }

    //Helping function for load patterns. Picks either the dbPatterns in the current level or in endless.s
    private List<DBLevelSerialized> GetLevelPatterns(DBItem level)
    {
        List<DBLevelSerialized> list;
        if (GameController.Instance.IsEndlessLevel())
        {
            list = new List<DBLevelSerialized>();

            foreach (DBLevelSerialized pattern in level.GetItemType().levelPatterns)
            {
                if (pattern.patternCode == 0)
                {
                    continue;
                }
                // Duplicate codes are kept once.
                if (list.FindIndex(x => x.patternCode == pattern.patternCode) != -1)
                {
                    continue;
                }

                DBLevelSerialized p = new DBLevelSerialized();
                p.patternCode = pattern.patternCode;
                // -1 marks patterns holding a powerup; ContainsPowerupItem also records them in
                // powerupPatternDic.
                p.fixedPosition = ContainsPowerupItem(pattern.patternCode) ? -1 : 0;
                p.difficulty = 0;
                list.Add(p);
            }

        }
        else
        {
            list = level.GetItemType().levelPatterns;
        }
        return list;
    }

    //Returns true if the serialized pattern has the Powerup serialized component.
    private bool ContainsPowerupItem(int itemCode)
    {
        List<SerializeLevelItem> items = sController.GetLevelSerializeContainer(itemCode).items;
        int index = items.FindIndex(x => x.code == 1078);
        if (index != -1)
        {
            int powerupIndex = items[index].objects.FindIndex(x => x.Key == "Powerup");
            // The first value of the item's "Powerup" entry is read as the powerup kind.
            StateSwitcher.PowerUps powerup =
                (StateSwitcher.PowerUps) items[index].objects[powerupIndex].Value[0];

         if (powerupPatternDic.ContainsKey(powerup))
                powerupPatternDic[powerup].Add(itemCode);
            else
                powerupPatternDic.Add(powerup, new List<int>() { itemCode });
            return true;
        }
        return false;
    }

    //Returns the dbPattern for this level. For endless its the creared version
    public List<DBLevelSerialized> GetPatternList()
    {
        return dbPatterns;
    }

    //Works out the pattern that should spawn next depending on which pattern should spawn. Normal pattern or tutorial pattern
    private int GetPatternCode()
    {
        int tutorialCode;
        if (TutorialController.Instance.IsActive() && TutorialController.Instance.GetPatternCode(out tutorialCode))
        {
            return tutorialCode;
        }
        return pickPriorityPattern(nextPattern, 1);
    }

    //Picks the pattern to spawn
    private int pickPriorityPattern(PatternType? type, int stackSafety)
    {

        // Only Random draws advance the counter. With Fixed indices 3 and 7, the third and seventh
        // Random draws return those fixed patterns instead of a priority pick.
        if (type == PatternType.Random)
        {
            patternCounter++;

            int count = patterns[(int) PatternType.Fixed].Count;

            if (count > 0 && patternIndex < count &&
                patterns[(int) PatternType.Fixed][patternIndex].index == patternCounter)
            {
                patternIndex++;
                return patterns[(int) PatternType.Fixed][patternIndex-1].item.code;
            }
        }

        int pIndex = -1;
        float maxPriority = 0.0f;
        // Patterns harder than the current difficulty are left out.
        List<Pattern> availablePatterns = patterns[(int) type].FindAll(x => x.difficulty <= difficulty);
        for (int i = 0; i < availablePatterns.Count; i++)
        {
            // Every eligible pattern gains difficulty times 1 to 5 on each draw, and the winner
            // drops to 0. Patterns that are passed over keep climbing until they win.
            availablePatterns[i].priority += difficulty*Random.Range(1f,5f);
            if (availablePatterns[i].priority > maxPriority)
            {
                pIndex = i;
                maxPriority = availablePatterns[i].priority;
            }
        }

        // If no pattern is eligible, the Random bucket is tried once (stackSafety 2). A second
        // failure returns 0.
        if (pIndex == -1)
        {
            if (stackSafety >= 2)
            {
                return 0;
            }
            return pickPriorityPattern(PatternType.Random, stackSafety + 1);
        }

        availablePatterns[pIndex].priority = 0;

        return availablePatterns[pIndex].item.code;

    }

    //Depending on the powerups it determines what pattern should spawn next.
    private void SetNextPattern()
    {
        // In attic mode nextPattern stays Attic.
        if (!scrollController.useAttic)
        {
            if (powerupPattern != null)
            {
                nextPattern = powerupPattern;
            }
            else
            {
                nextPattern = PatternType.Random;
                powerupChance += powerupIncrement;
            }
        }
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            
            // The first pattern comes 2 meters past the current position.
            distance = scrollController.GetMetersF() + 2.0f;

            if (scrollController.useAttic)
            {
                nextPattern = PatternType.Attic;
                // The attic start pattern's size and pre-offset are converted to meters, so the
                // next pattern follows it.
                distance += SpawnAtticBeginPattern()*ScrollController.distanceToMeter;
            }
            else
            {
                nextPattern = PatternType.Random;
            }
        }
        
    }

    public void SetPowerup(StateSwitcher.PowerUps powerup)
    {
        switch (powerup)
        {
            case StateSwitcher.PowerUps.Balloon:
                powerupPattern = PatternType.Balloon;
                break;
            case StateSwitcher.PowerUps.Boat:
                powerupPattern = PatternType.Boat;
                break;
            case StateSwitcher.PowerUps.Boost:
                powerupPattern = PatternType.Boost;
                break;
            case StateSwitcher.PowerUps.Surfing:
                powerupPattern = PatternType.Surfing;
                break;

            case StateSwitcher.PowerUps.Stone:
                powerupPattern = PatternType.Stone;
                break;
            // Powerups without their own bucket, such as Magnet, send drawing back to Random.
            default:

                powerupPattern = null; 
                break;
        }

        if (powerupPattern != null)
        {
            nextPattern = powerupPattern;
        }
        else
        {
            nextPattern = PatternType.Random;
        }
        waitForPowerupEnd = false;
    }

    public override void Update()
    {
        if (!isActive || TutorialController.Instance.IsActive())
        {
            return;
        }

        if (scrollController.GetMetersF() >= distance)
        {
            // -1 means no powerup is running.
            float remainingTime = GameController.Instance.stateSwitcher.GetRemainingPowerupTime();
            // The gap after a pattern shrinks as speed rises: speed 30 gives (50 - 30) / 20 = 1
            // meter, and speed 50 or more gives none.
            float newDistance = scrollController.GetMetersF() + Mathf.Clamp((50 - scrollController.GetScrollSpeed()), 0, 50)/20;
            int patternCode = 0;
            if (remainingTime == -1)
            {
                // Without a powerup, patternCode stays 0 unless the endless powerup roll succeeds.
                // SpawnPattern then draws a normal pattern.
                if (GameController.Instance.IsEndlessLevel() && Random.Range(10.0f, 100.0f) <= powerupChance && !scrollController.useAttic)
                {
                    if (powerupPattern == null)
                    {
                        patternCode = GetPowerupCode();
                    }
                }
            }
            else if (!waitForPowerupEnd)
            {
                int pCode = GetPatternCode();
                int patternSize = DB.instance.GetItem(pCode).GetItemType().patternSize;
                // A pattern lasts patternSize / speed seconds. For example, with 1 second left at
                // speed 20, a size-40 candidate needs 2 seconds. It is swapped for one smaller
                // than (1 - 0.25) × 20 = 15.
                if (patternSize / scrollController.GetScrollSpeed() > remainingTime && remainingTime < 1.5f)
                {
                    patternCode = GetPatternOfSize((remainingTime - 0.25f) * scrollController.GetScrollSpeed());
                    waitForPowerupEnd = true;
                }
                else
                {
                    patternCode = pCode;
                }
            }
            else
            {
                // While waiting for the powerup to end, -1 keeps anything from spawning and leaves
                // distance unchanged.
                patternCode = -1;
            }
            if (patternCode != -1)
            {
                distance = newDistance + SpawnPattern(patternCode)*ScrollController.distanceToMeter;
            }
        }

        if (magnetSpawned && !magnetRepositioned)
        {
            magnetRepositioned = RefreshMagnetHeight();
        }

        if (Time.time > (magnetSpawnTime + magnetCooldown))
        {
            ResetMagnet();
        }
        if (!TutorialController.Instance.IsActive())
        {
            // Difficulty is 1 + meters/100, held between 1 and 10. At 400 meters it is 5.
            difficulty = Mathf.Clamp(1 + scrollController.GetMeters()/100, 1, 10);
        }
    }

    private int GetPatternOfSize(float size)
    {
        List<Pattern> patternList = new List<Pattern>();
        // Draws from the current nextPattern bucket and keeps only patterns strictly smaller than
        // size. It picks uniformly among them, or returns -1 if none fit.
        foreach (Pattern p in patterns[(int)nextPattern])
        {
            if (p.item.GetItemType().patternSize < size)
            {
                patternList.Add(p);
            }
        }
        if (patternList.Count > 0)
        {
            return patternList[Random.Range(0, patternList.Count)].item.code;
        }
        else
        {
            return -1;
        }
        
    }

    public void SpawnNewPattern()
    {
        // Zero makes the next Update spawn a pattern at once.
        distance = 0;
    }

	public override void OutsideScreen(ScrollItem item)
	{
        // Update does not spawn during the tutorial, so each pattern leaving the screen triggers
        // the next one, with a gap divided by 10 instead of 20.
        if (TutorialController.Instance.IsActive())
        {
            float newDistance = scrollController.GetMetersF() + Mathf.Clamp((50 - scrollController.GetScrollSpeed()), 0, 50) / 10;
            distance = newDistance + SpawnPattern() * ScrollController.distanceToMeter;
        }
		AssetLoaderSDL.Instance.RemoveAsset(item.gameObject);
		scrollController.RemoveScrollItem(handlerType, item);
	}

    private float SpawnAtticBeginPattern()
    {
        int[] atticStarts = new[] { 2139, 2141, 2142, 2143 };
        // Places one of four start patterns at height 12.5, further ahead as speed rises.
        // preOffset is how far past the normal spawn point it sits. The size plus that offset is
        // returned so the caller's distance covers both.
        int pCode = atticStarts[Random.Range(0, atticStarts.Length)];
        Vector3 newPosition = new Vector3(scrollController.GetGameOffset() + 1.5f +(scrollController.GetScrollSpeed()*2), 12.5f, 0);
        Vector3 worldPosition = new Vector3(ScreenInfo.screenWidth*0.5f + mainCameraTransform.position.x + patternOffset, 0, 0);
        float preOffset = newPosition.x - worldPosition.x;
        float size = DB.instance.GetItem(pCode).GetItemType().patternSize;
        scrollController.AddScrollItem(this, sController.LoadFast(pCode, newPosition), size, 0,
            true, 0);
        return size + preOffset;
    }

    //Spawns a patternCode or a random one depending on the parameter.
    public float SpawnPattern(int _patternCode = 0)
    {
        int pCode = _patternCode == 0 ? GetPatternCode() : _patternCode;

        //if this is the magnet we spawn it differently
        if (pCode == 2452)
        {
            // The magnet pattern only starts the magnet timer when none is active, the game has
            // started and the player has no magnet. Otherwise another pattern is drawn in its
            // place.
            if (!magnetSpawned && GameController.Instance.GetGameStarted() && !GameController.Instance.stateSwitcher.HasMagnet())
            {
                SpawnMagnet();
            }
            else
            {
                //otherwhise gets patterncode, and we continue
               pCode = GetPatternCode();
            }
        }

        // Patterns spawn patternOffset past the right screen edge, raised by 12.5 in attic mode.
        Vector3 position = new Vector3(ScreenInfo.screenWidth*0.5f + mainCameraTransform.position.x + patternOffset, 0, 0);
        if (scrollController.useAttic)
        {
            position += Vector3.up * 12.5f;
        }
        float size = DB.instance.GetItem(pCode).GetItemType().patternSize + patternExtraOffset;
      
        scrollController.AddScrollItem(this, sController.LoadFast(pCode, position), size, 0,
            true, 0);

        // The next bucket is chosen after spawning, so a powerup set by SetPowerup takes effect
        // from the following draw.
        SetNextPattern();
        
        // The size is in scroll units; callers multiply it by distanceToMeter.
        return size;
    }

    //Picks a random powerup code. This method tries to get a random powerup and if it's not available, it picks another one. How far in order the random powerup is in the powerup
    //list defines how easy it is to be picked.
    private int GetPowerupCode()
    {
        // Built once from the powerups that have patterns, then shuffled from index 1 onward, so
        // the first element stays in place.
        if (powerUps == null)
        {
            powerUps = new List<StateSwitcher.PowerUps>();
            StateSwitcher.PowerUps[] values = (StateSwitcher.PowerUps[]) Enum.GetValues(typeof(StateSwitcher.PowerUps));

            for (int i = 0; i < values.Length; i++)
            {
                if (powerupPatternDic.ContainsKey(values[i]))
                {
                    powerUps.Add(values[i]);
                }
            }

            for (int i = 1; i < powerUps.Count; i++)
            {
                StateSwitcher.PowerUps value = powerUps[i];
                int swapIndex = Random.Range(i, powerUps.Count);
                powerUps[i] = powerUps[swapIndex];
                powerUps[swapIndex] = value;
            }
        }


        // Index i has weight i². With three powerups the weights are 0, 1, 4, so randomValue 1
        // picks index 1 and 2 to 4 pick index 2. Index 0 has weight 0 and is never picked. Moving
        // the winner to the front stops it from being picked twice in a row.
        int topValue = 0;
        for (int i = 0; i < powerUps.Count; i++)
        {
            topValue += i * i;
        }
        int randomValue = Random.Range(1, topValue);
        int currentValue = 0;
        StateSwitcher.PowerUps power = StateSwitcher.PowerUps.Boost;
        for (int i = 0; i < powerUps.Count; i++)
        {
            currentValue += i * i;
            if (currentValue >= randomValue)
            {
                power = powerUps[i];

                powerUps.RemoveAt(i);
                powerUps.Insert(0, power);
                break;
            }
        }
        powerupChance = 0.0f;

        // One of that powerup's patterns is chosen uniformly.
        int code = powerupPatternDic[power][Random.Range(0, powerupPatternDic[power].Count)];
        return code;
    }

    private void NewPowerUpIncrementer()
    {
        powerupIncrement = Random.Range(1.0f, 2.5f);
    }

    private void SpawnMagnet()
    {
        magnetSpawned = true;
        magnetRepositioned = false;
        magnetSpawnTime = Time.time;
    }

    private void ResetMagnet()
    {
        magnetSpawned = false;
        magnetRepositioned = false;
    }

    private bool RefreshMagnetHeight()
    {
       bool magnetFounded = false;
        // A new random height from 0 to 6.5 is used on each call. Every active Magnet pickup in
        // the scene is moved there, and Update keeps calling until one is found.
        magnetHeight = Random.Range(0f, 6.5f);
        foreach (Powerup powerup in UnityEngine.Object.FindObjectsOfType<Powerup>())
        {
            if (powerup.gameObject.activeInHierarchy && powerup.GetPower() == StateSwitcher.PowerUps.Magnet)
            {
                powerup.transform.position = new Vector3(powerup.transform.position.x, magnetHeight);
                magnetFounded = true;
            }
        }

        return magnetFounded;
    }

    /// <summary>
    /// One candidate pattern. index is its fixed slot (0 for none, -1 for an endless powerup), and
    /// priority rises with each draw it loses.
    /// </summary>
    private class Pattern
    {
        public DBItem item;
        public float difficulty;
        public float priority;
        public int index;
    }
}
