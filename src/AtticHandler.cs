/*
 * Builds and runs a layered scrolling backdrop, set up only for levels whose object map contains
 * code 1005. Init preloads pooled assets and builds a table of sprite variants keyed by
 * "itemName/rendererName". SetActive(true) spawns six layers: four looping layers handed to the
 * scroll controller, and two static layers that this handler moves itself in Update. When a
 * looping piece leaves the screen, SetInfo re-rolls its child sprites before the controller moves
 * it to the end; pieces are released instead if the handler is inactive or the piece does not
 * loop. After deactivation the static pieces are destroyed half a second later.
 */
using System;
using System.Collections.Generic;
using galrerel;
using UnityEngine;

public class AtticHandler : ScrollHandler
{
	public AtticHandler(ScrollController sController)
	{
		this.scrollController = sController;
		this.handlerType = ScrollItemType.Attic;
	}

	public override void Init()
	{
		this.isActive = true;
		// Setup runs once, because lastSprite doubles as the "already set up" flag, and only when
		// the current level's object map has key 1005.
		if (this.lastSprite == null && Utilities.GetAllLevelObjectFromLevel(GameController.Instance.CurrentLevel.code).ContainsKey(1005))
		{
			// Holds one slot for each layer index 0–5 that SpawnAttic passes through SpawnItem
			// into SetInfo.
			this.lastSprite = new Sprite[6];
			this.SeedDicVariations();
			this.staticObjects = new List<GameObject>();
			// SetInfo looks up variant sprites by name in these two pages, trying UpperLevel
			// first.
			SpriteLoader.AddNewPage("UpperLevel");
			SpriteLoader.AddNewPage("UpperLevel2");
		}
	}

	private void SeedDicVariations()
	{
		this.spriteVariations = new Dictionary<System.String, List<System.String>>();
		// The second argument matches the amount SpawnAttic later spawns of each item (7, 7, 7, 8,
		// 1, 4).
		AssetLoaderSDL.Instance.LoadAsset(4001, 7, true);
		AssetLoaderSDL.Instance.LoadAsset(4002, 7, true);
		AssetLoaderSDL.Instance.LoadAsset(4003, 7, true);
		AssetLoaderSDL.Instance.LoadAsset(4004, 8, true);
		AssetLoaderSDL.Instance.LoadAsset(4005, 1, true);
		AssetLoaderSDL.Instance.LoadAsset(4006, 4, true);
		var foreground = new List<System.String>();
		foreground.Add("spr_FrontSide02");
		foreground.Add("spr_FrontSide03");
		foreground.Add("spr_FrontSide04");
		foreground.Add("spr_FrontSide05");
		// Each key must equal a spawned object's name plus "/" plus a child renderer's name;
		// SpawnItem names objects with the same DB item name so SetInfo's lookup matches. Item
		// 4002 has three child groups (Glass, Top, Bottom).
		this.spriteVariations.Add(((DB.instance.GetItem(4001).name + "/") + "Foreground"), foreground);
		var glass = new List<System.String>();
		glass.Add("spr_MidSide01");
		glass.Add("spr_MidSide05");
		glass.Add("spr_MidSide06");
		this.spriteVariations.Add(((DB.instance.GetItem(4002).name + "/") + "Glass"), glass);
		var top = new List<System.String>();
		top.Add("spr_UpperSide02");
		top.Add("spr_UpperSide03");
		top.Add("spr_UpperSide04");
		top.Add("spr_UpperSide05");
		this.spriteVariations.Add(((DB.instance.GetItem(4002).name + "/") + "Top"), top);
		var bottom = new List<System.String>();
		bottom.Add("spr_LowerSide02");
		bottom.Add("spr_LowerSide03");
		bottom.Add("spr_LowerSide04");
		bottom.Add("spr_LowerSide05");
		this.spriteVariations.Add(((DB.instance.GetItem(4002).name + "/") + "Bottom"), bottom);
		var bushes = new List<System.String>();
		bushes.Add("spr_Bushes01");
		bushes.Add("spr_Bushes02");
		bushes.Add("spr_Bushes03");
		this.spriteVariations.Add(((DB.instance.GetItem(4003).name + "/") + "Bushes"), bushes);
		var city = new List<System.String>();
		city.Add("spr_City01");
		city.Add("spr_City02");
		city.Add("spr_City03");
		this.spriteVariations.Add(((DB.instance.GetItem(4004).name + "/") + "City"), city);
	}

