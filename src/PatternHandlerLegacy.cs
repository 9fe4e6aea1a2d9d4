/*
 * Spawns level patterns and power-up pickups as the run's distance grows. distance is the meter
 * mark for the next spawn; each spawn moves it ahead by the spawned size times
 * ScrollController.distanceToMeter plus a speed-based gap. After each spawn the next pattern type
 * is chosen from growing coin and gap chances, an active power-up pattern or attic mode, and a
 * pattern of that type is then drawn from those at or below the current difficulty by a random
 * priority that rises until the pattern is used. Construction runs Init, and SetActive(true) sets
 * the first spawn mark before Update spawns anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PatternHandlerLegacy : ScrollHandler
{
    public enum PatternVersion
    {
        Both,
        Normal,
        Special
    }


    /// <summary>
    /// One database pattern with its minimum difficulty and its running selection priority.
    /// </summary>
    private class Pattern
    {
        public DBItem item;
        public float difficulty;
        public float priority;
    }

    /// <summary>
    /// Extra distance past half the screen width from the camera x at which patterns are placed.
    /// </summary>
    private const float patternOffset = 8;

    private SerializeLevelController sController;

    private List<StateSwitcher.PowerUps> powerUps;

    private float distance;
    private float difficulty;

    private enum PatternType
    {
        Obstacles,
        Balloon,
        Coin,
        Gaps,
        Attic,
        Boost,
        Boat,
        Surfing,
        Tutorial
    }

    /// <summary>
    /// Type the next SpawnPattern draws from; nullable so it can take powerupPattern directly.
    /// </summary>
    private PatternType? nextPattern;
    private int lastItemCode;

    private Dictionary<PatternType?, List<Pattern>> patterns = new Dictionary<PatternType?, List<Pattern>>();

    float coinPatternChance;
    float gapPatternChance;

    float powerupChance;
    float powerupIncrement;

    PatternType? powerupPattern;

    private Transform mainCameraTransform;

    private bool clearObjects;

    public PatternHandlerLegacy(ScrollController sController)
    {
        scrollController = sController;
        handlerType = ScrollItemType.Pattern;

        Init();
    }

    public override void Init()
    {
        sController = new SerializeLevelController();

        sController.PreloadPatterns();

        distance = 1f;

        difficulty = 1.0f;

        clearObjects = false;

        mainCameraTransform = Camera.main.transform;

        powerupChance = 0;

        //Set first powerup incrementer
        NewPowerUpIncrementer();
        LoadPatterns();
    }

    private void LoadPatterns()
    {
        patterns.Clear();

        List<string> subCategories = DB.instance.GetCategory(1).subCategory;

        // Index 0 of the subcategories is skipped; every other name must match a PatternType, and
        // the same index selects that subcategory's items. A repeated name would make Add throw.
        for (int i = 1; i < subCategories.Count; i++)
        {
            if (!System.Enum.IsDefined(typeof(PatternType), subCategories[i]))
            {
                Debug.LogError(subCategories[i] + " Not found in PatternHandler Enum");
                continue;
            }

            PatternType type = (PatternType)System.Enum.Parse(typeof(PatternType), subCategories[i]);

            patterns.Add(type, new List<Pattern>());

            List<DBItem> subItems = DB.instance.GetCategory(1).getItemsFromSubCategory(i);

            // Each type's list is kept in ascending patternDifficulty order.
            subItems.Sort((t1, t2) => (t1.GetItemType().patternDifficulty.CompareTo(t2.GetItemType().patternDifficulty)));

            PatternVersion patternVersion = PatternVersion.Normal;

            foreach (var item in subItems)
            {
                // Keeps items whose patternVersion equals Normal (1) or Both (0); Special items
                // are left out.
                if (item.GetItemType().patternVersion == (int)patternVersion || item.GetItemType().patternVersion == 0)
                {
                    Pattern newPattern = new Pattern();

                    newPattern.item = item;
                    newPattern.difficulty = newPattern.item.GetItemType().patternDifficulty;
                    // A difficulty of 0 becomes 1, so the pattern is eligible from the first
                    // spawn, when difficulty is 1.
                    if (newPattern.difficulty == 0)
                        newPattern.difficulty = 1;
                    // A random starting priority spreads out the first picks within a type.
                    newPattern.priority = Random.Range(0f, 100f);
                    patterns[type].Add(newPattern);
                }
            }
        }
    }

    private int GetPatternCode()
    {
        if (TutorialController.Instance.IsActive())
        {
            int tutorialPatternCode = 0;

            // While the tutorial supplies a code, that code replaces normal selection entirely.
            if (TutorialController.Instance.GetPatternCode(out tutorialPatternCode))
                return tutorialPatternCode;
        }

        Pattern selected = pickPriorityPattern(nextPattern);

        // Falls back to obstacles when no pattern of the wanted type is easy enough yet.
        if (selected == null)
            selected = pickPriorityPattern(PatternType.Obstacles);

        // Resetting the winner to 0 sends it to the back while the others keep what they gained,
        // so the patterns rotate.
        selected.priority = 0;

        return selected.item.code;
    }

    Pattern pickPriorityPattern(PatternType? type)
    {
        float priority = 0;

        Pattern selected = null;

        foreach (var pattern in patterns[type])
        {
            if (pattern.difficulty <= difficulty)
            {
                // Every eligible pattern gains difficulty times 1 to 5 on each pick, chosen or
                // not: at difficulty 2 a pattern at 50 rises to between 52 and 60. The highest
                // total wins, and null is returned when none is eligible.
                pattern.priority += difficulty * Random.Range(1f, 5f);

                if (pattern.priority > priority)
                {
                    selected = pattern;
                    priority = pattern.priority;
                }
            }
        }

        return selected;
    }

    void SetNextPattern()
    {
        // In attic mode nextPattern stays Attic.
        if (scrollController.useAttic)
            return;

        if (powerupPattern != null)
        {
            nextPattern = powerupPattern;
        }
        else
        {
            // The 0 to 100 roll is compared with two stacked bands: with coin chance 9 and gap
            // chance 6, a roll up to 9 gives Coin, above 9 up to 15 gives Gaps, and anything
            // higher gives Obstacles. The chosen band's chance resets to 0.
            float pattern = Random.Range(0f, 100f);

            if (pattern <= coinPatternChance)
            {
                nextPattern = PatternType.Coin;
                coinPatternChance = 0;
            }
            else if (pattern > coinPatternChance && pattern <= coinPatternChance + gapPatternChance)
            {
                nextPattern = PatternType.Gaps;
                gapPatternChance = 0;
            }
            else
            {
                nextPattern = PatternType.Obstacles;
            }
            // The power-up chance and both band chances grow only on this path, by
            // powerupIncrement, 4 to 5 and 1 to 5 points per call.
            powerupChance += powerupIncrement;

            coinPatternChance += Random.Range(4.0f, 5.0f);
            gapPatternChance += Random.Range(1.0f, 5.0f);
        }
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        if (active)
        {
            // The first spawn comes 2 meters after activation; in attic mode an opening attic
            // pattern spawns at once and pushes the mark back by its length.
            distance = scrollController.GetMetersF() + 2;

            if (scrollController.useAttic)
            {
                nextPattern = PatternType.Attic;
                distance += SpawnAtticBeginPattern() * ScrollController.distanceToMeter;
            }
            else
            {
                nextPattern = PatternType.Obstacles;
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
            default:
                // Magnet and any other power-up have no pattern type, so spawning goes back to
                // obstacles.
                powerupPattern = null;
                break;
        }

        if (powerupPattern != null)
        {
            nextPattern = powerupPattern;
        }
        else
        {
            nextPattern = PatternType.Obstacles;
        }
    }

    public void Shockwave()
    {

    }

    public override void Update()
    {
        if (!isActive || TutorialController.Instance.IsActive())
            return;

        // Nothing spawns here during the tutorial; OutsideScreen spawns tutorial patterns instead.
        if (scrollController.GetMetersF() >= distance)
        {
            if (clearObjects)
            {
                scrollController.ClearType(handlerType);
                clearObjects = false;
            }

            //calculate distance based on game speed - we want time between items to be the same regardless of game speed
            //limiting this so there isn't too much of delay if game speed gets really slow
            float distanceOffset = scrollController.GetMetersF() + (Mathf.Clamp(50 - scrollController.GetScrollSpeed(), 0, 50) / 20f);

            // The gap above is (50 - speed) / 20: speed 10 adds 2 meters, speed 50 or more adds
            // none, and speed 0 adds the most, 2.5. The power-up roll then succeeds with
            // probability powerupChance percent, but never in attic mode.
            if (Random.Range(0.0f, 100.0f) <= powerupChance && !scrollController.useAttic)
            {
                if (powerupPattern == null)
                {
                    // A pickup spawns only when no power-up pattern is set; otherwise the
                    // successful roll just spawns a pattern and powerupChance keeps its value.
                    NewPowerUpIncrementer();

                    distance = distanceOffset + SpawnPowerup() * ScrollController.distanceToMeter;
                }
                else
                    distance = distanceOffset + SpawnPattern() * ScrollController.distanceToMeter;
            }
            else
            {
                distance = distanceOffset + SpawnPattern() * ScrollController.distanceToMeter;
            }


        }

        if (!TutorialController.Instance.IsActive())
            difficulty = Mathf.Clamp(1.0f + (scrollController.GetMeters() / 100.0f), 1.0f, 10);
    }

    //when a pattern scrolls out of screen, it causes more patterns to spawn
    public override void OutsideScreen(ScrollItem item)
    {
        if (TutorialController.Instance.IsActive())
        {
            //we can set the scroll speed lower here so that tutorial items appear faster
            float distanceOffset = scrollController.GetMetersF() + (Mathf.Clamp(50 - scrollController.GetScrollSpeed(), 0, 50) / 10f);
            // With the /10 divisor, speed 10 gives a gap of 4 meters.
            distance = distanceOffset + SpawnPattern() * ScrollController.distanceToMeter;
        }

        // Every item that leaves the screen, whether pattern or pickup, goes back to the asset
        // loader and is unregistered under this handler's type.
        AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);

        scrollController.RemoveScrollItem(handlerType, item);
    }

    private float SpawnAtticBeginPattern()
    {
        int[] patterns = new int[]
        {
            2139,
            2141,
            2142,
            2143
        };

        // Picks one of the four opening codes uniformly; the integer Random.Range leaves out its
        // upper bound.
        int patternCode = patterns[Random.Range(0, patterns.Length)];

        // Spawned 1.5 plus twice the scroll speed past the game offset, at attic height 12.5.
        Vector3 patSpawnPos = new Vector3(scrollController.GetGameOffset() + 1.5f + (scrollController.GetScrollSpeed() * 2.0f), 15f - 2.5f, 0f);
        Vector3 mainCamPos = new Vector3(ScreenInfo.screenWidth * 0.5f + mainCameraTransform.position.x + patternOffset, 0, 0);
        // The gap between this spawn x and the usual pattern spawn x is added to the returned
        // length, so the next spawn mark accounts for it.
        float distanceOffset = patSpawnPos.x - mainCamPos.x;

        GameObject loadThis = sController.Load(patternCode, patSpawnPos);

        float newDistance = DB.instance.GetItem(patternCode).GetItemType().patternSize;
        loadThis.transform.position = patSpawnPos;
        scrollController.AddScrollItem(this, loadThis, newDistance, 0);

        return newDistance + distanceOffset;
    }

    //spawns a new pattern from the resource folder
    public float SpawnPattern()
    {
        int patternCode = GetPatternCode();

        float camera_mid = ScreenInfo.screenWidth;

        float mainCamPosX = mainCameraTransform.position.x;
        // Spawn x is half the screen width past the camera x plus patternOffset; attic mode raises
        // it by 12.5.
        Vector3 patSpawnPos = new Vector3(camera_mid * 0.5f + mainCamPosX + patternOffset, 0, 0);
        if (scrollController.useAttic)
        {
            patSpawnPos += Vector3.up * (15f - 2.5f);
        }
        GameObject loadThis = sController.Load(patternCode, patSpawnPos);

        float distanceOffset = DB.instance.GetItem(patternCode).GetItemType().patternSize;

        loadThis.transform.position = patSpawnPos;
        scrollController.AddScrollItem(this, loadThis, distanceOffset, 0);

        // Runs after the spawn, so each call uses the type chosen by the previous call and picks
        // the type for the next.
        SetNextPattern();

        // Returns the pattern's patternSize; callers scale it by distanceToMeter.
        return distanceOffset;
    }

    private float SpawnPowerup()
    {
        //if array isn't filled, and randomized, fill it with assets and randomize
        if (powerUps == null)
        {
            // Built and shuffled once; the shuffle starts at index 1, so Boost stays at index 0
            // until it is moved.
            powerUps = new List<StateSwitcher.PowerUps>();
            //add all powerups to list (except dpub for now)
            powerUps.Add(StateSwitcher.PowerUps.Boost);
            powerUps.Add(StateSwitcher.PowerUps.Boat);
            powerUps.Add(StateSwitcher.PowerUps.Balloon);
            powerUps.Add(StateSwitcher.PowerUps.Surfing);
            powerUps.Add(StateSwitcher.PowerUps.Magnet);

            //randomize order of list
            for (int i = 1; i < powerUps.Count; i++)
            {
                var temp = powerUps[i];
                int randomIndex = Random.Range(i, powerUps.Count);
                powerUps[i] = powerUps[randomIndex];
                powerUps[randomIndex] = temp;
            }
        }

        //calculate total value of weighted distribution
        int total = 0;
        //distribution is: PU index * PU index. 0,1,4,9,16 etc
        for (int i = 0; i < powerUps.Count; i++)
        {
            // The weights are the index squared: with five power-ups that is 0, 1, 4, 9 and 16,
            // for a total of 30.
            total += i * i;
        }

        //randomly pick powerup to spawn
        int rand = Random.Range(1, total);
        // rand is a whole number from 1 to 29; the running sums 1, 5, 14 and 30 map it to indices
        // 1 to 4, so 10 selects index 3. Index 0 has weight 0 and is never drawn.
        int accumulator = 0;
        StateSwitcher.PowerUps powerupToSpawn = StateSwitcher.PowerUps.Boost;
        for (int i = 0; i < powerUps.Count; i++)
        {
            accumulator += i * i;
            if (accumulator >= rand)
            {
                //found the powerup to spawn
                powerupToSpawn = powerUps[i];
                //move this powerup to the front of the list (so less likely to spawn)
                powerUps.RemoveAt(i);
                // The drawn power-up moves to index 0, with weight 0, so it cannot come twice in a
                // row, and those before it shift up to higher weights.
                powerUps.Insert(0, powerupToSpawn);
                break;
            }
        }

        GameObject powerup = AssetLoaderSDL.Instance.GetAsset(1078);

        float camera_mid = ScreenInfo.screenWidth;

        float mainCamPosX = mainCameraTransform.position.x;
        // Placed 2 units past half the screen width from the camera x, at a random whole height
        // from 1 to 6.
        powerup.transform.position = new Vector3(camera_mid * 0.5f + mainCamPosX + 2.0f, Random.Range(1, 7), 0.0f);
        powerup.GetComponent<Powerup>().SetPower(powerupToSpawn);

        // The power-up roll starts again from 0 once a pickup has spawned.
        powerupChance = 0;

        float distanceOffset = 3;

        scrollController.AddScrollItem(this, powerup, distanceOffset, 0);

        return distanceOffset;
    }

    void NewPowerUpIncrementer()
    {
        // Per-pattern growth of powerupChance: an increment of 4 makes the chance 40 percent after
        // ten patterns.
        powerupIncrement = Random.Range(3f, 5f);
    }

}
