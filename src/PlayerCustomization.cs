/*
 * Dresses a layered sprite rig from item codes in DB and from saved customization values held by
 * GameController. SetupCustomization maps each Customizable slot to its CustomizablePart and
 * collects per-gender starter sprites. Init then applies gender, each saved slot and skin color,
 * in that order. SetSprite and UnsetSprite record every slot's current code in playerSpriteCodes,
 * which ChangeSpriteVersion reads to decide whether hair and glasses switch to "_v2" variants
 * under a hat. Shop players load the same art from "Shop"-prefixed pages with "Shop_" inserted
 * into sprite names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public partial class PlayerCustomization : MonoBehaviour
{
    [SerializeField]
    bool isShopPlayer = false;
    [SerializeField]
    bool isDebugPlayer = false;

    /// <summary>
    /// Slot to the first child part of that type; filled by SetupCustomization.
    /// </summary>
    Dictionary<Customizable, CustomizablePart> playerSprites;
    /// <summary>
    /// Slot to its current item code: positive means equipped, -1 means an empty slot, and any
    /// other negative value is an unequipped item's negated code.
    /// </summary>
    Dictionary<Customizable, int> playerSpriteCodes;
    Dictionary<PlayerGender, List<GenderSpecificSprites>> genderSprites;

    SpriteRenderer[] spriteRenderers;

    [SerializeField]
    Transform rig;

    [SerializeField]
    TweenScale onclickTween;

    private void Awake()
    {
        if (isShopPlayer)
        {
            var parts = GetComponentsInChildren<CustomizablePart>();
            foreach (var part in parts)
            {
                part.IsShopplayer();
            }

            // Only shop players fill this array, so SetDepth depends on this branch having run.
            spriteRenderers = transform.Find("Player_Rig").GetComponentsInChildren<SpriteRenderer>();
        }
    }

    class GenderSpecificSprites
    {
        public Customizable customizable;
        public Sprite sprite;
        public string page;
        public string name;
    }

    PlayerGender playerGender;

    void Start()
    {
        SetupCustomization();
        Init();
    }

    void SetupCustomization()
    {
        playerSprites = new Dictionary<Customizable, CustomizablePart>();
        playerSpriteCodes = new Dictionary<Customizable, int>();
        CustomizablePart[] spriteParts = GetComponentsInChildren<CustomizablePart>();
        Customizable[] customizables = (Customizable[])Enum.GetValues(typeof(Customizable));

        // Because of the break, each slot maps to the first matching part in hierarchy order, and
        // slots with no part get no key.
        foreach (Customizable customizable in customizables)
        {
            foreach (CustomizablePart part in spriteParts)
            {
                if (part.type == customizable)
                {
                    playerSprites.Add(customizable, part);
                    break;
                }
            }
        }

        genderSprites = new Dictionary<PlayerGender, List<GenderSpecificSprites>>();
        PlayerGender[] genders = (PlayerGender[])Enum.GetValues(typeof(PlayerGender));

        foreach (PlayerGender gender in genders)
        {
            genderSprites.Add(gender, new List<GenderSpecificSprites>());
        }

        var category = DB.instance.GetCategory(2);
        var subcategory = category.getItemsFromSubCategory(3); //Genders starter set

        //Collect specific gender customizables with their sprite and page name (needed for shop)
        foreach (var item in subcategory)
        {
            // Item names in this subcategory must match PlayerGender names exactly, or Enum.Parse
            // throws.
            PlayerGender gender = (PlayerGender)Enum.Parse(typeof(PlayerGender), item.name);

            foreach (var itemCustomizable in item.GetItemType().customizables)
            {
                GenderSpecificSprites sprites = new GenderSpecificSprites();
                sprites.customizable = (Customizable)itemCustomizable.customizableType;
                sprites.sprite = SpriteLoader.GetSprite(itemCustomizable.@spritePage, itemCustomizable.@spriteName);
                sprites.page = itemCustomizable.@spritePage;
                sprites.name = itemCustomizable.@spriteName;
                genderSprites[gender].Add(sprites);
            }
        }
    }

    public void Onclick()
    {
        // A tween still running is not restarted, so fast clicks do not restart the squash. From a
        // scale of (1,1,1), it plays toward (0.85,1.05,1).
        if (!onclickTween.enabled)
        {
            onclickTween.from = rig.transform.localScale;
            onclickTween.to = new Vector3(rig.transform.localScale.x * 0.85f, rig.transform.localScale.y * 1.05f, rig.transform.localScale.z);
            onclickTween.ResetToBeginning();
            onclickTween.PlayForward();
        }

        Animator anim = rig.GetComponent<Animator>();
        AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);

        if (animState.IsName("Laughing"))
        {
            // Clicks in the first 35% of a laugh are ignored; later ones cross-fade over 0.1 s
            // back into the laugh at normalized time 0.11.
            if (animState.normalizedTime >= 0.35f)
            {
                anim.CrossFade("Laughing", 0.1f, 0, 0.11f);
            }
        }
        else
        {
            anim.SetTrigger("OnClick");
        }
    }

    public virtual void Init()
    {
        int[] customization = GameController.Instance.GetCustomizationValues();

        // Index 0 holds the gender. SetGender runs first because its lazy setup creates
        // playerSpriteCodes before the Clear below.
        SetGender((PlayerGender)customization[0]);
        playerSpriteCodes.Clear();

        // Every slot's code is recorded before any is applied, because ChangeSpriteVersion reads
        // playerSpriteCodes[HatFront] and would throw if that key were not yet present. Two
        // indices that map to the same slot would make Add throw.
        for (int i = 1; i < customization.Length; i++)
        {
            playerSpriteCodes.Add(GameController.Instance.IntToSavedCustomizable(i), customization[i]);
        }

        for (int i = 1; i < customization.Length; i++)
        {
            // -1 empties the slot that index maps to. Other negative values unset the item whose
            // code is their absolute value, so -42 unsets item 42. Zero and positive values equip
            // the item with its saved color.
            if (customization[i] < 0)
            {
                if (customization[i] == -1)
                {
                    SetSprite(GameController.Instance.IntToSavedCustomizable(i), null);
                }
                else
                {
                    UnsetSprite(Mathf.Abs(customization[i]));
                }
            }
            else
            {
                SetSprite(customization[i], GameController.Instance.GetSpriteColor(customization[i]));
            }
        }

        SetSkinColor(GameController.Instance.GetPlayerSkinColor());
    }

    public void SetSprite(int itemCode, int color = 0)
    {
        if (playerSprites == null)
        {
            SetupCustomization();
        }

        var item = DB.instance.GetItem(itemCode);
        var sprites = item.GetItemType().customizables;

        foreach (CustomizableSerialized customizable in sprites)
        {
            Sprite sprite = null;
            // A customizable with an empty page or name yields a null sprite, which clears that
            // part.
            if (customizable.@spritePage != null && customizable.@spritePage != string.Empty && customizable.@spriteName != null && customizable.@spriteName != string.Empty)
            {
                if (isShopPlayer)
                {
                    StringBuilder sb = new StringBuilder(customizable.@spriteName);
                    // Shop art inserts "Shop_" after the first four characters of the name and
                    // prefixes the page with "Shop", so the name must have at least four
                    // characters or Insert throws.
                    sb.Insert(4, "Shop_");

                    sprite = SpriteLoader.GetSprite("Shop" + customizable.@spritePage, sb.ToString());
                }
                else
                {
                    sprite = SpriteLoader.GetSprite(customizable.@spritePage, customizable.@spriteName);
                }
            }

            playerSprites[(Customizable)customizable.customizableType].SetSprite(sprite);
            playerSprites[(Customizable)customizable.customizableType].Reset(sprite);

            // The requested color only applies to items flagged colorizeSprite; all others are
            // tinted white.
            if (item.GetItemType().colorizeSprite)
            {
                playerSprites[(Customizable)customizable.customizableType].SetSpriteColor(GetSpriteColor((SpriteColor)color));
            }
            else
            {
                playerSprites[(Customizable)customizable.customizableType].SetSpriteColor(GetSpriteColor(SpriteColor.White));
            }

            // Unlike UnsetSprite, this adds a missing key, so equipping always records the code.
            if (playerSpriteCodes.ContainsKey((Customizable)customizable.customizableType))
            {
                playerSpriteCodes[(Customizable)customizable.customizableType] = itemCode;
            }
            else
            {
                playerSpriteCodes.Add((Customizable)customizable.customizableType, itemCode);
            }
        }

        // Only the item's first customizable decides the beard, offset and version handling below.
        if (sprites.Count > 0)
        {
            if (playerGender == PlayerGender.Male)
            {
                if (sprites[0].customizableType == (int)Customizable.Beard)
                {
                    if (isDebugPlayer)
                    {
                        Debug.Log("EnableBeard");
                    }
                    playerSprites[(Customizable)sprites[0].customizableType].GetSpriteRenderer().enabled = true;
                }
                else if (sprites[0].customizableType == (int)Customizable.BeardOffsetHelper)
                {
                    Transform t = playerSprites[Customizable.Beard].transform.parent;
                    // The beard's parent keeps its x and y and takes the item type's beardOffset
                    // as its z.
                    t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, DB.instance.GetItem(itemCode).GetItemType().beardOffset);
                }

            }

            Customizable c = (Customizable)sprites[0].customizableType;
            // A Body item updates both hair and glasses versions, because either may depend on it.
            if (c == Customizable.HairFront || c == Customizable.Body)
            {
                ChangeSpriteVersion(itemCode, Customizable.HairFront);
            }
            if (c == Customizable.Glasses || c == Customizable.Body)
            {
                ChangeSpriteVersion(itemCode, Customizable.Glasses);
            }
        }
    }

    public void UnsetSprite(int itemCode)
    {
        if (playerSprites == null)
        {
            SetupCustomization();
        }

        var item = DB.instance.GetItem(itemCode);
        var sprites = item.GetItemType().customizables;

        // Codes are only overwritten when the key already exists; a slot never recorded stays
        // unrecorded.
        foreach (CustomizableSerialized customizable in sprites)
        {
            playerSprites[(Customizable)customizable.customizableType].SetSprite(null);

            if (playerSpriteCodes.ContainsKey((Customizable)customizable.customizableType))
            {
                playerSpriteCodes[(Customizable)customizable.customizableType] = -itemCode;
            }
        }

        if (sprites.Count > 0)
        {
            // Unlike SetSprite, this disables the beard renderer for either gender.
            if (sprites[0].customizableType == (int)Customizable.Beard)
            {
                if (isDebugPlayer)
                {
                    Debug.Log("DisableBeard");
                }
                playerSprites[(Customizable)sprites[0].customizableType].GetSpriteRenderer().enabled = false;
            }

            Customizable c = (Customizable)sprites[0].customizableType;
            if (c == Customizable.HairFront || c == Customizable.Body)
            {
                ChangeSpriteVersion(itemCode, Customizable.HairFront);
            }
            if (c == Customizable.Glasses || c == Customizable.Body)
            {
                ChangeSpriteVersion(itemCode, Customizable.Glasses);
            }
        }
    }

    public void SetSkinColor(SkinColor color)
    {
        Color sprColor = GetSkinColor(color);

        // Throws KeyNotFoundException if any of these skin parts lacks a CustomizablePart.
        playerSprites[Customizable.FaceSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.BreastLeftSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.BreastRightSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.TopSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.Wart].SetSpriteColor(sprColor);
        playerSprites[Customizable.UpperarmLeftSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.UpperarmRightSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.LowerarmLeftSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.LowerarmRightSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.UpperlegLeftSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.UpperlegRightSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.LowerlegLeftSkin].SetSpriteColor(sprColor);
        playerSprites[Customizable.LowerlegRightSkin].SetSpriteColor(sprColor);
    }

    public void ChangeSpriteVersion(int itemCode, Customizable customizable)
    {
        // Variant sprites are looked up on the page matching the rig type, while the other methods
        // use the item's own page.
        string assetPage = isShopPlayer ? "ShopPlayer" : "Player";
        Sprite sprite = playerSprites[(Customizable)customizable].GetSprite();

        // Without a hat sprite, any "_v2" variant is reverted by reloading the name with its last
        // seven characters dropped.
        if (playerSprites[Customizable.HatFront].GetSprite() == null)
        {
            if (sprite != null)
            {
                string changedName = sprite.name;
                if (changedName.Contains("_v2"))
                {
                    playerSprites[customizable].SetSprite(SpriteLoader.GetSprite(assetPage, changedName.Substring(0, changedName.Length - 7)));
                }
            }
        }
        else if (sprite != null)
        {
            string changedName = playerSprites[(Customizable)customizable].GetSprite().name;
            if (!changedName.Contains("_v2"))
            {
                //change current sprite if cutSprite on current or hat item
                //make sure not to change cutSpriteitem if not currently equipped
                bool mustChange = false;
                bool hatHasCutSprite = false;

                // Unequipped (negative) and empty hat codes never count as having a cut sprite.
                if (playerSpriteCodes[Customizable.HatFront] > 0)
                {
                    hatHasCutSprite = DB.instance.GetItem(playerSpriteCodes[Customizable.HatFront]).GetItemType().cutSprite;
                }

                // Hair switches when either the hair item or the hat has cutSprite; glasses switch
                // only when both do. For example, plain hair under a cut hat switches, but plain
                // glasses under the same hat do not.
                if (customizable == Customizable.HairFront)
                {
                    if (DB.instance.GetItem(itemCode).GetItemType().cutSprite || hatHasCutSprite)
                    {
                        mustChange = true;
                    }
                }
                else
                {
                    if (DB.instance.GetItem(itemCode).GetItemType().cutSprite && hatHasCutSprite)
                    {
                        mustChange = true;
                    }
                }

                if (mustChange)
                {
                    // The last four characters of the name are replaced by "_v2". The swap happens
                    // only if that sprite exists and loads as non-null, so missing variants leave
                    // the current sprite in place.
                    changedName = changedName.Substring(0, changedName.Length - 4) + "_v2";

                    if (SpriteLoader.SpriteExists(assetPage, changedName))
                    {
                        Sprite spr = SpriteLoader.GetSprite(assetPage, changedName);

                        if (spr != null)
                        {
                            playerSprites[(Customizable)customizable].SetSprite(spr);
                        }
                    }
                }
            }
            else if (!DB.instance.GetItem(itemCode).GetItemType().cutSprite)
            {
                //remove override if cutsprite on current item is false and has the override
                changedName = sprite.name;
                if (changedName.Contains("_v2"))
                {
                    playerSprites[(Customizable)customizable].SetSprite(SpriteLoader.GetSprite(assetPage, changedName.Substring(0, changedName.Length - 7)));
                }
            }
        }

        // Subcategories 1, 2 and 4 rescale the hat; all other items skip it.
        if (DB.instance.GetItem(itemCode).subcategory == 1 || DB.instance.GetItem(itemCode).subcategory == 2 || DB.instance.GetItem(itemCode).subcategory == 4)
        {
            ScaleHeadAccessory(itemCode, sprite);
        }
    }

    void ChangePelvis()
    {
        if (!isShopPlayer)
        {
            return;
        }
        //if pelvis sprite doesnt have a v2 equivilent, change bottom instead
        //this must be here since the pelvis needs to be updated after bottom is set

        Customizable custType = Customizable.Pelvis;

        Sprite sprite = playerSprites[(Customizable)custType].GetSprite();

        if (sprite != null)
        {
            string changedName = playerSprites[(Customizable)custType].GetSprite().name;
            if (!changedName.Contains("_v2"))
            {
                changedName = changedName.Substring(0, changedName.Length - 4) + "_v2";

                if (SpriteLoader.SpriteExists("ShopPlayer", changedName))
                {
                    Sprite spr = SpriteLoader.GetSprite("ShopPlayer", changedName);

                    if (spr != null)
                    {
                        playerSprites[(Customizable)custType].SetSprite(spr);
                    }
                }
            }
        }
    }

    void ScaleHeadAccessory(int itemCode, Sprite currentSprite)
    {
        Vector3 scale = Vector3.one;

        //is current item improperly fitted?
        if (ChangeHatScale(Customizable.HatFront, out scale))
        {
            //scale by item
        }
        else if (ChangeHatScale(Customizable.HairFront, out scale))
        {
            //scale by item
        }
        else if (ChangeHatScale(Customizable.Glasses, out scale))
        {
            //scale by item
        }
        else if (playerSprites[Customizable.HairFront].transform.GetComponent<SpriteRenderer>().sprite == null) //Is player bald?
        {
            scale = new Vector3(0.8f, 0.8f, 1);
        }

        // Front and back hat parents are scaled together, so the two halves stay aligned.
        playerSprites[Customizable.HatFront].transform.parent.localScale = scale;
        playerSprites[Customizable.HatBack].transform.parent.localScale = scale;
    }

    public void SetSprite(Customizable customizable, Sprite sprite)
    {
        if (playerSprites == null)
        {
            SetupCustomization();
        }

        playerSprites[customizable].SetSprite(sprite);
        if (isDebugPlayer)
        {
            Debug.Log(customizable + " - " + sprite);
        }

        playerSprites[customizable].Reset(sprite);

        // Only the beard's renderer follows the sprite; other parts keep their renderer state.
        if (customizable == Customizable.Beard)
        {
            if (isDebugPlayer)
            {
                Debug.Log("Set Beard SpriteRenderer: " + (sprite != null));
            }
            if (sprite == null)
            {
                playerSprites[customizable].GetSpriteRenderer().enabled = false;
            }
            else
            {
                playerSprites[customizable].GetSpriteRenderer().enabled = true;
            }
        }
    }

    public void SetGender(PlayerGender gender)
    {
        if (playerSprites == null)
        {
            SetupCustomization();
        }

        playerGender = gender;
        // Any value other than Male treats Male as the opposite gender.
        PlayerGender oppositeGender = gender == PlayerGender.Male ? PlayerGender.Female : PlayerGender.Male;

        // Opposite-gender parts are hidden first, so a slot shared by both genders ends enabled by
        // the loop below.
        foreach (GenderSpecificSprites genderSprite in genderSprites[oppositeGender])
        {
            if (playerSprites.ContainsKey(genderSprite.customizable))
            {
                playerSprites[genderSprite.customizable].GetSpriteRenderer().enabled = false;
            }
        }

        foreach (GenderSpecificSprites genderSprite in genderSprites[gender])
        {
            // Unlike the loop above there is no ContainsKey guard, so every sprite of this gender
            // needs a matching part.
            playerSprites[genderSprite.customizable].GetSpriteRenderer().enabled = true;

            if (isShopPlayer)
            {
                if (genderSprite.sprite == null)
                {
                    // A null starter sprite clears its slot. The beard is the exception: it is
                    // cleared only when this gender's saved value at index 2 is negative.
                    if (genderSprite.customizable != Customizable.Beard || GameController.Instance.GetCustomizationValues(playerGender)[2] < 0)
                    {
                        SetSprite(genderSprite.customizable, genderSprite.sprite);
                    }
                }
                else
                {
                    //insert shop prefix and set gender variant if needed
                    StringBuilder sb = new StringBuilder(genderSprite.name);

                    string g = string.Empty;
                    if (gender == PlayerGender.Male)
                    {
                        if (!genderSprite.name.Contains("m_"))
                        {
                            g = "m_";
                        }
                    }
                    else if (gender == PlayerGender.Female)
                    {
                        if (genderSprite.customizable != Customizable.Skirt)
                        {
                            if (!genderSprite.name.Contains("f_"))
                            {
                                g = "f_";
                            }
                        }
                    }
                    // The gender prefix goes in after "Shop_" at index 4. For example, a male name
                    // lacking "m_" gets "Shop_m_" inserted, while skirts never get "f_".
                    sb.Insert(4, "Shop_" + g);

                    SetSprite(genderSprite.customizable, SpriteLoader.GetSprite("Shop" + genderSprite.page, sb.ToString()));
                }
            }
            else
            {
                SetSprite(genderSprite.customizable, genderSprite.sprite);
            }
        }
    }

    public static Color GetSpriteColor(SpriteColor spriteColor)
    {
        // Each channel is given on a 0 to 255 scale and divided by 255. Any value not listed
        // returns white.
        switch (spriteColor)
        {
            case SpriteColor.White:
                return new Color(1f, 1f, 1f);
            case SpriteColor.Violet:
                return new Color(161f / 255f, 109f / 255f, 198f / 255f);
            case SpriteColor.Red:
                return new Color(201f / 255f, 4f / 255f, 25f / 255f);
            case SpriteColor.Pink:
                return new Color(211f / 255f, 114f / 255f, 217f / 255f);
            case SpriteColor.Green:
                return new Color(56f / 255f, 148f / 255f, 75f / 255f);
            case SpriteColor.Gray:
                return new Color(169f / 255f, 169f / 255f, 169f / 255f);
            case SpriteColor.DarkBrown:
                return new Color(73f / 255f, 39f / 255f, 8f / 255f);
            case SpriteColor.Blue:
                return new Color(39f / 255f, 51f / 255f, 171f / 255f);
            case SpriteColor.Black:
                return new Color(52f / 255f, 52f / 255f, 52f / 255f);
            case SpriteColor.Blond:
                return new Color(255f / 255f, 252f / 255f, 118f / 255f);
            case SpriteColor.Brown:
                return new Color(139f / 255f, 78f / 255f, 0f / 255f);
            case SpriteColor.Orange:
                return new Color(191f / 255f, 79f / 255f, 40f / 255f);
            case SpriteColor.LightBrown:
                return new Color(200f / 255f, 122f / 255f, 61f / 255f);
            case SpriteColor.BlackBrown:
                return new Color(30f / 255f, 23f / 255f, 15f / 255f);
            case SpriteColor.BlondBrown:
                return new Color(153f / 255f, 126f / 255f, 49f / 255f);
            case SpriteColor.BottleBlond:
                return new Color(247f / 255f, 245f / 255f, 222f / 255f);
        }

        return Color.white;
    }

    public static Color GetSkinColor(SkinColor skinColor)
    {
        // Channels use the same 0 to 255 scale. Unlisted values return white.
        switch (skinColor)
        {
            case SkinColor.Porcelain:
                return new Color(255f / 255f, 255f / 255f, 255f / 255f);
            case SkinColor.Rosy:
                return new Color(255f / 255f, 235f / 255f, 223f / 255f);
            case SkinColor.Olive:
                return new Color(244f / 255f, 233f / 255f, 197f / 255f);
            case SkinColor.Tan:
                return new Color(221f / 255f, 189f / 255f, 168f / 255f);
            case SkinColor.Dark:
                return new Color(180f / 255f, 147f / 255f, 126f / 255f);
        }

        return Color.white;
    }

    public void SetDepth(int depth)
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingOrder = depth;
        }
    }
}
