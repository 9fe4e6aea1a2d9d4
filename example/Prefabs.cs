// The prefabs Resources.Load asks for: blank placeholders carrying the components the code expects of them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Target = MissionInfo.MissionMissInfo.Target;

public static class Prefabs
{
	// The components of the database's level objects, by item code (the others are blank).
	static readonly Dictionary<int, Type[]> levelObjects = new Dictionary<int, Type[]>
	{
		{ 1003, new[] { typeof(CircleCollider2D), typeof(Coin) } },
		{ 1008, new[] { typeof(ScrollableObject), typeof(Crowd) } }, { 1009, new[] { typeof(ScrollableObject), typeof(Crowd) } },
		{ 1112, new[] { typeof(ScrollableObject), typeof(Crowd) } }, { 1113, new[] { typeof(ScrollableObject), typeof(Crowd) } },
		{ 1012, new[] { typeof(ParticleSystem) } },
		{ 1013, new[] { typeof(Spotlight) } }, { 1014, new[] { typeof(Spotlight) } },
		{ 1052, new[] { typeof(SpecialCrowd) } }, { 1053, new[] { typeof(SpecialCrowd) } },
		{ 1054, new[] { typeof(SpecialCrowd) } }, { 1055, new[] { typeof(SpecialCrowd) } },
		{ 1073, new[] { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ShockWave) } },
		{ 1075, new[] { typeof(SpriteRenderer), typeof(ObstacleWarning) } },
		{ 1002, new[] { typeof(ColliderSerializer) } }, { 1090, new[] { typeof(Animator), typeof(ThrowObject) } },
		{ 1078, new[] { typeof(BoxCollider2D), typeof(Powerup) } },
		{ 1100, new[] { typeof(ObstacleVolcano) } },
		{ 4020, new[] { typeof(Stage) } }, { 4030, new[] { typeof(CrowdWaveScript_OtherDevices) } },
		{ 4031, new[] { typeof(PlayerBalloonBundleScript) } },
		{ 4035, new[] { typeof(LevelEndBarrier) } },
		{ 4037, new[] { typeof(Stone) } },
	};

	// The items a thrower throws (ThrowObject's codes) and what dodging each counts as.
	static readonly int[] thrown = { 1089, 1092, 1093, 1094, 1095, 1096, 1107, 1108 };
	static readonly Target[] dodged = { Target.ThrownTomato, Target.ThrownBottle, Target.ThrownBanana, Target.ThrownBowling, Target.ThrownRugby,
		Target.ThrownShoe, Target.ThrownCurl, Target.ThrownIceskate };

	public static void RegisterAll()
	{
		// The reference font with a font per language choice (FontSwitcher.Fonts order).
		Engine.RegisterPrefab("Fonts/SDLFont", go => go.AddComponent<FontSwitcher>().fonts =
			Array.ConvertAll(Enum.GetNames(typeof(FontSwitcher.Fonts)), name => (UnityEngine.Object)new GameObject(name)));
		Engine.RegisterPrefab("Misc/PluginManager", go => go.AddComponent<PluginManager>());
		Engine.RegisterPrefab("Misc/Empty", null);
		Engine.RegisterPrefab("Misc/GUIText", go => go.AddComponent<GUIText>());
		foreach (string part in new[] { "Face", "Hair", "Hat", "Shirt", "Pants" })
			Engine.RegisterPrefab("Menu/Customization" + part + "Item", CustomizationItem);
		Engine.RegisterPrefab("Powerups/Magnet01_Pivot", go => Rings(go.AddComponent<MagnetEffect>(), 3));
		Engine.RegisterPrefab("Powerups/Shield", go => Rings(go.AddComponent<ShieldEffect>(), 2));   // a ring a layer
		Engine.RegisterPrefab("Powerups/InvincibleEffect", go => go.At("", typeof(SpriteRenderer), typeof(InvincibleEffect)));
		foreach (string fx in new[] { "Fx_DoubleJump", "Fx_RunningCloud", "Fx_DeadPyro" })
			Engine.RegisterPrefab("Player/" + fx, null);
		Engine.RegisterPrefab("Player/Fx_Sparks", go => go.AddComponent<ParticleSystem>());   // the surfboard switches its emission
		Engine.RegisterPrefab("LevelObjects/Revive", go => go.At("", typeof(Animator), typeof(AnimationEvents)));   // its clip's event revives the player
		foreach (string path in new[] { "LevelObjects/GuitarSmash", "LevelObjects/BrokenGuitar", "MiniGame/BGStroke" })
			Engine.RegisterPrefab(path, null);
		Engine.RegisterPrefab("LevelObjects/ObstacleBomb", go => go.AddComponent<Rigidbody2D>());
		Sprites();
		foreach (string material in new[] { "Coin_UV 2", "Coin_UV 3", "Frame 1", "Frame 2", "Spotlight", "ColoredSprite", "Desaturate", "Stoneplayer/Lava",
			"ProductPlacement/Terrace/Banner", "ProductPlacement/TerraceHigh/Banner", "ProductPlacement/TerraceLong/Banner" })
			Engine.RegisterAsset("Materials/" + material, new Material((Shader)null));
		foreach (DBCategory category in DB.instance.categories)
			foreach (DBItem item in category.items)
			{
				string path = item.levelObjectType != null ? item.levelObjectType.resourcesPath : null;
				if (string.IsNullOrEmpty(path) || path == "LevelObjects/ObstacleBomb") continue;
				Type[] components;
				levelObjects.TryGetValue(item.code, out components);
				Engine.RegisterPrefab(path, go => LevelObject(go, item.code, components ?? Type.EmptyTypes));
			}
	}

	// The parts the level objects' scripts look up.
	static void LevelObject(GameObject go, int code, Type[] components)
	{
		foreach (Type type in components) go.AddComponent(type);
		if (code == 1003)
		{
			go.At("Pivot/Sprite", typeof(SpriteRenderer));
			go.At("Pivot/CoinPivot/Coin", typeof(MeshRenderer));
		}
		else if (code == 1100)
			go.At("Flame", typeof(Animator), typeof(BoxCollider2D)).tag = "Obstacle_Fire";
		else if (code == 1002)
			go.tag = "Obstacle_Walkable";   // a scaffold: its pattern gives its colliders
		else if (code == 1075)   // a thrower's warning
		{
			go.At("Glow", typeof(SpriteRenderer));
			go.tag = "ObstacleWarning";
		}
		else if (code == 1090)
			go.SetActive(false);   // saved inactive: a copy's OnEnable arms its throw when a pattern takes it from the pool
		else if (Array.IndexOf(thrown, code) >= 0)   // saved inactive, as the thrower: a copy flies from its throw on
		{
			go.At("", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ThrownNonLethal)).GetComponent<ThrownNonLethal>()
				.SetField("hasCircleCollider", true).SetField("target", dodged[Array.IndexOf(thrown, code)]);
			go.At("Explosion").SetActive(false);
			go.tag = "Obstacle_Harmless";
			go.SetActive(false);
		}
		else if (code == 1078)
			foreach (string part in new[] { "Icon", "BubbleIdle", "Gadget", "BubbleBurst" }) go.At(part, typeof(SpriteRenderer));
		else if (go.GetComponent<Crowd>())   // a group of four
			for (int i = 1; i <= 4; i++) go.At("Person0" + i, typeof(SpriteRenderer));
		else if (code == 4035)   // saved inactive: a copy wakes when the level end takes it from the pool
		{
			go.At("FrontSupportFront/Barrier", typeof(SpriteRenderer));
			go.At("FrontSupportBack", typeof(SpriteRenderer));
			go.SetActive(false);
		}
		else if (code == 4030)   // the surfboard's wave: its arms, the people coming up and the debris it throws
		{
			foreach (string part in new[] { "WaveFront", "WaveBack", "Upcomer1", "Upcomer2", "Upcomer3" })
				go.GetComponent<CrowdWaveScript_OtherDevices>().SetField(part, go.At(part).transform);
			for (int i = 1; i <= 6; i++)
				go.GetComponent<CrowdWaveScript_OtherDevices>().SetField("Particle" + i, new GameObject("Debris0" + i, typeof(Rigidbody2D), typeof(throwhandWave)));
		}
		else if (code == 4031)   // twelve balloons, each on its own holder with its rope and sprite
			for (int i = 1; i <= 12; i++)
			{
				GameObject balloon = go.At("Balloon" + i.ToString("00") + "/Balloon", typeof(Rigidbody2D), typeof(BalloonScript));
				balloon.At("Rope", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank("Rope");   // its height gives the rope's scale
				balloon.At("Sprite", typeof(Animator));
			}
		else if (code == 4037)   // the sphere, the stone with its lava and its effect (a tween the stone plays)
		{
			go.At("Sphere/Sphere");
			go.At("Stone/Stone", typeof(SpriteRenderer));
			go.At("Stone/Lava", typeof(MeshRenderer));
			UITweener fx = go.At("Stone/FX", typeof(SpriteRenderer), typeof(TweenAlpha)).GetComponent<TweenAlpha>();
			fx.enabled = false;
			go.GetComponent<Stone>().SetField("StoneFX", fx).SetField("ActivateStoneTweens", new List<UITweener>())
				.SetField("SphereBounceTweens", new List<UITweener>()).SetField("glowCurve", new AnimationCurve());
		}
		else if (code == 4010)
			go.At("Pivot/Sprite", typeof(SpriteRenderer));
		else if (code == 4036)
			go.tag = "TourBus";   // the level end walks the player to it
		else if (code == 4011)   // a wall: its first part's sprite gives the tile width
		{
			go.At("Wall", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank("Wall");
			go.At("Gallery", typeof(SpriteRenderer));
			go.At("Balcony", typeof(SpriteRenderer), typeof(Animator));
			foreach (string terrace in new[] { "Terrace", "TerraceHigh", "TerraceLong" }) go.At("Banner/" + terrace + "/Banner/GEO", typeof(SkinnedMeshRenderer));
		}
	}

	// Blank sprites for the texture pages: the database's customizables (in game and in the shop) and the map's flags.
	static void Sprites()
	{
		foreach (DBItem item in DB.instance.GetCategory(2).items)
			foreach (CustomizableSerialized part in item.GetItemType().customizables)
				if (part.spritePage != null && part.spriteName != null && part.spriteName.Length >= 4)
				{
					Sprite(part.spritePage, part.spriteName);
					foreach (string shop in item.subcategory == 3 ? new[] { "Shop_m_", "Shop_f_" } : new[] { "Shop_" })   // the starter sets by gender
						Sprite("Shop" + part.spritePage, part.spriteName.Insert(4, shop));
				}
		foreach (DBItem level in DB.instance.GetCategory(4).items)
			Sprite("Map", "spr_Flag_" + CountryCodeConverter.Get(level) + "01");
		Sprite("Map", "spr_Flag_PlayStandard01");
		foreach (string tiles in new[] { "Beige", "Purple", "Red" })
			foreach (string part in new[] { "Start", "End", "Balcony01", "Wall01", "Gallery01" }) Sprite("Background", tiles + part);
		for (int i = 1; i <= 7; i++) Sprite("Fx", "spr_CollectCoin02_0" + i);
		foreach (StateSwitcher.PowerUps power in Enum.GetValues(typeof(StateSwitcher.PowerUps)))   // the pickups' icons
			if (Powerup.PowerupIconSpriteName(power).Length > 0) Sprite("powerup", Powerup.PowerupIconSpriteName(power));
	}

	// Blank rings under an effect, the smallest first.
	static void Rings(Component effect, int count)
	{
		for (int i = 1; i <= count; i++) effect.gameObject.At("Ring0" + i, typeof(SpriteRenderer)).transform.localScale = Vector3.one * i;
	}

	// The loader keys a page's sprites by the name before the first dot.
	static void Sprite(string page, string name) { Engine.RegisterAsset("TexturePages/" + page + "/" + name + ".png", Blank(name + ".png")); }

	// A 2 x 2 unit sprite of 200 x 200 pixels.
	static Sprite Blank(string name)
	{
		return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(2f, 2f, 0f)), rect = new Rect(0f, 0f, 200f, 200f), textureRect = new Rect(0f, 0f, 200f, 200f) };
	}

	// A shop tile: price, box, lock, coin and the new-item badge.
	static void CustomizationItem(GameObject go)
	{
		go.AddComponent<CustomizationItem>();
		go.AddComponent<CustomizationIemGPConfigurator>();
		go.At("Price", typeof(UILabel));
		go.At("ItemBox/PriceBox", typeof(UISprite));
		go.At("ItemBox", typeof(UISprite));
		go.At("Locked", typeof(UISprite));
		go.At("spr_Coin", typeof(UISprite));
		go.At("NewUnlocked", typeof(NewUnlockedIndicator));
	}
}
