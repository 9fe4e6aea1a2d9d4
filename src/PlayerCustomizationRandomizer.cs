/*
 * A static helper that rolls a random outfit for a PlayerCustomization, either one found
 * automatically or one passed in. SeedDic records once which slots have any Character-category
 * items. Each Randomize call then picks, for every such slot, a random item matching the gender, a
 * color, and possibly an unequipped state. A final entry carries the skin color. InstantRandomize
 * applies the result using the same code convention as the saved customization values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class PlayerCustomizationRandomizer
{
    static PlayerCustomization playerCustomization;
    /// <summary>
    /// Slots that have at least one candidate item; only these are randomized.
    /// </summary>
    static List<Customizable> usedCustomizable = new List<Customizable>();
    static Dictionary<Customizable, CustomizablePart> playerSprites = new Dictionary<Customizable, CustomizablePart>();
    static bool shopPlayer = true; 
    /// <summary>
    /// Stays true after the first seeding, so slots are computed once for whichever target was set
    /// then, until CleanRandomize resets it.
    /// </summary>
    static bool dicSeeded = false;

    public struct RndCustomizationStruct
    {
        public Customizable cust;
        public int code;
        public int color;
    }

    public static void Init(PlayerCustomization playerCust = null)
    {
        // An existing target is kept, so a new argument is ignored until ClearCustomizationRef
        // runs.
        if (playerCustomization == null)
        {
            if (playerCust != null)
            {
                playerCustomization = playerCust;
            }
            else
            {
                if (shopPlayer)
                    playerCustomization = GameObject.Find("ShopPlayer/ShopPlayer").GetComponent<PlayerCustomization>();
                else
                    playerCustomization = GameController.Instance.Player.GetComponent<PlayerCustomization>();
            }
        }
    }

    /// <summary>
    /// should be called after usage
    /// </summary>
    public static void ClearCustomizationRef()
    {
        playerCustomization = null;
    }

    static void SeedDic()
    {
        dicSeeded = true;
        usedCustomizable.Clear();
        playerSprites.Clear();

        var spriteParts = playerCustomization.gameObject.GetComponentsInChildren<CustomizablePart>();
        Customizable[] customizables = (Customizable[])Enum.GetValues(typeof(Customizable));

        foreach (Customizable customizable in customizables)
        {
            var itemlist = new List<DBItem>();

            foreach (var dbItem in DB.instance.GetCategory((int)ShopCategoryList.Character).items)
            {
                if (dbItem.GetItemType().customizableSpriteCount == 0) { continue; }
                if (dbItem.GetItemType().customizables[0].customizableType != (int)customizable) { continue; }
                // The Male and Female starter items are excluded; a slot holding only those is not
                // randomized.
                if (dbItem.name == "Male" || dbItem.name == "Female") { continue; }

                itemlist.Add(dbItem);
            }

            //which of cutomizables are readily bought by default, use them upon randomize
            if (itemlist.Count > 0)
            {
                usedCustomizable.Add(customizable);
            }

            foreach (CustomizablePart part in spriteParts)
            {
                if (part.type == customizable)
                {
                    playerSprites.Add(customizable, part);
                    break;
                }
            }
        }
    }

    static public void InstantRandomize()
    {
        var randomizedCustomization = Randomize();
        
        foreach( var item in randomizedCustomization )
        {
            // The TopSkin entry carries a skin color, not an item. Otherwise, -1 empties the slot,
            // other negative codes unset the item with the absolute code, and positive codes equip
            // it with color 0.
            if( item.cust == Customizable.TopSkin )
                playerCustomization.SetSkinColor((SkinColor)item.color);
            else if( item.code == -1 )   
                playerCustomization.SetSprite(item.cust, null);
            else if ( item.code < 0 )                             
                playerCustomization.UnsetSprite(Mathf.Abs(item.code));
            else
                playerCustomization.SetSprite(item.code, 0);
        }
                
    }

    public static RndCustomizationStruct[] CleanRandomize(PlayerCustomization playerCust, PlayerGender gender, bool onlyBoughtItems)
    {
        // The target is set and reseeding is forced for this call, then the target is cleared so
        // later calls pick their own.
        playerCustomization = playerCust;
        dicSeeded = false;

        RndCustomizationStruct[] cleanRandomization = Randomize(gender, onlyBoughtItems);

        playerCustomization = null;
        return cleanRandomization;
    }

    public static RndCustomizationStruct[] Randomize( PlayerGender? playerGender = null,bool onlyBoughtItems = true )
    {
        Init();

        //make initial call
        if (!dicSeeded)
        {
            SeedDic();
        }

        int unisex = (int)PlayerGender.Uni;
        // Without a gender argument, the saved gender at customization index 0 is used.
        int genderI = (int)(playerGender != null ? playerGender : (PlayerGender)GameController.Instance.GetCustomizationValues()[0]);

        var randomized = new List<RndCustomizationStruct>();
        int skinColorNum = Enum.GetNames(typeof(SkinColor)).Length;
        // Colors are drawn as 0 to count minus 1, which assumes both enums run contiguously from
        // 0.
        int spriteColorNum = Enum.GetNames(typeof(SpriteColor)).Length;

        foreach (Customizable cust in usedCustomizable)
        {
            var itemlist = new List<DBItem>();

            foreach (var item in DB.instance.GetCategory((int)ShopCategoryList.Character).items)
            {
                // Unisex items are candidates for either gender.
                if (item.GetItemType().gender == genderI || item.GetItemType().gender == unisex)
                {
                    if (item.GetItemType().customizableSpriteCount == 0) { continue; }
                    if (item.GetItemType().customizables[0].customizableType != (int)cust) { continue; }

                    if (onlyBoughtItems)
                    {
                        // With onlyBoughtItems set, only items the player has bought and marked
                        // EQUIPPED are candidates.
                        ShoppedItemClass shopItem = GameController.Instance.GetShoppedItems().Find(x => x.code == item.code);

                        if (shopItem != null && shopItem.status == (int)ItemStatus.EQUIPPED)
                        {
                            itemlist.Add(item);
                        }
                    }
                    else
                    {
                        itemlist.Add(item);
                    }
                }
            }

            //no matter what customizable type, always try to randomize a color
            int itemColor = UnityEngine.Random.Range(0, spriteColorNum);

            if (itemlist.Count > 0)
            {
                DBItem rndItem = itemlist[UnityEngine.Random.Range(0, itemlist.Count)];

                switch (cust)
                {
                    // simulate fact that some items arent always equipped
                    case Customizable.EarLeft:
                    case Customizable.EarRight:
                    case Customizable.Nose:
                    case Customizable.Wart:
                    case Customizable.HatFront:
                    case Customizable.Beard:
                    case Customizable.Glasses:
                    case Customizable.HairFront:

                        // Optional slots are left unequipped with probability 1/(n+1) for n
                        // candidates; with 3 candidates that is 25%, recorded as the negated code
                        // of a random candidate.
                        if (UnityEngine.Random.value < 1f / (itemlist.Count + 1 ))
                        {
                            randomized.Add(new RndCustomizationStruct { cust = cust, code = -rndItem.code, color = itemColor });
                            continue;
                        }

                        break;
                }
                
                randomized.Add(new RndCustomizationStruct { cust = cust, code = rndItem.code, color = itemColor });

            }
            else
            {
                // A slot with no candidates is emptied with -1.
                randomized.Add(new RndCustomizationStruct { cust = cust, code = -1, color = itemColor });
            }
        }
        //finally randomize skin color
        randomized.Add(new RndCustomizationStruct { code = -1, cust = Customizable.TopSkin, color = UnityEngine.Random.Range(0, skinColorNum) });

        return randomized.ToArray();
    }

    
}
