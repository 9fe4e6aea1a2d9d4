/*
 * Fills three scrolling crowd rows behind the stage and keeps them going. Init loads an empty gap
 * prefab once, sets each row's height, depth and tint, places the stage as the first row-0 item,
 * then a run of looping crowd groups in every row after the stage. Looping groups move to the end
 * of their row when they leave the screen, while non-looping items such as gaps and fill-in groups
 * are removed. SpawnGap first evens out the row ends with StraightCrowd, then adds an empty item
 * to each row. Update spawns extra figures and foreground scaffolds at random distances measured
 * in meters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CrowdHandler : ScrollHandler
{
    //Size for 1 tile
    private const float tileWidth = 3f;

    /// <summary>
    /// Index into the stage list, chosen on the first SpawnStage and kept for later Init calls; -1
    /// means none has been chosen yet.
    /// </summary>
    int rndStageID = -1;

    private RowInfo[] rowInfo;
    private GameObject empty;
    private int spawnedGaps;

    /// <summary>
    /// Distances in meters, compared with GetMetersF, at which the next cameraGuy asset, extra
    /// spectator and scaffold appear.
    /// </summary>
    float frontCameraGuyTimer = 0f;
    float additionalFolkTimer = 0f;
    float foregroundScaffoldTimer = 0f;

    /// <summary>
    /// False until SpawnCrowd finishes; Update and StraightCrowd do nothing before then, and
    /// SpawnGap adds gaps with AddScrollItem instead of chaining them.
    /// </summary>
    bool crowdSpawned = false;

    public CrowdHandler(ScrollController sController)
    {
        scrollController = sController;
        handlerType = ScrollItemType.Crowd;
    }

    public override void Init()
    {
        // The prefab is loaded once and given a non-looping ScrollableObject, so every gap
        // instantiated from it is removed rather than recycled when it leaves the screen.
        if (empty == null)
        {
            empty = (GameObject)Resources.Load("Misc/Empty");
            if (!empty.GetComponent<ScrollableObject>())
            {
                ScrollableObject scrollable = empty.AddComponent<ScrollableObject>();
                scrollable.loop = false;
            }
        }
        // Order matters: rows must exist before the stage and crowd are placed, and SpawnCrowd
        // starts after the stage's end in row 0.
        SeedRowInfo();
        SpawnStage();

        crowdSpawned = false;
        SpawnCrowd();

        // The first extras come at 5, 2.5 and 3.75 meters.
        frontCameraGuyTimer = 5f;
        additionalFolkTimer = 2.5f;
        foregroundScaffoldTimer = 3.75f;
    }

    private void SeedRowInfo()
    {
        if (rowInfo != null)
            return;

        //We create info for each crowd row
        rowInfo = new RowInfo[3];
        // Rows get heights -0.75, -0.65 and -0.55 and depths -0.2, 0.9 and 2.0, so row 0 is the
        // nearest.
        for (int i = 0; i < rowInfo.Length; i++)
        {
            RowInfo info = new RowInfo();
            //Setting the crowd behind so the face details and walls are properly visible
            info.height = -0.75f + i * 0.1f;//change height according to row
            info.depth = -0.2f + (1.1f * i);//change depth for each row
            info.scale = 1f;
            info.row = i;

            rowInfo[i] = info;
        }

        //Lay background crowd a little bit darker to give more 3d look
        rowInfo[0].color = new Color(1f, 1f, 1f);
        rowInfo[1].color = new Color(0.5f, 0.5f, 0.5f);
        rowInfo[2].color = new Color(0.3f, 0.3f, 0.3f);
    }

    public override void Update()
    {
        if (!isActive || !crowdSpawned)
            return;

        SpecialFolks();
        ForegroundScaffold();
    }

    public override void OutsideScreen(ScrollItem item)
    {
        if (item.scrollableObject != null && !item.scrollableObject.loop)
        {
            AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
            scrollController.RemoveScrollItem(handlerType, item);
            return;
        }

        Crowd crowdScript = item.gameObject.GetComponent<Crowd>();
        if (crowdScript != null)
        {
            // The group is moved, not re-enabled, so its OnEnable is called by hand before reuse.
            crowdScript.OnEnable();
        }
        scrollController.SetToEnd(handlerType, item);
    }

    private void SpecialFolks()
    {
        if (scrollController.GetMetersF() > frontCameraGuyTimer)
        {
            GameObject cameraGuy = AssetLoaderSDL.Instance.GetAsset(1051);
            Transform pos = scrollController.GetLastItemPosition(handlerType, 0).transform;
            // Placed 1.5 after the last row-0 item, 0.3 nearer than row 0 (depth -0.5).
            cameraGuy.transform.position = new Vector3(pos.position.x + 1.5f, pos.position.y, rowInfo[0].depth - 0.3f);
            scrollController.AddMiscItem(cameraGuy, 3f);

            // The next camera figure comes 5 to 10 meters later.
            frontCameraGuyTimer = scrollController.GetMetersF() + Random.Range(5f, 10f);
        }

        if (scrollController.GetMetersF() > additionalFolkTimer)
        {
            GameObject spectator;
            // Integer Random.Range excludes 3, so extras go only to row 1 or row 2.
            int randomRow = Random.Range(1, 3);
            Transform pos = scrollController.GetLastItemPosition(handlerType, randomRow).transform;

            // Half use asset 1052 at row height, about 20% use 1054 raised 1.25, and the rest use
            // 1053 or 1055 raised 0.6; all sit 0.1 behind their row.
            float rnd = Random.value;
            if (rnd <= 0.5f)
            {
                spectator = AssetLoaderSDL.Instance.GetAsset(1052);
                spectator.transform.position = new Vector3(pos.position.x + 1.5f, pos.position.y, rowInfo[randomRow].depth + 0.1f);
            }
            else if (rnd <= 0.7f)
            {
                spectator = AssetLoaderSDL.Instance.GetAsset(1054);
                spectator.transform.position = new Vector3(pos.position.x + 1.5f, pos.position.y + 1.25f, rowInfo[randomRow].depth + 0.1f);
            }
            else
            {
                if (Random.value > 0.5f)
                    spectator = AssetLoaderSDL.Instance.GetAsset(1053);
                else
                    spectator = AssetLoaderSDL.Instance.GetAsset(1055);

                spectator.transform.position = new Vector3(pos.position.x + 1.5f, pos.position.y + 0.6f, rowInfo[randomRow].depth + 0.1f);
            }

            foreach (SpriteRenderer rend in spectator.GetComponentsInChildren<SpriteRenderer>())
            {
                rend.color = rowInfo[randomRow].color;
            }

            // Added only when SpecialCrowd reports no gap; the timer moves on in either case.
            if (!spectator.GetComponent<SpecialCrowd>().CheckForGap())
            {
                scrollController.AddMiscItem(spectator, 3f);
            }

            additionalFolkTimer = scrollController.GetMetersF() + Random.Range(5f, 10f);
        }
    }

    private void ForegroundScaffold()
    {
        if (scrollController.GetMetersF() > foregroundScaffoldTimer)
        {
            GameObject spawnedObj = AssetLoaderSDL.Instance.GetAsset(4034);
            // x is 20 plus the game offset; Random.Range(-2f, -5f) gives a depth between -5 and
            // -2, nearer than row 0 at -0.2.
            spawnedObj.transform.position = new Vector3(20f + scrollController.GetGameOffset(), -1.5f, Random.Range(-2f, -5f));
            scrollController.AddMiscItem(spawnedObj, 1f);
            foregroundScaffoldTimer = scrollController.GetMetersF() + Random.Range(10f, 25f);
        }
    }

    private class RowInfo
    {
        public int row;
        public Color color;
        public float height;
        public float depth;
        public float scale;
    }

    private struct QueueInfo
    {
        /// <summary>
        /// key is an asset id; isRow means the item takes a full four-person group width rather
        /// than one person's; removePersons is how many figures to hide.
        /// </summary>
        public int key;
        public bool isRow;
        public int removePersons;

        public QueueInfo(int key, bool isRow, int removePersons)
        {
            this.key = key;
            this.isRow = isRow;
            this.removePersons = removePersons;
        }
    };

    #region Gaps

    public void SpawnGap(int id, float size = 7.5f)
    {
        StraightCrowd(id);

        // Both timers move forward by the gap's length converted to meters, pushing those spawns
        // past the gap.
        frontCameraGuyTimer += size * ScrollController.distanceToMeter;
        additionalFolkTimer += size * ScrollController.distanceToMeter;

        for (int i = 0; i < 3; i++)
        {
            // One empty item per row, at that row's height and depth, with width size.
            GameObject gap = UnityEngine.Object.Instantiate(empty, new Vector3(0, rowInfo[i].height, rowInfo[i].depth), Quaternion.identity) as GameObject;
            gap.name = "Gap " + id + " " + i;

            if (crowdSpawned)
                scrollController.AddScrollItemToEnd(this, gap, size, i);
            else
                scrollController.AddScrollItem(this, gap, size, i, true);
        }

        spawnedGaps += 1;
    }

    public int GetSpawnedGaps()
    {
        return spawnedGaps;
    }

    #endregion Gaps end

    #region Straight Crowd

    public void StraightCrowd(int id)
    {
        if (!crowdSpawned)
            return;

        // Width of one person: a group holds four people, so 2.4 / 4 = 0.6.
        float[] adjustTileWidth = new float[3] { adjustedTileWidth(0) / 4f, adjustedTileWidth(1) / 4f, adjustedTileWidth(2) / 4f };

        //re-init variables since we dont know how much the crowd has already moved
        float[] posX = new float[3] {
            scrollController.GetLastItemPosition(ScrollItemType.Crowd, 0).transform.position.x,
            scrollController.GetLastItemPosition(ScrollItemType.Crowd, 1).transform.position.x,
            scrollController.GetLastItemPosition(ScrollItemType.Crowd, 2).transform.position.x
        };

        int folksNeeded = 0;
        float distanceP = 0f;//persons difference

        //We go thru all rows on this crowd
        for (int i = 0; i < posX.Length; i++)
        {
            // Row 0 gets people only if it ends behind both other rows. Example: x0 10, x1 11.2,
            // x2 10.6 give ceil(-2) and ceil(-1); the minimum, -2, adds two persons. A result of 0
            // or more skips row 0.
            if (i == 0)//1st row
            {
                //Getting the required amount of people in groups
                folksNeeded = Mathf.Min(Mathf.CeilToInt((posX[0] - posX[1]) / adjustTileWidth[1]), Mathf.CeilToInt((posX[0] - posX[2]) / adjustTileWidth[2]));

                if (folksNeeded >= 0)
                    continue;

                folksNeeded = Mathf.Abs(folksNeeded);
            }
            else
            {
                //Need to calc persons separately since they can be different between rows
                distanceP = (posX[0] - (posX[i] + (0 * i))) / adjustTileWidth[i];
                // Rows 1 and 2 are measured against posX[0], which already holds row 0's new end.
                // A positive count adds people; a negative one hides that many on the row's last
                // group.
                folksNeeded = Mathf.CeilToInt(distanceP);
            }

            if (folksNeeded > 0)
            {
                Queue<QueueInfo> keys = GetRandomPersons(folksNeeded, i);

                while (keys.Count != 0)
                {
                    GameObject crowdObj = AssetLoaderSDL.Instance.GetAsset(keys.Peek().key);

                    SetCrowdInfo(crowdObj, rowInfo[i]);

                    CrowdHands crowdHands = crowdObj.GetComponent<CrowdHands>();
                    if (crowdHands != null)
                        crowdHands.Init(i);

                    crowdObj.transform.localScale = new Vector3(rowInfo[i].scale, rowInfo[i].scale, rowInfo[i].scale);

                    foreach (SpriteRenderer rend in crowdObj.GetComponentsInChildren<SpriteRenderer>())
                    {
                        rend.color = rowInfo[i].color;
                    }

                    // Fill-in groups are non-looping, so OutsideScreen removes them instead of
                    // recycling them.
                    crowdObj.GetComponent<ScrollableObject>().loop = false;
                    int removePersons = keys.Peek().removePersons;

                    RemovePersonsFromGroup(crowdObj, removePersons);

                    float tileWidth = keys.Peek().isRow ? adjustedTileWidth(i) : adjustTileWidth[i];
                    float removeDistance = removePersons * adjustTileWidth[i];

                    // Width is a full group's 2.4 less 0.6 per hidden person: a group with two
                    // people hidden takes 1.2.
                    scrollController.AddScrollItemToEnd(this, crowdObj, tileWidth - removeDistance, i);
                    keys.Dequeue();
                }
            }
            else if(folksNeeded < 0)
            {
                //If we got more distance than tile size we remove empty group
                RemovePersonsFromGroup(scrollController.GetLastItemPosition(ScrollItemType.Crowd, i).gameObject, Mathf.Abs(folksNeeded));
            }

            // Re-read so the later rows compare against this row's new end.
            posX[i] = scrollController.GetLastItemPosition(ScrollItemType.Crowd, i).transform.position.x;
        }
    }
    #endregion Straight Crowd end

    //Spawn stage
    private void SpawnStage()
    {
        // Stages come from DB category 3, subcategory 4.
        List<DBItem> stageList = DB.instance.GetCategory(3).getItemsFromSubCategory(4);

        if (rndStageID == -1)
        {
            //Get rnd stage or current level stage
            if (GameController.Instance.IsEndlessLevel())
            {
                //To refresh stage for next level we need to reset the stageVersion here
                rndStageID = TutorialController.Instance.IsActive() ? 0 : UnityEngine.Random.Range(0, stageList.Count);
            }
            else
            {
                //Or use the current level stage version (If stages where changed after the level was done)
                rndStageID = GameController.Instance.CurrentLevel.GetItemType().stageVersion - 1;
            }
        }

        DBItem stage = stageList[rndStageID];

        if (!AssetLoaderSDL.Instance.AssetLoaded(stage.code))
        {
            AssetLoaderSDL.Instance.LoadAsset(stage.code, 1);
        }

        GameObject stageObj = AssetLoaderSDL.Instance.GetAsset(stage.code);
        stageObj.transform.position = new Vector3(0, 0f, 0.25f);

        // The stage is the first row-0 item, and its width comes from Stage.GetSize.
        scrollController.AddScrollItem(this, stageObj, stageObj.GetComponent<Stage>().GetSize(), 0, true);
    }

    //Sets the position and depth for a crowd item
    private void SetCrowdInfo(GameObject crowd, RowInfo info)
    {
        foreach (SpriteRenderer rend in crowd.GetComponentsInChildren<SpriteRenderer>())
        {
            rend.color = info.color;
        }

        // Every piece starts at x -4 with its row's height, depth and scale; callers shift x
        // afterwards.
        crowd.transform.position = new Vector3(-4f, info.height, info.depth);
        crowd.transform.localScale = new Vector3(info.scale, info.scale, info.scale);
    }

    //Spawn crowd characters
    private void SpawnCrowd()
    {
        // Groups per row: 10, or 12 when GetAdsAway is false.
        float rowLength = 10f;
        if (!GameController.Instance.GetAdsAway())
        {
            rowLength += 2f;
        }

        float[] offset = new float[3] { 0f, 2.75f, 2f };//Different offsets for each row so that gaps wont lign up properly
        
        ScrollItem lastScroll = scrollController.GetLastItemPosition(handlerType, 0);
        // Rows start after the end of the last row-0 item, which is the stage placed in Init, or
        // at 0 if that item has no transform.
        float endOfLastItem = (lastScroll.transform != null) ? lastScroll.transform.position.x + lastScroll.width : 0;

        for (int i = 0; i < rowInfo.Length; i++)
        {
            Queue<QueueInfo> keys = GetRandomCrowdQueue(rowLength, 1, i);

            for (int x = 0; x < rowLength; x++)
            {
                GameObject crowdObj = AssetLoaderSDL.Instance.GetAsset(keys.Peek().key);

                SetCrowdInfo(crowdObj, rowInfo[i]);

                //We compute the start pos by also adding the offset
                crowdObj.transform.position += Vector3.right * (adjustedTileWidth(i) * x + endOfLastItem + offset[i]);

                CrowdHands crowdHands = crowdObj.GetComponent<CrowdHands>();
                if (crowdHands != null)
                    crowdHands.Init(i);

                scrollController.AddScrollItem(this, crowdObj, adjustedTileWidth(i), i, true);
                keys.Dequeue();
            }
        }

        crowdSpawned = true;
    }

    private float adjustedTileWidth(int row)
    {
        // With every row seeded at scale 1, a group is 2.4 wide in each row.
        float tileWidth = 2.4f;

        //Finding the distance for the row (scale list has distance for each row according this handler)
        return tileWidth * rowInfo[row].scale;
    }

    private Queue<QueueInfo> GetRandomCrowdQueue(float rowLength, int amountOfRows, int row)
    {
        List<int> keys = new List<int>();
        int[] persons = new int[2] { 1008, 1009 };
        // Row 0 uses assets 1008 and 1009; the other rows use 1112 and 1113.
        if (row != 0)
        {
            persons = new int[2] { 1112, 1113 };
        }

        float needed = rowLength * amountOfRows;

        for (int i = 0; i < persons.Length; i++)
        {
            // Each id is added while x < needed / 2: 10 gives 5 each and 12 gives 6 each, and an
            // odd count rounds up, so the queue always holds at least as many keys as SpawnCrowd
            // takes.
            for (int x = 0; x < needed / persons.Length; x++)
            {
                keys.Add(persons[i]);
            }
        }

        keys.Shuffle();

        Queue<QueueInfo> queue = new Queue<QueueInfo>();
        foreach (int key in keys)
        {
            queue.Enqueue(new QueueInfo(key, true, 0));
        }
        return queue;
    }

    private Queue<QueueInfo> GetRandomPersons(float personAmount, int row)
    {
        List<int> keys = new List<int>();
        int[] persons = new int[1] { 1008 };
        if (row != 0)
        {
            persons = new int[1] { 1112 };
        }

        // Converts persons into whole groups plus people to hide. Example: 6 persons gives 1.5, so
        // 2 groups and ceil(0.5 * 4) = 2 people to hide.
        personAmount = personAmount / 4f; //4 persons is one row

        float rows = Mathf.Ceil(personAmount);

        int personsToRemove = (rows - personAmount == 0) ? 0 : Mathf.CeilToInt((rows - personAmount) * 4f);

        for (int i = 0; i < rows; i++)
        {
            // Each list holds one id, so Random.Range(0, 0) always gives index 0.
            keys.Add(persons[Random.Range(0, persons.Length - 1)]);
        }

        keys.Shuffle();

        List<QueueInfo> info = new List<QueueInfo>();
        // For a whole number of persons the count to hide is 0 to 3, so only the last group,
        // filled first here, gets hidden people. Reverse restores the order, so in the 6-person
        // example the queue holds a full group and then one with 2 hidden.
        for (int i = keys.Count - 1; i >= 0; i--)
        {
            info.Add(new QueueInfo(keys[i], true, personsToRemove));
            personsToRemove -= Mathf.Min(personsToRemove, 4);
        }

        info.Reverse();

        Queue<QueueInfo> queue = new Queue<QueueInfo>(info);
        return queue;
    }

    private void RemovePersonsFromGroup(GameObject group, int amount)
    {
        // Hides people from Person04 downward: amount 2 hides Person04 and Person03, and the clamp
        // limits it to the four people in a group.
        amount = Mathf.Clamp(amount, 0, 4);
        for (int i = 0; i < amount; i++)
        {
            group.transform.Find("Person0" + (4 - i)).gameObject.SetActive(false);
        }
    }
}
