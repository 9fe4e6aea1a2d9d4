/*
 * Keeps a pool of GameObject instances per item code, built from prefabs loaded through Resources
 * using the DB item type's resourcesPath. prefabDictionary caches each prefab and assetDictionary
 * holds the pooled instances, each marked as free or handed out. LoadLevel loads prefabs and
 * pre-instantiates instances for the current level's patterns and the common items. GetAsset hands
 * out a free instance and instantiates a new one when none is free. RemoveAsset either returns
 * objects to the pool through their DBItemID or deactivates them and queues them for Reset to
 * destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AssetLoaderSDL
{

	/// <summary>
	/// One pooled instance. itemID is null when no DBItemID was added, and inPool is true while the
	/// instance is free to hand out.
	/// </summary>
	class AssetLoaderItem
	{
		public GameObject go;
		public DBItemID itemID;
		public bool inPool;
	}

	/// <summary>
	/// The list position of an entry must equal its DBItemID.arrayIndex, because AddItem finds the
	/// entry to put back in the pool by that index. Reset restores this after dropping entries.
	/// </summary>
	private Dictionary<int, List<AssetLoaderItem>> assetDictionary;
	/// <summary>
	/// Stores the result of Resources.Load even when it is null, so a key here does not guarantee a
	/// usable prefab.
	/// </summary>
	private Dictionary<int, UnityEngine.Object> prefabDictionary;
	
	/// <summary>
	/// Objects that were deactivated rather than pooled, waiting to be destroyed in Reset.
	/// </summary>
	private List<GameObject> removedAssets = new List<GameObject>();
	
	private GameObject assetLoaderParent;

	private bool preloaded = false;

    /// <summary>
    /// Source of DBItemID.assetID. Init sets it to 1, and AddItem raises it by one for each new
    /// pooled instance, whether or not a component was added.
    /// </summary>
    private int idCounter;

	private bool debug = false;
	private bool logWarnings = true;

    /// <summary>
    /// Item codes that LoadLevel keeps loaded and pre-instantiated in every level, whatever the
    /// patterns contain.
    /// </summary>
    private readonly int[] commonItems = new int[] { 1004, 1007, 1008, 1009, 1012, 1051, 1052, 1053, 1054, 1055, 1063, 1073, 1075, 1076, 1077, 1078, 1089, 1091, 1092, 1093, 1094, 1095, 1096, 1101, 1107, 1108, 4007, 4008, 4009, 4010, 4011, 4012, 4013, 4015, 4032, 4016, 4034, 4035, 4036, 1112, 1113 };
	public AssetLoaderSDL()
    {
		prefabDictionary = new Dictionary<int, UnityEngine.Object>();
		assetDictionary = new Dictionary<int, List<AssetLoaderItem>>();
		
		debug = false;
		logWarnings = true;

		// Outside development builds both flags are off, so pool-miss warnings from GetAsset are
		// silent too.
		if (!Debug.isDebugBuild) {
			debug = logWarnings = false;
		}
	}

    static AssetLoaderSDL instance = null;
	public static AssetLoaderSDL Instance
    {
        get
        {
            if (instance == null)
                instance = new AssetLoaderSDL();
            return instance;
        }
        private set {
            instance = value;
        }
    }

	/// <summary>
	/// Only the first call does any work, because assetLoaderParent is set here and checked on
	/// entry.
	/// </summary>
	public void Init()
    {
		if (assetLoaderParent != null)
			return;
		
		assetLoaderParent = new GameObject("AssetLoader");

		idCounter = 1;
		
		LoadLevel ();
	}

	/// <summary>
	/// Destroys the queued removed objects and then compacts every pool list.
	/// </summary>
	public void Reset()
    {
		if (debug ) 
			Debug.Log("AssetLoader.Reset");

		for (int i = 0; i < removedAssets.Count; i++)
        {
			if (debug )
				Debug.Log("AssetLoader.Reset Removing: " + removedAssets[i]);

			UnityEngine.Object.Destroy(removedAssets[i]);
		}
		
		removedAssets.Clear();
		
		foreach ( KeyValuePair<int, List<AssetLoaderItem>> pair in assetDictionary) {
			for(int i = 0; i < pair.Value.Count; i++)
            {
				// A destroyed Unity object compares equal to null, so its entry is dropped. The
				// i-- revisits the entry that shifted into the freed slot.
				if (pair.Value[i].go == null) {

                    pair.Value.RemoveAt(i);
                    i--;
				} else if (pair.Value[i].itemID) {
					// Renumbering the survivors keeps arrayIndex equal to list position. For
					// example, after removing index 1 of three entries, the old index 2 becomes 1.
					pair.Value[i].itemID.arrayIndex = i;
				}
			}
		}
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this must run before any common item's prefab
	/// is cached, and only once.
	/// </summary>
	public void Preload()
    {
		for (int i = 0; i < commonItems.Length; i++)
        {
			prefabDictionary.Add(commonItems[i], Resources.Load(DB.instance.GetItem(commonItems[i]).GetItemType().resourcesPath));
		}		
	}
	
	
	// REALTIME SHIT
	public void LoadLevel()
    {
		// Maps each item code used by the current pattern list to the number of instances to
		// create.
		Dictionary<int, int> itemsInLevel = Utilities.GetAllLevelObjectFromPatternList(GameController.Instance.ScrollController.GetPatternHandler().GetPatternList());
		
		List<int> items = new List<int>(itemsInLevel.Keys);
		
		items.AddRange(commonItems);
		
		List<int> removeItems = new List<int>();
		
		foreach (KeyValuePair<int, UnityEngine.Object> pair in prefabDictionary)
        {
			// Drops cached prefabs that are neither in this level nor common, so
			// UnloadUnusedAssets below can free them. Pooled instances are left in place.
			if (!items.Contains(pair.Key))
				removeItems.Add(pair.Key);
		}
		
		for (int i = 0; i < removeItems.Count; i++)
        {
			prefabDictionary.Remove(removeItems[i]);
		}
		
		
		for (int i = 0; i < commonItems.Length; i++)
        {
			// Each call instantiates preloadAmount more instances, so repeated LoadLevel calls
			// grow the common pools.
			LoadAsset(commonItems[i], DB.instance.GetItem(commonItems[i]).GetItemType().preloadAmount);
		}
		
		foreach (KeyValuePair<int, int> pair in itemsInLevel)
		{
			if (!prefabDictionary.ContainsKey(pair.Key)) {
				prefabDictionary.Add(pair.Key, Resources.Load(DB.instance.GetItem(pair.Key).GetItemType().resourcesPath));
			}
			
			// pair.Value instances are created on top of any that already exist for this code.
			LoadAsset(pair.Key, pair.Value);
		}

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Caches prefabs for LEVELOBJECT and PROP items by loading two Resources folders in bulk
	/// instead of one path at a time.
	/// </summary>
	private void PreLoadAll()
    {
		UnityEngine.Object[] objects = Resources.LoadAll("LevelObjects");
		UnityEngine.Object[] misc = Resources.LoadAll("Misc");
		
		Dictionary<string, UnityEngine.Object> dictionary = new Dictionary<string, UnityEngine.Object>();
		
		// Keys take the form folder/name so they can be matched against resourcesPath. Add throws
		// if two assets in a folder share a name.
		foreach (UnityEngine.Object go in objects)
			dictionary.Add("LevelObjects/" + go.name, go);
		
		foreach (UnityEngine.Object go in misc) {
			dictionary.Add("Misc/" + go.name, go);
		}
		
		foreach (DBItem item in DB.instance.GetCategory(ObjectCategory.LEVELOBJECT).items) {
			if (dictionary.ContainsKey(item.GetItemType().resourcesPath))
				prefabDictionary.Add(item.code, dictionary[item.GetItemType().resourcesPath]);
		}
		foreach (DBItem item in DB.instance.GetCategory(ObjectCategory.PROP).items) {
			if (dictionary.ContainsKey(item.GetItemType().resourcesPath))
				prefabDictionary.Add(item.code, dictionary[item.GetItemType().resourcesPath]);
		}
		
		dictionary.Clear();
		
		Resources.UnloadUnusedAssets();
	}
	
	
	// MEMORY MANAGEMENT
	public void UnloadAll()
    {	
		if (debug) 
			Debug.Log("AssetLoader.UnloadAll");
	
		if (prefabDictionary!=null)
			prefabDictionary.Clear();
		
		if (assetDictionary!=null)
			assetDictionary.Clear();

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Like UnloadAll but keeps the cached prefabs, so later loads skip Resources.Load.
	/// </summary>
	public void Unload()
    {
		if (debug)
			Debug.Log("AssetLoader.Unload");
	
		if (assetDictionary!=null)
			assetDictionary.Clear();

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Instantiates preloadAmount instances for every LEVELOBJECT and PROP item, not just those in
	/// the current level.
	/// </summary>
	private void Load()
    {
		if (debug )
			Debug.Log("AssetLoader.Load");
		
		foreach (DBItem item in DB.instance.GetCategory(ObjectCategory.LEVELOBJECT).items)
        {
			LoadAsset(item.code, item.GetItemType().preloadAmount);
		}
		
		foreach (DBItem item in DB.instance.GetCategory(ObjectCategory.PROP).items)
        {
			LoadAsset(item.code, item.GetItemType().preloadAmount);
		}
	}
	
	
	// GENERAL ASSET HANDLING

	public bool AssetLoaded(int itemCode)
    {
		// True once a prefab entry exists for the code, even if its value is null. It does not
		// mean a free instance is available.
		return prefabDictionary.ContainsKey(itemCode);
	}

	public void LoadAsset(int itemCode, int amount, bool addDBItemID = true)
    {
		if (debug)
			Debug.Log("AssetLoader.LoadAsset " + itemCode + " - " + amount);

		// Items without a resource path are skipped, with an error logged only in debug.
		if (DB.instance.GetItem(itemCode).GetItemType().resourcesPath == null) {
			if (debug)
				Debug.LogError("No resource path for item: " + DB.instance.GetItem(itemCode).name);
			return;
		}

		LoadItem(itemCode, amount, addDBItemID);
	}

	public void RemoveAsset(GameObject asset, bool reuse = true)
    {
		if (asset == null)
			return;

		// Passing true also finds DBItemID components on inactive children.
		DBItemID[] itemIDs = asset.GetComponentsInChildren<DBItemID>(true);

		// Without any DBItemID the object cannot be pooled, so RemoveDBAsset takes its
		// deactivate-and-queue path.
		if (itemIDs.Length == 0) {
			RemoveDBAsset(asset, null, reuse);

			return;
		}

		for (int i = 0; i < itemIDs.Length; i++) {
			RemoveDBAsset(asset, itemIDs[i], reuse);
		}
	}

	/// <summary>
	/// When reuse is set and an itemID exists, the object is detached and put back in the pool.
	/// Otherwise it is deactivated and queued for Reset to destroy.
	/// </summary>
	public void RemoveDBAsset(GameObject asset, DBItemID itemID, bool reuse = true)
    {
		if (debug)
			Debug.Log("AssetLoader.RemoveDBAsset " + asset.name + " - " + reuse);

		bool destroy = true;

		if (reuse && itemID != null) {
			if (itemID.transform.parent != null) {
				itemID.transform.parent = null;

			}

            if (itemID.levelObjects != null) {
                // Unlinks the object from the LevelObjects that held it, so it can be handed out
                // again cleanly.
                itemID.levelObjects.RemoveChild(itemID.gameObject);
                itemID.levelObjects = null;
            }
			
			AddItem(itemID.itemCode, itemID.gameObject, true, itemID);

			// The root stays alive only when it is the pooled object itself. A root that merely
			// contains pooled children is deactivated below.
			if (asset == itemID.gameObject)
				destroy = false;

		} else {
			if (debug)
				Debug.Log("AssetLoader.RemoveDBAsset -> MonoBehaviour.Destroy(" + asset.name + ") - " + reuse);

			// Reaching here with reuse set means itemID was null, so any LevelObjects children are
			// cleared first.
			if (reuse) {
				LevelObjects levelObject = asset.GetComponent<LevelObjects>();
				
				if (levelObject)
					levelObject.DeleteChilds();
			}
			
			asset.SetActive(false);

			destroy = false;
			removedAssets.Add(asset);
        }
		
		if (destroy) {
			if (debug)
				Debug.Log("AssetLoader.RemoveDBAsset -> MonoBehaviour.Destroy RootObj " + asset.name);
				
			asset.SetActive(false);
		}
		
	}

	/// <summary>
	/// Caches the prefab for one code without instantiating anything. Add throws if the code is
	/// already cached.
	/// </summary>
	private void FillPrefabDictionary(int itemCode)
    {
		if (debug)
			Debug.Log("AssetLoader.FillPrefabDictionary " + itemCode);

		if (DB.instance.GetItem(itemCode).GetItemType().resourcesPath == null) {
			if (debug)
				Debug.Log("No Object Resource Path Found: " + DB.instance.GetItem(itemCode).name);

			return;
		}

		UnityEngine.Object prefab = Resources.Load(DB.instance.GetItem(itemCode).GetItemType().resourcesPath);
		
		if (prefab == null && debug)
			Debug.Log("No Object Found In Resources: " + DB.instance.GetItem(itemCode).name);
		
		prefabDictionary.Add(itemCode, prefab);
	}
	
	/// <summary>
	/// Loads and caches the prefab if needed, then instantiates amount copies into the pool, all
	/// marked free.
	/// </summary>
	private void LoadItem(int itemCode, int amount, bool addDBItemID = true)
    {
		UnityEngine.Object prefab;
	
		if (!prefabDictionary.TryGetValue(itemCode, out prefab)) {

			if (debug)
				Debug.Log("AssetLoader.LoadItem: Adding " + itemCode + " -  to prefabdictionary");

			if (DB.instance.GetItem(itemCode).GetItemType().resourcesPath == null) {
				if (debug)
					Debug.Log("No Object Resource Path Found: " + DB.instance.GetItem(itemCode).name);
				return;
			}

			prefab = Resources.Load(DB.instance.GetItem(itemCode).GetItemType().resourcesPath);
			
			if (prefab == null && debug)
				Debug.Log("No Object Found In Resources: " + DB.instance.GetItem(itemCode).name);

			prefabDictionary.Add(itemCode, prefab);
		}
		
    	for (int i = 0; i < amount; i++) {
    		if (prefab == null)
    			UnityEngine.Debug.Log(itemCode);
    			
			// Instantiate's result is cast with as, so a prefab that is not a GameObject yields
			// null here.
			AddItem(itemCode, UnityEngine.Object.Instantiate(prefab) as GameObject, addDBItemID);	
		}	
	}

	/// <summary>
	/// On a miss, LoadItem adds one new free instance, and the second GetAvailableItem call takes
	/// it. For example, with three instances all in use, a fourth is created and returned.
	/// </summary>
	public GameObject GetAsset(int itemCode)
    {
		if (debug)
            Debug.Log("AssetLoader.GetItem " + itemCode);

		GameObject go = null;

		if (!assetDictionary.ContainsKey(itemCode)) {
			if (debug || logWarnings) {
				Debug.LogWarning("Item " + itemCode + " Not Preloaded");
			}
			
			LoadItem(itemCode, 1);
		} else if (!GetAvailableItem(itemCode, out go)) {

			if (debug || logWarnings) {
				Debug.LogWarning("Item " + itemCode + " ( " + DB.instance.GetItem(itemCode).name + " )  Not Available - Instantiate realtime");
			}
			
			LoadItem(itemCode, 1);
		}
		
		if (go == null) {
			GetAvailableItem(itemCode, out go);
		}

		return go;
	}

	private bool GetAvailableItem(int itemCode, out GameObject go)
    {
		// Takes the first free entry. The code must already have a list, or the indexer throws
		// KeyNotFoundException.
		AssetLoaderItem item = assetDictionary[itemCode].Find(x => (x.inPool == true));

		if (item != null) {
			item.inPool = false;
			
			go = item.go;

			if (!go)
				Debug.Log(itemCode);
			
			go.SetActive(true);
			
			return true;
		}
		
		go = null;
		
		return false;
	}

	/// <summary>
	/// Adds a new instance to the pool, or, when the object already carries a DBItemID, marks its
	/// existing entry free again.
	/// </summary>
	private void AddItem(int itemCode, GameObject asset, bool addDBItemID, DBItemID itemID = null)
    {
		if (debug )
			Debug.Log("AssetLoader.AddItem " + itemCode + " - " + asset);
		
		if (!assetDictionary.ContainsKey(itemCode)) {
			assetDictionary.Add(itemCode, new List<AssetLoaderItem>());
		}

		if (!itemID)
			itemID = asset.GetComponent<DBItemID>();

		if (itemID == null) {
			DBItemID newItemID = null;

			if (addDBItemID) {
				newItemID = asset.AddComponent<DBItemID>();
				newItemID.itemCode = itemCode;
				newItemID.assetID = idCounter;
			}

			AssetLoaderItem item = new AssetLoaderItem();

			item.inPool = true;
			item.itemID = newItemID;
			item.go = asset;

			if (item.itemID)
				item.itemID.arrayIndex = assetDictionary[itemCode].Count;

			assetDictionary[itemCode].Add(item);

			idCounter++;
		
			// Moves the new instance to x = -100, keeping its y and z.
			asset.transform.position = new Vector3(-100, asset.transform.position.y, asset.transform.position.z);
		} else {
			// Relies on arrayIndex matching list position, which Reset maintains.
			assetDictionary[itemCode][itemID.arrayIndex].inPool = true;
			asset.SetActive(false);
		}
	}
}