	public override void SetActive(System.Boolean active)
	{
		base.SetActive(active);
		if ((active))
		{
			this.SpawnAttic();
		}
		else
		{
			// Deactivation arms a 0.5-second timer; Update destroys the static layers once the
			// handler is inactive and Time.time reaches it.
			this.staticDestroyed = false;
			this.staticDestroyCooldown = (Time.time + 0.5f);
		}
	}

	public override void Update()
	{
		if (!this.isActive)
		{
			// staticDestroyed makes the cleanup run once per deactivation.
			if (!this.staticDestroyed && (Time.time >= this.staticDestroyCooldown))
			{
				this.DestroyStatics();
			}
			return;
		}
		System.Int32 i = 0;
		// Static layers are not registered with the scroll controller, so they are moved here at
		// its speed, scaled by deltaTime to stay frame-rate independent.
		while (i < this.staticObjects.Count)
		{
			this.staticObjects[i].transform.position += Vector3.right * this.scrollController.GetScrollSpeed() * Time.deltaTime;
			i++;
		}
	}

	public override void OutsideScreen(ScrollItem item)
	{
		// While inactive, pieces that scroll off are released rather than recycled.
		if (!this.isActive)
		{
			AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
			this.scrollController.RemoveScrollItem(this.handlerType, item);
			return;
		}
		if (((item.scrollableObject != null) && !item.scrollableObject.loop))
		{
			AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
			this.scrollController.RemoveScrollItem(this.handlerType, item);
			return;
		}
		// Looping pieces get fresh random sprites, then are handed to SetToEnd for reuse.
		this.SetInfo(item.gameObject, item.layer);
		this.scrollController.SetToEnd(this.handlerType, item, 0);
	}

	private void SpawnAttic()
	{
		// Every layer is placed relative to the current game offset. The z values step from -0.25
		// to 41 to order the layers in depth.
		var offset = this.scrollController.GetGameOffset();
		this.SpawnItem(4001, new Vector3((offset - 25f), 11.5f, -0.25f), 1, 0, 7, 0);
		this.SpawnItem(4002, new Vector3((offset - 25f), 9.5f, 5), 2, 0, 7, 1);
		this.SpawnItem(4003, new Vector3((offset - 25f), 13.5f, 15), 2.5f, 0.535f, 7, 2);
		this.SpawnItem(4004, new Vector3((offset - 25f), 15.25f, 25), 3, 0.89f, 8, 3);
		this.SpawnItem(4005, new Vector3((offset + 20f), 19.5f, 40), 6, 0, 1, 4, false);
		this.SpawnItem(4006, new Vector3((offset - 60f), 11.5f, 41), 10, 2, 4, 5, false);
	}

