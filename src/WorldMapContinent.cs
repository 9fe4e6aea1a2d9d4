/*
 * Identifies a map continent by matching its GameObject name against the subCategory names of DB's
 * WorldMapLevel category. From the matched index it derives how many stars the continent needs and
 * whether the player's star count already unlocks it. SetLocked and SetUnlocked can later force
 * the lock state.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapContinent : MonoBehaviour {

    public int ID { get; private set; }
    public string levelName { get; private set; }
    public bool isUnlocked { get; private set; }
    public int requiredStars { get; private set; }

    public WorldMapAirport airport;

	void Awake()
	{
        Init();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Init()
    {
        List<string> levelNames = DB.instance.GetCategory((int)Common.DBCategoryIds.WorldMapLevel).subCategory;

        // Substring match: if several names match, the last one wins; with no match, ID stays 0
        // and levelName stays null.
        for (int i = 0; i < levelNames.Count; i++)
        {
            if (this.gameObject.name.Contains(levelNames[i]))
            {
                levelName = levelNames[i];
                ID = i;
            }
        }

        SetRequiredStars();
        isUnlocked = isUnlockable();
    }

    public void SetLocked()
    {
        isUnlocked = false;
    }

    public void SetUnlocked()
    {
        isUnlocked = true;
    }

    public bool isUnlockable()
    {
        if (GameController.Instance.GetStarCount() < requiredStars)
            return false;
        else
            return true;
    }

    void SetRequiredStars()
    {
        // ID n reads REQUIRED_STARS[n - 1], so ID 2 uses index 1; ID 0, or an ID above the array's
        // length, needs 0 stars.
        if (WorldMapController.REQUIRED_STARS.Length >= ID && ID != 0)
            requiredStars = WorldMapController.REQUIRED_STARS[ID - 1];
        else
            requiredStars = 0;
    }
}
