/*
 * Maps the default burger, can and guitar-neck sprites to the variants chosen by the current
 * level. Singleton publishes the instance, Init builds the map from the level's item type, and
 * GetSprite then swaps a default sprite for its level variant.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class SpriteController : MonoBehaviour
{
	//- PUBLIC VARIABLES -//
	public static SpriteController Instance;					//Static SpriteController instance so other classes may reference this class

    public enum CanVariantionType
    {
        Can,
        Beermug,
        Column
    }
    public enum GuitarVariantionType
    {
        GuitarNeck,
        Baseballbat,
		Hockeystick
    }
    public enum BurgerVariantionType
    {
        Burger,
        Barrel,
        Pizza,
		Telephonebooth,
		Toilet
	}

    //- PRIVATE VARIABLES -//
	[SerializeField] private Sprite[] sprites;
    private BurgerVariantionType burgerVariation;
    private CanVariantionType canVariation;
    private GuitarVariantionType guitarneckVariation;
    private Dictionary<Sprite, Sprite> replacementSprites = new Dictionary<Sprite, Sprite>();

	//Create the singleton referenceing class variables
	public void Singleton()
	{
		// Setting the static Instance lets other classes reach this controller.
		StopAllCoroutines ();
		Instance = this;
	}
    #region Variation functions
	//Function that prepares the sprites for assigning to the layout
	public void Init()
    {
		// Clearing first lets Init run again for a new level without duplicate keys making
		// Dictionary.Add throw.
		replacementSprites.Clear();

		Sprite burgerVar = GetSpriteFromString(BurgerVariantionType.Burger.ToString());
		// The level's variation number is cast to the enum, and the enum's name is used to find
		// the sprite. For example, 2 becomes Pizza, which selects the first sprite whose name
		// contains "pizza". Choosing the default variant maps a sprite to itself.
		this.burgerVariation = (BurgerVariantionType)GameController.Instance.CurrentLevel.GetItemType().burgerVariation;
		this.replacementSprites.Add(burgerVar, GetSpriteFromString(this.burgerVariation.ToString()));

		Sprite canVar = GetSpriteFromString(CanVariantionType.Can.ToString());
		this.canVariation = (CanVariantionType)GameController.Instance.CurrentLevel.GetItemType().canVariation;
		this.replacementSprites.Add(canVar, GetSpriteFromString(this.canVariation.ToString()));

		Sprite gitVar = GetSpriteFromString(GuitarVariantionType.GuitarNeck.ToString());
		this.guitarneckVariation = (GuitarVariantionType)GameController.Instance.CurrentLevel.GetItemType().guitarVariation;
		this.replacementSprites.Add(gitVar, GetSpriteFromString(this.guitarneckVariation.ToString()));
    }

	//Function that returns the right sprite when given its name as a string
    private Sprite GetSpriteFromString(string spriteName)
    {
		spriteName = spriteName.ToLower();
		// The match is a case-insensitive substring test, and the first match in array order wins.
		// If nothing matches, it returns null, and a null default key makes Add throw.
		return Array.Find(this.sprites, x => x.name.ToLower().Contains(spriteName));       
    }

    public Sprite GetSprite(Sprite currentsprite)
    {
        // Only the three default sprites are keys, so any other sprite makes the indexer throw.
        return replacementSprites[currentsprite];
    }
    public BurgerVariantionType GetBurgerVariation()
    {
        return burgerVariation;
    }
    public GuitarVariantionType GetGuitarVariation()
    {
        return guitarneckVariation;
    }
    public CanVariantionType GetCanVariation()
    {
        return canVariation;
    }

    #endregion
}