	/// <summary>
	/// Width is 3.15 × scale + extraWidthOffset. For example, scale 2.5 with an extra 0.535 gives
	/// 7.875 + 0.535 = 8.41. Scrollable items are spaced by this width through the scroll
	/// controller; static items use it to lay out copies side by side.
	/// </summary>
	private void SpawnItem(System.Int32 itemCode, Vector3 pos, System.Single scale, System.Single extraWidthOffset, System.Int32 amount, System.Int32 layer, System.Boolean scrollableItem = true)
	{
		var itemName = DB.instance.GetItem(itemCode).name;
		var width = (( 3.15f * scale) + extraWidthOffset);
		if ((scrollableItem))
		{
			var asset = AssetLoaderSDL.Instance.GetAsset(itemCode);
			// The name must be the DB item name so SetInfo can find this object's entries in
			// spriteVariations.
			asset.name = itemName;
			asset.transform.position = pos;
			asset.transform.localScale = (Vector3.one * scale);
			this.SetInfo(asset, layer);
			// The first copy goes through AddScrollItem and the rest through AddScrollItemToEnd,
			// giving amount copies in total. At least one copy is added even when amount is 0 or
			// 1.
			this.scrollController.AddScrollItem(this, asset, width, layer, true, 0f);
			System.Int32 i = 0;
			while (i < (amount - 1))
			{
				asset = AssetLoaderSDL.Instance.GetAsset(itemCode);
				asset.name = itemName;
				asset.transform.position = pos;
				asset.transform.localScale = (Vector3.one * scale);
				this.SetInfo(asset, layer);
				this.scrollController.AddScrollItemToEnd(this, asset, width, layer, 0f);
				i++;
			}
		}
		else
		{
			System.Int32 i = 0;
			while (i < amount)
			{
				var staticAsset = AssetLoaderSDL.Instance.GetAsset(itemCode);
				// Static copies are parented to the scroll controller's parent and tracked in
				// staticObjects, so Update can move them and DestroyStatics can release them.
				staticAsset.transform.parent = this.scrollController.GetParent();
				staticAsset.transform.position = pos;
				staticAsset.transform.localScale = (Vector3.one * scale);
				this.staticObjects.Add(staticAsset);
				// Each copy is placed one width to the right of the last. For item 4006, width =
				// 10 × 3.15 + 2 = 33.5, so its four copies start at offset −60, −26.5, +7 and
				// +40.5.
				pos += Vector3.right * width;
				i++;
			}
		}
	}

	private void DestroyStatics()
	{
		if ((this.staticObjects != null))
		{
			while ((this.staticObjects.Count > 0))
			{
				// Items are released from the front until the list is empty; the emptied list
				// stays for the next spawn.
				AssetLoaderSDL.Instance.RemoveAsset(this.staticObjects[0], true);
				this.staticObjects.RemoveAt(0);
			}
		}
		// The flag is set even when the list was never created, so Update does not retry.
		this.staticDestroyed = true;
	}

	/// <summary>
	/// For each child renderer with a variant list, SetInfo picks a random sprite that differs from
	/// the last one chosen for this layer, so neighbouring copies of a layer do not repeat.
	/// Renderers with no variant list instead get a random spotlight state if they carry an
	/// AtticSpotlight.
	/// </summary>
	private void SetInfo(GameObject obj, System.Int32 layer)
	{
		var renderers = obj.transform.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer renderer in renderers)
		{
			Sprite sprite = null;
			if (this.spriteVariations.ContainsKey(((obj.name + "/") + renderer.name)))
			{
				var variations = this.spriteVariations[((obj.name + "/") + renderer.name)];
				// The loop re-rolls until the pick differs from lastSprite[layer], or takes the
				// first pick if nothing has been chosen yet for this layer. With the three Glass
				// options, a repeat of the previous sprite is rolled again.
				while (true)
				{
					var spriteName = variations[UnityEngine.Random.Range(0, variations.Count)];
					// The sprite is taken from UpperLevel when it exists there; otherwise it is
					// fetched from UpperLevel2.
					sprite = (SpriteLoader.SpriteExists("UpperLevel", spriteName) ? SpriteLoader.GetSprite("UpperLevel", spriteName, false) : SpriteLoader.GetSprite("UpperLevel2", spriteName, false));
					if ((this.lastSprite[layer] == null) || (sprite != this.lastSprite[layer]))
					{
						break;
					}
				}
				renderer.sprite = sprite;
				// This pick becomes the one the next piece on this layer must avoid.
				this.lastSprite[layer] = sprite;
			}
			else
			{
				var spotlight = renderer.gameObject.GetComponent<AtticSpotlight>();
				if ((spotlight != null))
				{
					// The spotlight is switched on when Random.value exceeds 0.5, which is roughly
					// half the time.
					spotlight.EnableSpotlight(((UnityEngine.Random.value > 0.5f)));
				}
			}
		}
	}

	private List<GameObject> staticObjects;

	private Dictionary<System.String, List<System.String>> spriteVariations;

	private Sprite[] lastSprite;

	private System.Single time;

	private System.Boolean staticDestroyed = false;

	private System.Single staticDestroyCooldown = 0;

	private enum AtticTypes
	{
		FG = 1,
		BG = 2,
		Bush = 3,
		City = 4,
		Moon = 5,
		Sky = 6,
	}
}
