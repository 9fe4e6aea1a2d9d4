/*
 * Builds and maintains the scroll lists of a character customization shop, where each entry is a
 * prefab instance assembled from an item's sprite parts. Derived panels register their grids and
 * seed per-gender lists of item codes, then SpawnItems instantiates the entries through AddItem.
 * SetItemInfo restyles an entry according to its saved shop status and whether it is equipped.
 * Randomize and SwitchGender write new values to GameController and mirror them on shopPlayer.
 * Initialize must run first, because it creates every collection, material and offset table the
 * other methods use.
 */
using UnityEngine;
using galrerel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class Panel_CustomizationBase : Panel
{
	#region consts
	/// <summary>
	/// Background sprite names for an entry's ItemBox, chosen by SetItemInfo from the item's shop
	/// status and equipped state.
	/// </summary>
	protected const string BuyBox = "spr_BoxBaseSale01";
	protected const string EquipBox = "spr_BoxBaseEquipped01";
	protected const string UnequipBox = "spr_BoxBaseBought01";
	protected const string LockedBox = "spr_BoxBaseSale01";
	
	/// <summary>
	/// Sprite names for the optional ItemBox/PriceBox child: yellow when equipped, green when
	/// buyable or owned, grey when locked.
	/// </summary>
	protected const string YellowCounter = "spr_BoxEquipped01";
	protected const string GreenCounter = "spr_BoxBought01";
	protected const string GreyCounter = "spr_BoxSale01";
	#endregion

	#region attributes
	// structs
	protected struct SpawnedItem
	{
		/// <summary>
		/// Pairs an instantiated scroll entry with its database item, so that SwitchItems can both
		/// toggle the entry and re-run SetItemInfo on it.
		/// </summary>
		public GameObject go;
		public DBItem item;
		
		public SpawnedItem(GameObject go, DBItem item)
		{
			this.go = go;
			this.item = item;
		}
	}
	
	// dictionaries
	protected Dictionary<PlayerGender, List<GenderDicItem>> itemDictionary;
	/// <summary>
	/// Read by SwitchItems(gender, active); Initialize gives it one empty list per gender.
	/// </summary>
	protected Dictionary<PlayerGender, List<SpawnedItem>> spawnedItemsDictionary;
	/// <summary>
	/// Spawned entries grouped by category and then by gender, filled by SpawnItems and read by
	/// SwitchItems(parent, gender, active).
	/// </summary>
	protected Dictionary<Category, Dictionary<PlayerGender, List<SpawnedItem>>> categories;
	protected Dictionary<Category, PlayerGender> categoryGender;
	/// <summary>
	/// Extra local-position corrections for sprite parts, keyed either by item code or by code * 10
	/// + part index (see AddItem).
	/// </summary>
	private Dictionary<int, Vector3> itemOffset;
	/// <summary>
	/// Grids added through RegisterScrollView; SetAllInfo and ResetGrid walk this list.
	/// </summary>
	private List<Transform> scrollViews;

	public PlayerCustomization shopPlayer;

	protected bool initialized = false;
	
	/// <summary>
	/// A pending spawn request stored per gender by SeedDictionary: the prefab, the grid it goes
	/// under and its database item. The name of the parent's parent later selects the category.
	/// </summary>
	protected class GenderDicItem
	{
		public Transform parent;
		public UnityEngine.Object item;
		public DBItem dbItem;
		
		public GenderDicItem(Transform p, UnityEngine.Object o, DBItem db)
		{
			parent = p;
			item = o;
			dbItem = db;
		}
	}
	
	public enum Category { Hats, Hairs, Faces, Cloths, Pants };
	
	protected UnityEngine.Object FacesObj;
	protected UnityEngine.Object HairObj;
	protected UnityEngine.Object HatsObj;
	protected UnityEngine.Object ShirtObj;
	protected UnityEngine.Object PantsObj;

	
	/// <summary>
	/// Added to the y value of most hat entries in SetItemOffset, so 3001 ends up at -14.08 + 22 =
	/// 7.92.
	/// </summary>
	private float offset = 22f;
	
	[SerializeField]
	private Shader shader_greyscale, shader_colored;
	private Material greyscaleMat;
	private Material colorMat;
	#endregion







	#region methods
	
	/// <summary>
	/// The initialized guard matters because SetItemOffset uses Dictionary.Add, which would throw
	/// on duplicate keys if the tables were filled a second time.
	/// </summary>
	protected virtual void Initialize()
	{
		if (!initialized)
		{
			spawnedItemsDictionary = new Dictionary<PlayerGender, List<SpawnedItem>>();
			itemDictionary = new Dictionary<PlayerGender, List<GenderDicItem>>();
			categories = new Dictionary<Category, Dictionary<PlayerGender, List<SpawnedItem>>> ();
			
			// Creating an empty list for every gender and category up front lets SeedDictionary
			// and SwitchItems index these dictionaries directly without checking for keys.
			foreach (PlayerGender pg in Enum.GetValues(typeof(PlayerGender)))
			{
				spawnedItemsDictionary.Add (pg, new List<SpawnedItem>());
				itemDictionary.Add (pg, new List<GenderDicItem>());
			}
			foreach (Category c in Enum.GetValues(typeof(Category)))
			{
				categories.Add (c, new Dictionary<PlayerGender, List<SpawnedItem>>());
			}
			
			itemOffset = new Dictionary<int, Vector3>();
			scrollViews = new List<Transform>();
			
			// One material per shader, shared by every sprite that SetDesaturation touches.
			greyscaleMat = new Material(shader_greyscale);
			colorMat = new Material(shader_colored);
			
			LoadObjects();
			
			SetItemOffset();
			initialized = true;
		}
	}
	
	/// <summary>
	/// Loads the entry prefab for each category from Resources; derived panels pass these objects
	/// to SeedDictionary.
	/// </summary>
	private void LoadObjects()
	{
		FacesObj = Resources.Load("Menu/CustomizationFaceItem");
		HairObj = Resources.Load("Menu/CustomizationHairItem");
		HatsObj = Resources.Load("Menu/CustomizationHatItem");
		ShirtObj = Resources.Load("Menu/CustomizationShirtItem");
		PantsObj = Resources.Load("Menu/CustomizationPantsItem");
		
	}

	/// <summary>
	/// Hand-tuned offsets applied in AddItem after the sprite-centred position has been computed.
	/// Five-digit keys are code * 10 + part index, so 30540 targets part 0 of item 3054 and 30541
	/// targets part 1.
	/// </summary>
	private void SetItemOffset()
	{
		// Faces
		itemOffset.Add (3003, new Vector3(-1.5f, 25f)); // Bird
		itemOffset.Add (3029, new Vector3(15.32f, 26.48f)); // Frogger
		itemOffset.Add (3030, new Vector3(0, 18.6f)); // Hamster
		itemOffset.Add (3031, new Vector3(0, -10)); // Monkey
		itemOffset.Add (3032, new Vector3(-1.3f, 21.04f)); // Panda
		itemOffset.Add (3033, new Vector3(-.38f, 32.8f)); // Turtle
		itemOffset.Add (3034, new Vector3(0, 20));
		itemOffset.Add (3035, new Vector3(-1.25f, 18.67f)); // Frau
		itemOffset.Add (3036, new Vector3(0, 21.5f)); // Frau
		itemOffset.Add (3037, new Vector3(-2, 3.6f)); // Oma
		itemOffset.Add (3088, new Vector3(0, 3.4f)); // Python
		itemOffset.Add (3089, new Vector3(1, 27.9f)); // Octopus
		itemOffset.Add (3090, new Vector3(0, 27.2f)); // Wesley
		itemOffset.Add (3101, new Vector3(26.5f, 8)); // Wesley
		itemOffset.Add (3102, new Vector3(-8, 22)); // Wesley
		
		// Hair
		itemOffset.Add (3109, new Vector3(0, 5.04f)); // Elegant
		itemOffset.Add (3110, new Vector3(-.78f, 13.32f)); // Surfer
		itemOffset.Add (3111, new Vector3(0, 9.56f)); // Bun
		itemOffset.Add (3112, new Vector3(-2.82f, 9.85f)); // Dreads
		itemOffset.Add (3113, new Vector3(0, 3.88f)); // Curly
		itemOffset.Add (3114, new Vector3(-1.14f, 12.46f)); // Punk
		itemOffset.Add (3115, new Vector3(-1.28f, 11.42f)); // Braid
		itemOffset.Add (3116, new Vector3(-1.08f, -14.1f)); // Bald
		itemOffset.Add (3117, new Vector3(-2.28f, 22.76f)); // Waving
		itemOffset.Add (30540, new Vector3(46.04f, 10.4f)); // Punk
		itemOffset.Add (30541, new Vector3(-46.04f, 10.4f)); // Punk
		
		itemOffset.Add (31040, new Vector3(50.44f, 12.08f)); // Punk
		itemOffset.Add (31041, new Vector3(-50.44f, 12.08f)); // Punk
		// Clothes
		itemOffset.Add (3040, new Vector3(-.8f, 17.04f)); // Smoking
		itemOffset.Add (3041, new Vector3(-1.5f, 32.14f)); // Black Hoodie
		itemOffset.Add (3077, new Vector3(-1.78f, 16.72f)); // Oma
		itemOffset.Add (3066, new Vector3(0, 16)); // Mechanic
		itemOffset.Add (3067, new Vector3(0, 18)); // Zookeeper
		itemOffset.Add (3068, new Vector3(0, 19)); // Turtle
		itemOffset.Add (3069, new Vector3(0, 20)); // Zookeeper
		itemOffset.Add (3070, new Vector3(0, 27.04f)); // Zookeeper
		itemOffset.Add (3074, new Vector3(-1, 10.6f));
		
		itemOffset.Add (3075, new Vector3(0, -6));
		itemOffset.Add (3076, new Vector3(0, 20));
		itemOffset.Add (3080, new Vector3(-1, -4));
		itemOffset.Add (3081, new Vector3(.48f, 23.9f));
		itemOffset.Add (3082, new Vector3(0, -25));
		itemOffset.Add (3083, new Vector3(0, -11.3f));
		itemOffset.Add (3084, new Vector3(0, 14.9f));
		itemOffset.Add (3071, new Vector3(-2.2f, 6.2f));

		itemOffset.Add (3072, new Vector3(0, 16));
		itemOffset.Add (3073, new Vector3(-1, 15));
		itemOffset.Add (3078, new Vector3(-.82f, 9));
		itemOffset.Add (3085, new Vector3(1.64f, 18.8f));
		itemOffset.Add (3086, new Vector3(0, 14.1f));
		itemOffset.Add (3087, new Vector3(-2, 25.86f));
		itemOffset.Add (3091, new Vector3(-6, 12.78f));
		itemOffset.Add (3092, new Vector3(1, 7.29f));
		itemOffset.Add (30401, new Vector3(3, 46.5f));
		itemOffset.Add (30402, new Vector3(35, 10f));
		
		itemOffset.Add (30403, new Vector3(-46, -45f));
		itemOffset.Add (30404, new Vector3(-50, -40f));
		itemOffset.Add (30691, new Vector3(-2.4f, 6.25f));
		itemOffset.Add (30711, new Vector3(0, 22));
		itemOffset.Add (30801, new Vector3(0, 30.28f));
		
		// Hats
		itemOffset.Add (3001, new Vector3(-3.12f, -14.08f + offset)); // Bird
		itemOffset.Add (3002, new Vector3(-6, 2.5f + offset)); // Frog
		itemOffset.Add (3008, new Vector3(3.04f, -0.74f + offset)); // Hamster
		itemOffset.Add (3009, new Vector3(1.8f, 35 + offset)); // Hamster
		itemOffset.Add (3010, new Vector3(0, 20 + offset)); // Monkey
		itemOffset.Add (3011, new Vector3(.44f, 20.84f + offset)); // Monkey
		itemOffset.Add (3012, new Vector3(14, 21 + offset)); // Panda
		itemOffset.Add (3013, new Vector3(-10, 28 + offset)); // Panda
		itemOffset.Add (3014, new Vector3(0, 22 + offset)); // Turtle
		itemOffset.Add (3015, new Vector3(-6.3f, 19 + offset)); // Frog
		
		itemOffset.Add (3016, new Vector3(0, 27 + offset));
		itemOffset.Add (3018, new Vector3(0, 20 + offset)); // Frau
		itemOffset.Add (3019, new Vector3(-.66f, 15.39f + offset)); // Frau
		itemOffset.Add (3020, new Vector3(0, -1.73f + offset)); // Frau
		itemOffset.Add (3021, new Vector3(1.94f, -21.54f + offset)); // Frau
		itemOffset.Add (3022, new Vector3(0, 18 + offset)); // Opa
		itemOffset.Add (3023, new Vector3(0, 22 + offset)); // Oma
		itemOffset.Add (3024, new Vector3(-1.32f, -9.44f + offset)); // Opa
		itemOffset.Add (3025, new Vector3(-4.24f, 22.84f + offset)); // Opa
		itemOffset.Add (3027, new Vector3(0, -46 + offset)); // Opa

		
		itemOffset.Add (3028, new Vector3(0, 17.6f + offset)); // Opa
		itemOffset.Add (3095, new Vector3(0, 25 + offset)); // Wesley
		itemOffset.Add (3096, new Vector3(-22, 11 + offset)); // Wesley
		itemOffset.Add (3118, new Vector3(5, -16 + offset)); // Wesley
		itemOffset.Add (3119, new Vector3(0, 10 + offset));
		itemOffset.Add (3120, new Vector3(-3.5f, 25 + offset));
		itemOffset.Add (3121, new Vector3(-18, 50 + offset));
		itemOffset.Add (30011, new Vector3(2.48f, 31.08f));
		itemOffset.Add (30021, new Vector3(4.97f, 14.74f));
		itemOffset.Add (30091, new Vector3(0, -17));
		
		itemOffset.Add (30121, new Vector3(0, -7.92f));
		itemOffset.Add (30131, new Vector3(0, -5.72f));
		itemOffset.Add (30151, new Vector3(-2.99f, -.64f));
		itemOffset.Add (30161, new Vector3(0, -7.56f));
		itemOffset.Add (30181, new Vector3(-19, 1));
		itemOffset.Add (30191, new Vector3(0, 5.32f));
		itemOffset.Add (30201, new Vector3(1.92f, 19.62f));
		itemOffset.Add (30211, new Vector3(-1.9f, 42.27f));
		itemOffset.Add (30221, new Vector3(0, 23.5f));
		itemOffset.Add (30231, new Vector3(0, 3.42f));
		
		itemOffset.Add (30261, new Vector3(1, 24.16f));
		itemOffset.Add (30271, new Vector3(-3.35f, 72.55f));
		itemOffset.Add (31181, new Vector3(0, 40f));
		itemOffset.Add (31191, new Vector3(0, 45f));
		itemOffset.Add (31201, new Vector3(0, -5f));
		itemOffset.Add (31211, new Vector3(15, -75f));
	}


















	/// <summary>
	/// Refreshes every registered grid; Randomize calls this so that the equipped and unequipped
	/// states follow the new set.
	/// </summary>
	protected virtual void SetAllInfo()
	{
		for (int i = 0; i < scrollViews.Count; i++)
		{
			SetCategoryInfo (scrollViews[i]);
		}
	}


	/// <summary>
	/// Each child must carry a CustomizationItem; AddItem sets its itemCode, which is looked up
	/// again in DB here.
	/// </summary>
	protected void SetCategoryInfo(Transform view)
	{
		foreach (Transform child in view)
		{
			int code = child.GetComponent<CustomizationItem>().itemCode;
			SetItemInfo (child.gameObject, DB.instance.GetItem (code));
		}
	}
	
	/// <summary>
	/// Picks one of three looks from the saved shop record. Status 1 or 2 shows the price, with 1
	/// also flagging the entry as new. Status 3 shows an equip or unequip label. A missing record
	/// or any other status shows the locked look with greyscale sprites.
	/// </summary>
	protected void SetItemInfo(GameObject scrollItem, DBItem dbItem)
	{
		string priceText;
		bool isNewItem = false;
		
		// get shop item
		ShoppedItemClass shoppedItem = GameController.Instance.GetShoppedItems().Find(x => x.code == dbItem.code);
		// Only buyable entries keep the coin icon visible; the owned and locked branches hide it.
		if (shoppedItem != null && (shoppedItem.status == 1 || shoppedItem.status == 2))
		{
			SetMaterial (dbItem, scrollItem, false);

			priceText = dbItem.GetItemType().price.ToString();
			isNewItem = shoppedItem.status == 1; // newly unlocked
			
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = BuyBox;
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
			
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = false;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = true;
			if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
				scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = GreenCounter;
		}
		// not locked and no other more specific ones
		else if (shoppedItem != null && shoppedItem.status == 3)
		{
			SetMaterial (dbItem, scrollItem, false);
			
			// Equipped entries get a larger box (342x346 instead of 300x306) and a higher price
			// anchor (54 instead of 34), but their Price position is not reset the way the other
			// two branches reset it.
			if(IsEquiped(dbItem.code))
			{
				// For the same subcategory set that AddItem leaves unpositioned, an equipped entry
				// reads T_EQUIPPED rather than offering T_UNEQUIP.
				if (dbItem.subcategory != 5 && dbItem.subcategory != 7 && dbItem.subcategory != 8 && dbItem.subcategory != 10)
					priceText = Language.Get("T_UNEQUIP");
				else
					priceText = Language.Get("T_EQUIPPED");
				
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = EquipBox;
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(342, 346);
				scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute_wrapper = 54;
				if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
					scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = YellowCounter;
			}
			else
			{
				priceText = Language.Get("T_EQUIP");
				
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = UnequipBox;
				scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
				scrollItem.transform.FindChild("Price").transform.localPosition = new Vector3(0, -89, 0);
				scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute_wrapper = 34;
				if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
					scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = GreenCounter;
			}
			
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = false;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = false;
		}
		else
		{
			priceText = Language.Get("T_LOCKED");
			
			SetMaterial (dbItem, scrollItem, true);
			
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().spriteName = LockedBox;
			scrollItem.transform.FindChild("ItemBox").GetComponent<UISprite>().SetDimensions(300, 306);
			scrollItem.transform.FindChild("Price").transform.localPosition = new Vector3(0, -89, 0);
			scrollItem.transform.FindChild("Price").GetComponent<UILabel>().bottomAnchor.absolute_wrapper = 34;
			
			scrollItem.transform.FindChild("Locked").GetComponent<UISprite>().enabled = true;
			if (scrollItem.transform.FindChild("spr_Coin") != null)
				scrollItem.transform.FindChild("spr_Coin").GetComponent<UISprite>().enabled = false;
			if (scrollItem.transform.FindChild("ItemBox/PriceBox") != null)
				scrollItem.transform.FindChild("ItemBox/PriceBox").GetComponent<UISprite>().spriteName = GreyCounter;
		}
		
		// priceText is assigned in every branch above, so the label always gets either a price or
		// a localized state.
		scrollItem.transform.Find("Price").GetComponent<UILabel>().text = priceText;
		scrollItem.transform.Find ("NewUnlocked").GetComponent <NewUnlockedIndicator>().Show (isNewItem , isNewItem);
		
		// In the adjusted menu the entry's scale is forced back to one after each refresh.
		if (GameController.Instance.UseAdjustedMenu())
			scrollItem.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Finds each sprite part through the same naming rule AddItem uses (the part type of the first
	/// customizable applied to every sprite name), then greys or colours it together with the
	/// Locked overlay.
	/// </summary>
	private void SetMaterial(DBItem dbItem, GameObject scrollItem, bool desaturated)
	{
		List<CustomizableSerialized> cs = dbItem.GetItemType().customizables;
		
		foreach (CustomizableSerialized customizable in cs)
		{
			if (customizable.spriteName == null || customizable.spriteName.Length < 2)
				continue;
			SetDesaturation(scrollItem.transform.Find (GetAddItemName ((Customizable)cs[0].customizableType, customizable.spriteName)), desaturated);
		}
		SetDesaturation(scrollItem.transform.Find("Locked"), desaturated);
	}
	
	/// <summary>
	/// Missing children or children without a UI2DSprite are ignored. The material and shader are
	/// swapped only when the shader differs, which avoids reassigning on every refresh.
	/// </summary>
	private void SetDesaturation(Transform trans, bool desaturated)
	{
		if (trans != null)
		{
			UI2DSprite sprite = trans.GetComponent<UI2DSprite> ();
			if (sprite != null)
			{
				if (desaturated)
				{
					if (sprite.shader != shader_greyscale)
					{
						sprite.material = greyscaleMat;
						sprite.shader = shader_greyscale;
					}
				}
				else
				{
					if (sprite.shader != shader_colored)
					{
						sprite.material = colorMat;
						sprite.shader = shader_colored;
					}
				}
			}
		}
	}
	
	

	/// <summary>
	/// Maps a grid's object name to a category; any unmatched name falls back to Hats. Note that
	/// "Hair" maps to Hairs.
	/// </summary>
	protected Category GetCategory(string name)
	{
		Category cat = Category.Hats;
		switch (name)
		{
		case "Hats":
			cat = Category.Hats;
			break;
		case "Hair":
			cat = Category.Hairs;
			break;
		case "Faces":
			cat = Category.Faces;
			break;
		case "Cloths":
			cat = Category.Cloths;
			break;
		case "Pants":
			cat = Category.Pants;
			break;
		}
		return cat;
	}
	
	/// <summary>
	/// Same name mapping as GetCategory but to GameController.ItemType; "Cloths" maps to Shirts and
	/// unknown names default to Hats. SpawnItems uses the result as an index into buyableDict.
	/// </summary>
	protected GameController.ItemType GetItemType(string name)
	{
		GameController.ItemType cat = GameController.ItemType.Hats;
		switch (name)
		{
		case "Hats":
			cat = GameController.ItemType.Hats;
			break;
		case "Hair":
			cat = GameController.ItemType.Hair;
			break;
		case "Faces":
			cat = GameController.ItemType.Faces;
			break;
		case "Cloths":
			cat = GameController.ItemType.Shirts;
			break;
		case "Pants":
			cat = GameController.ItemType.Pants;
			break;
		}
		return cat;
	}
	

	
	/// <summary>
	/// Needs scrollViews from Initialize. In the adjusted menu each grid's cells shrink by 50 in
	/// both directions and the grid is flagged to lay out again.
	/// </summary>
	protected void RegisterScrollView(Transform scrollView)
	{
		scrollViews.Add(scrollView);
		if (GameController.Instance.UseAdjustedMenu())
		{
			UIGrid grid = scrollView.GetComponent<UIGrid>();
			grid.cellWidth -= 50;
			grid.cellHeight -= 50;
			
			grid.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Linear scan of the current customization values, which include slot 0 (read as the gender by
	/// SwitchGender); null or empty arrays count as not equipped.
	/// </summary>
	protected bool IsEquiped(int itemCode)
	{
		int[] curCustValues = GameController.Instance.GetCustomizationValues();
		
		if (curCustValues == null ||curCustValues.Length == 0)
			return false;
		
		foreach (int code in curCustValues)
		{
			if (code == itemCode)
			{
				return true;
			}
		}
		return false;
	}
	

	/// <summary>
	/// The category is taken from parent.name here, while SpawnItems files entries under
	/// item.parent.parent.name, so callers pass the grid's parent to reach the same list.
	/// </summary>
	protected void SwitchItems(Transform parent, PlayerGender gender, bool active)
	{
		List<SpawnedItem> items;

		if (categories[GetCategory(parent.name)].TryGetValue(gender, out items))
		{
			for (int i = 0; i < items.Count; i++)
			{
				GameObject item = items[i].go;
				item.SetActive(active);
			}
		}
	}
	
	/// <summary>
	/// Besides toggling, this re-runs SetItemInfo so that entries shown again reflect the current
	/// status.
	/// </summary>
	protected void SwitchItems(PlayerGender gender, bool active)
	{
		foreach (SpawnedItem item in spawnedItemsDictionary[gender])
		{
			item.go.SetActive(active);
			
			SetItemInfo(item.go, item.item);
		}
	}
	
	protected void SeedDictionary(UnityEngine.Object itemObj, Transform parent, int[] items)
	{
		for (int i = 0; i < items.Length; i++)
		{
			SeedDictionary(itemObj, parent, DB.instance.GetItem(items[i]));
		}
	}
	
	/// <summary>
	/// Items whose type has no customizable sprites are dropped; the rest are queued under the
	/// gender stored on their item type.
	/// </summary>
	protected void SeedDictionary(UnityEngine.Object itemObj, Transform parent, DBItem dbItem)
	{
		if (dbItem.GetItemType().customizableSpriteCount == 0) return;

		PlayerGender gender = (PlayerGender)dbItem.GetItemType().gender;
		itemDictionary[gender].Add(new GenderDicItem(parent, itemObj, dbItem));
	}
	
	/// <summary>
	/// For each queued item, the category list is fetched or created, the entry is instantiated and
	/// stored, and its visibility is set. Shop records with status 1 then raise this gender's
	/// buyable counter at the item type's index. The queue is not cleared here, so calling this
	/// twice would spawn duplicates.
	/// </summary>
	protected void SpawnItems(PlayerGender gender, bool active)
	{
		foreach(GenderDicItem item in itemDictionary[gender])
		{
			Dictionary<PlayerGender, List<SpawnedItem>> cat;
			if (!categories.TryGetValue(GetCategory(item.parent.parent.name), out cat))
			{
				cat = new Dictionary<PlayerGender, List<SpawnedItem>>();
				categories[GetCategory(item.parent.parent.name)] = cat;
			}
			
			List<SpawnedItem> items;
			if (!cat.TryGetValue(gender, out items))
			{
				items = new List<SpawnedItem>();
				cat[gender] = items;
			}
			
			GameObject curItem = AddItem(item.item, item.parent, item.dbItem);
			items.Add (new SpawnedItem(curItem, item.dbItem));
			
			// items is the same list already held in cat, so this line re-stores the existing
			// reference.
			categories[GetCategory(item.parent.parent.name)][gender] = items;
			curItem.SetActive(active);
			
			List<ShoppedItemClass> shoppedItems = GameController.Instance.GetSaveDataContainer ().playerSaveData.shoppedItems;
			var myitem = item.dbItem;
			ShoppedItemClass customizationShoppedItem = shoppedItems.Find (x => x.code == myitem.code);
			if (customizationShoppedItem == null)
				continue;
			
			List<int> buyableItems;
			if (customizationShoppedItem.status == 1 &&
			    GameController.Instance.buyableDict.TryGetValue (gender, out buyableItems))
			{
				buyableItems[(int)GetItemType(item.parent.parent.name)] += 1;
			}
		}
	}
	
	/// <summary>
	/// Instantiates the prefab under the grid and fills each named child with its shop sprite,
	/// sizing and positioning it. It then writes the price, item code and subcategory and hooks the
	/// click to Button_SelectItem.
	/// </summary>
	private GameObject AddItem(UnityEngine.Object item, Transform parent, DBItem dbItem)
	{
		GameObject curItem = (GameObject)Instantiate(item);
		curItem.transform.parent = parent;
		curItem.transform.localScale = Vector3.one;
		// Incremented only for customizables that pass the sprite-name check, so the index counts
		// parts with sprites, including those whose child is not found.
		int i = 0; // counter for the unique code of the same items
		
		// set all of the modular parts of the item
		// first element contains the customizable of the item to get the other sprite names
		List<CustomizableSerialized> cs = dbItem.GetItemType().customizables;
		
		foreach (CustomizableSerialized customizable in cs)
		{
			if (customizable.spriteName == null || customizable.spriteName.Length < 2)
				continue;
			
			Transform curChild = curItem.transform.Find(GetAddItemName((Customizable)cs[0].customizableType, customizable.spriteName));
			if (curChild != null)
			{
				UI2DSprite curSprite = curChild.GetComponent<UI2DSprite> ();				
				
				StringBuilder atlasName = new StringBuilder(customizable.spriteName);
				// The atlas sprite name is the sprite name with "Shop_" inserted after its first
				// four characters, looked up in the atlas "Shop" + spritePage.
				atlasName.Insert(4, "Shop_");
				// Fix to set new sprites to beard_2 and mustach_2
				if (customizable.customizableType == 6 &&
				    SpriteLoader.SpriteExists("Shop" + customizable.spritePage, atlasName.ToString() + "_v2"))
				{
					atlasName.Append ("_v2");
				}
				
				Sprite curMySprite = SpriteLoader.GetSprite("Shop" + customizable.spritePage, atlasName.ToString(), false);
				
				// Assigned even when the lookup returns null, which clears the part; sizing and
				// positioning happen only for a found sprite.
				curSprite.sprite2D = curMySprite;
				
				if (curMySprite != null)
				{
					float mySpriteScale = 1f;
					
					// we don't have to set it for glasses and hats
					if (dbItem.subcategory != 5 && dbItem.subcategory != 7 && dbItem.subcategory != 8 && dbItem.subcategory != 10)
					{
						// Converts the sprite's centre, corrected by the widget pivot, into pixel
						// offsets. For a 100 px wide sprite with bounds centre x 0.1 and pivot x
						// 0.5, x is 0.1 and the local x is 10.
						float x = curMySprite.bounds.center.x + curSprite.pivotOffset.x - 0.5f;
						float y = curMySprite.bounds.center.y;
						
						curChild.transform.localPosition = new Vector3(curMySprite.textureRect.width * x * mySpriteScale,
						                                               curMySprite.textureRect.height * y * mySpriteScale,
						                                               0);
						
						// Both the whole-item offset and the per-part offset may apply, and they
						// add up.
						if (itemOffset.ContainsKey(dbItem.code))
						{
							curChild.transform.localPosition += itemOffset[dbItem.code];
						}
						if (itemOffset.ContainsKey(dbItem.code * 10 + i))
						{
							curChild.transform.localPosition += itemOffset[(dbItem.code * 10 + i)];
						}
						
						curSprite.SetDimensions(Mathf.RoundToInt(curMySprite.textureRect.width), Mathf.RoundToInt(curMySprite.textureRect.height));
						
						// set colors for items which change color
						if (dbItem.GetItemType().colorizeSprite)
						{
							curSprite.color = PlayerCustomization.GetSpriteColor((SpriteColor)dbItem.GetItemType().spritecolor);
						}
					}
					else
					{
						curSprite.SetDimensions(Mathf.RoundToInt(curMySprite.textureRect.width), Mathf.RoundToInt(curMySprite.textureRect.height));
					}
				}
			}
			i++;
		}
		
		// get price
		string priceString = dbItem.GetItemType().price.ToString();
		curItem.transform.Find("Price").GetComponent<UILabel>().text = priceString;
		
		// SetCategoryInfo later reads this code back to refresh the entry.
		curItem.GetComponent<CustomizationItem>().itemCode = dbItem.code;
		curItem.GetComponent<CustomizationItem>().subcategory = dbItem.subcategory;
		
		// Button_SelectItem is empty here; derived panels override it to react to clicks.
		UIEventListener.Get(curItem).onClick += Button_SelectItem;
		
		return curItem;
	}
	
	
	/// <summary>
	/// Turns a sprite name into the child object name: all "_f" and "_m" are removed
	/// (case-sensitive, so "_Front" survives), then a trailing variant is cut depending on the part
	/// type. For example, "X_m01_Front" becomes "X01_Front", loses its last 8 characters and gets
	/// "_Front" back, giving "X_Front".
	/// </summary>
	private string GetAddItemName(Customizable customizable, string fullName)
	{
		StringBuilder sb = new StringBuilder (fullName);
		// all
		sb.Replace("_f", string.Empty); //fOR FEMALE STUFF
		sb.Replace("_m", string.Empty);
		
		switch (customizable)
		{
		// Front and back suffixes are kept, while the characters before them are dropped: two, or
		// three when the name contains "Hats". Names without a suffix simply lose those two or
		// three characters.
		case Customizable.HatFront:
			// new naming convention hats /hairfront
			if (fullName.Contains("_Front"))
			{
				string append = string.Empty;
				append = fullName.Substring(fullName.Length - 6, 6);
				if (fullName.Contains("Hats"))
					sb.Remove(sb.Length - 9, 9);
				else
					sb.Remove(sb.Length - 8, 8);
				sb.Append(append);
			}
			else if (fullName.Contains("_Back"))
			{
				string append = string.Empty;
				append = fullName.Substring(fullName.Length - 5, 5);
				if (fullName.Contains("Hats"))
					sb.Remove(sb.Length - 8, 8);
				else
					sb.Remove(sb.Length - 7, 7);
				sb.Append(append);
			}
			else
			{
				if (fullName.Contains ("Hats"))
					sb.Remove(sb.Length - 3, 3);
				else
					sb.Remove(sb.Length - 2, 2);
			}
			break;
		case Customizable.Beard:
			// new naming convention beard!
		case Customizable.Glasses:
		case Customizable.Top:
		case Customizable.Pelvis:
		case Customizable.EarLeft:
		case Customizable.EarRight:
		case Customizable.Nose:
		case Customizable.Wart:
			// These part types only drop the last two characters, for example "Ab01" becomes "Ab".
			sb.Remove(sb.Length - 2, 2);
			break;
		// "_Front0" names other than "_Front01" keep an 8-character tail, and "_Back0" names keep
		// 7 and drop 9; otherwise the same two-character cut as the hat rule applies.
		case Customizable.HairFront:
			if (fullName.Contains("_Front"))
			{
				// fix naming issue!!!
				string append = string.Empty;
				if (fullName.Contains("_Front0") && !fullName.Contains("_Front01"))
				{
					append = fullName.Substring (fullName.Length - 8, 8);
				}
				else
				{
					append = fullName.Substring(fullName.Length - 6, 6);
				}
				
				sb.Remove(sb.Length - 8, 8);
				sb.Append(append);
			}
			else if (fullName.Contains("_Back"))
			{
				string append = string.Empty;
				// fix naming of old haircuts of bad gears 
				if (fullName.Contains("_Back0"))
				{
					append = fullName.Substring(fullName.Length - 7, 7);
					sb.Remove(sb.Length - 9, 9);
				}
				else
				{
					append = fullName.Substring(fullName.Length - 5, 5);
					sb.Remove(sb.Length - 7, 7);
				}
				sb.Append(append);
			}
			else
			{
				sb.Remove(sb.Length - 2, 2);
			}
			break;
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// The grid's own x and y are captured before Reposition and written back afterwards with z
	/// forced to 0, so only the children are rearranged.
	/// </summary>
	protected virtual void ResetGrid()
	{
		foreach (Transform tra in scrollViews)
		{
			Vector2 pos = new Vector2(tra.localPosition.x, tra.localPosition.y);
			tra.GetComponent<UIGrid>().Reposition();
			tra.localPosition = new Vector3(pos.x, pos.y, 0f);
		}
	}
	
	protected virtual void ResetGrid(Transform trans)
	{
		Vector2 pos = new Vector2(trans.localPosition.x, trans.localPosition.y);
		trans.GetComponent<UIGrid>().Reposition();
		trans.localPosition = new Vector3(pos.x, pos.y, 0f);
	}
	
	
	/// <summary>
	/// The old gender is taken as the opposite of the target. Its slots from index 1 are unset
	/// (negative codes by absolute value, skipping -1), then the positive slots of the target
	/// gender are applied with their saved colours.
	/// </summary>
	private void SwitchGenderSprites(PlayerGender gender)
	{
		// unset old sprites
		int oldg;
		if (gender == PlayerGender.Male)
		{
			oldg = 1;
		}
		else
		{
			oldg = 0;
		}
		PlayerGender pgold = (PlayerGender)oldg;
		int[] oldCustValues = GameController.Instance.GetCustomizationValues(pgold);
		for (int i = 1; i < oldCustValues.Length; i++)
		{
			if (oldCustValues[i] != -1)
			{
				shopPlayer.UnsetSprite(Mathf.Abs (oldCustValues[i]));
			}
		}
		
		
		
		int[] custValues = GameController.Instance.GetCustomizationValues(gender);
		for (int i = 1; i < custValues.Length; i++)
		{
			if (custValues[i] > 0)
			{
				shopPlayer.SetSprite(custValues[i], GameController.Instance.GetSpriteColor(custValues[i]));
			}
		}
		
		shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
	}

	/// <summary>
	/// Each randomized entry is saved without the extra flag, then mirrored on the preview. TopSkin
	/// sets the skin colour, a code of -1 clears the slot, other negative codes unset by absolute
	/// value, and the rest set the sprite and update the saved colour record for that code.
	/// </summary>
	public virtual void Randomize()
	{
		AudioController.Instance.PlaySound(SoundClip.Equip);
		var randomSet = PlayerCustomizationRandomizer.Randomize();
		foreach (var item in randomSet)
		{
			GameController.Instance.SetCustomizationValues(item.cust, item.code, false);
			if (item.cust == Customizable.TopSkin)
			{
				shopPlayer.SetSkinColor((SkinColor)item.color);
				GameController.Instance.SetPlayerSkinColor ((SkinColor)item.color);
			}
			else if (item.code == -1)
			{
				shopPlayer.SetSprite(item.cust, null);
			}
			else if (item.code < 0)
			{
				shopPlayer.UnsetSprite(Mathf.Abs (item.code));
			}
			else
			{
				shopPlayer.SetSprite(item.code, item.color);
				CustomizationColors cc = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.Find(x => x.code == item.code);
				cc.color = item.color;
			}
		}
		
		SetAllInfo();
	}
	
	/// <summary>
	/// Slot 0 holds the gender as 0 or 1. Sprites are swapped before SetGender and before the new
	/// value is stored, so that SwitchGenderSprites still reads the old gender's values.
	/// </summary>
	protected virtual void SwitchGender()
	{
		int curGenderValue = GameController.Instance.GetCustomizationValues()[0];
		if (curGenderValue == 0)
		{
			SwitchGenderSprites(PlayerGender.Female);
			shopPlayer.SetGender(PlayerGender.Female);
			GameController.Instance.SetCustomizationValues(0, 1);
		}
		else
		{
			SwitchGenderSprites(PlayerGender.Male);
			shopPlayer.SetGender(PlayerGender.Male);
			GameController.Instance.SetCustomizationValues(0, 0);
		}
	}
	#endregion
	#region ui

	/// <summary>
	/// Routes the panel's back action to the overridable Button_Back, which is empty in this class.
	/// </summary>
	public override void Back()
	{
		Button_Back();
	}
	
	public virtual void Button_Back()
	{
		
	}

	public virtual void Button_SelectItem(GameObject go)
	{
		
	}
	#endregion

	
}
