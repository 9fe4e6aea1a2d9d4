/*
 * Lets the player cycle hair, beard and skin colors in a modal window, previewing each change on a
 * shop character and restoring the starting colors on cancel. On open it builds one
 * ColorizationItem per ColorizationEnum row from the child transform of the same name. It records
 * the saved color of each row and sets setPanelState, so the next Update greys out rows that
 * cannot be colored and paints the frames of the rest. Left and right buttons step a color through
 * UpdateColor, which writes the new value to save data at once. Button_Confirm just closes, while
 * Button_Close and Back write the recorded colors back.
 */
using System;
using UnityEngine;

public class Panel_Colorization : Panel
{
    /// <summary>
    /// One entry per ColorizationEnum value, indexed by the enum's integer value (0 Hair, 1 Beard,
    /// 2 Skin); built on the first open and reused on later opens.
    /// </summary>
    private Panel_Colorization.ColorizationItem[] colorizationItems;

    private Panel_Colorization.ColorizationItem beard;

    private Panel_Colorization.ColorizationItem skin;

    /// <summary>
    /// Character that shows the preview; chosen again on each open from whichever customization
    /// panel is active.
    /// </summary>
    private PlayerCustomization player;

    /// <summary>
    /// Enum member counts, used as the modulus when stepping colors and when picking the neighbor
    /// swatches at the ends of the range.
    /// </summary>
    private int skinColorLength;

    private int spriteColorLength;

    /// <summary>
    /// Set on open and cleared by Update once it has applied the row states and colors.
    /// </summary>
    private bool setPanelState;

    protected override void SDLPanel_OnOpen()
    {
        // Row transforms are found by the enum names, so Panel_ColorizationWindow must have
        // children named exactly Hair, Beard and Skin.
        if (this.colorizationItems == null)
        {
            string[] names = Enum.GetNames(typeof(Panel_Colorization.ColorizationEnum));
            this.colorizationItems = new Panel_Colorization.ColorizationItem[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                this.colorizationItems[i] = this.GetColorizationItem(names[i], (Panel_Colorization.ColorizationEnum)i);
            }
        }
        this.skinColorLength = Enum.GetValues(typeof(SkinColor)).Length;
        this.spriteColorLength = Enum.GetValues(typeof(SpriteColor)).Length;
        // The preview follows the Customization panel when it is active in the hierarchy, and
        // otherwise the CharacterCustomization panel.
        if (PanelsController.Instance.Customization.gameObject.activeInHierarchy)
        {
            this.player = PanelsController.Instance.Customization.shopPlayer;
        }
        else
        {
            this.player = PanelsController.Instance.CharacterCustomization.shopPlayer;
        }
        this.setPanelState = true;
        int[] customizationValues = GameController.Instance.GetCustomizationValues(null);
        int code;
        // Cases 0, 1 and 2 match the Hair, Beard and Skin order of ColorizationEnum.
        for (int j = 0; j < this.colorizationItems.Length; j++)
        {
            switch (j)
            {
                case 0:
                    code = customizationValues[GameController.Instance.SavedCustomizableToInt(Customizable.HairFront)];
                    // A code of 0 or less means nothing is equipped in that slot; the row is then
                    // inactive and its originalColor is set to 1.
                    this.colorizationItems[j].isActive = (code > 0);
                    // itemIndex points at this item's entry in the saved color list and is reused
                    // by Button_Close to restore the color.
                    this.colorizationItems[j].itemIndex = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.FindIndex((CustomizationColors x) => x.code == code);
                    this.colorizationItems[j].originalColor = ((code <= 0) ? 1 : GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[this.colorizationItems[j].itemIndex].color);
                    if (this.colorizationItems[j].isActive)
                    {
                        // An equipped item still leaves the row inactive when its item type does
                        // not allow sprite colorization.
                        this.colorizationItems[j].isActive = DB.instance.GetItem(code).GetItemType().colorizeSprite;
                    }
                    break;
                case 1:
                    code = customizationValues[GameController.Instance.SavedCustomizableToInt(Customizable.Beard)];
                    this.colorizationItems[j].isActive = (code > 0);
                    this.colorizationItems[j].itemIndex = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.FindIndex((CustomizationColors x) => x.code == code);
                    this.colorizationItems[j].originalColor = ((code <= 0) ? 1 : GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[this.colorizationItems[j].itemIndex].color);
                    if (this.colorizationItems[j].isActive)
                    {
                        this.colorizationItems[j].isActive = DB.instance.GetItem(code).GetItemType().colorizeSprite;
                    }
                    break;
                case 2:
                    // Skin is always editable, and its starting value is the player's current skin
                    // color.
                    this.colorizationItems[j].isActive = true;
                    this.colorizationItems[j].originalColor = (int)GameController.Instance.GetPlayerSkinColor();
                    break;
            }
        }
        this.AdjustMenu();
        base.SDLPanel_OnOpen();
    }

    protected override void SDLPanel_OnClose()
    {
        base.SDLPanel_OnClose();
    }

    /// <summary>
    /// Scales the three rows and both buttons to 85 percent, but only when the game asks for the
    /// adjusted menu; otherwise the prefab sizes stay as they are.
    /// </summary>
    private void AdjustMenu()
    {
        if (!GameController.Instance.UseAdjustedMenu())
        {
            return;
        }
        float menuScale = 0.85f;
        base.transform.Find("Panel_ColorizationWindow/Hair").localScale = Vector3.one * menuScale;
        base.transform.Find("Panel_ColorizationWindow/Beard").localScale = Vector3.one * menuScale;
        base.transform.Find("Panel_ColorizationWindow/Skin").localScale = Vector3.one * menuScale;
        base.transform.Find("Panel_ColorizationWindow/Button_Close").localScale = Vector3.one * menuScale;
        base.transform.Find("Panel_ColorizationWindow/Button_Confirm").localScale = Vector3.one * menuScale;
    }

    private void Update()
    {
        // Runs once after each open: every row is enabled or greyed, and only active rows get
        // their frames painted with the color recorded on open.
        if (this.setPanelState)
        {
            for (int i = 0; i < this.colorizationItems.Length; i++)
            {
                this.SetPanelActive(this.colorizationItems[i].trans, this.colorizationItems[i].isActive);
                if (this.colorizationItems[i].isActive)
                {
                    this.UpdateColorizationItem(this.colorizationItems[i], this.colorizationItems[i].originalColor);
                }
            }
            this.setPanelState = false;
        }
    }

    private void SetPanelActive(Transform trans, bool active)
    {
        // Inactive rows get disabled buttons and a mid-grey tint; active rows get enabled buttons
        // and white.
        Color color = new Color(0.5f, 0.5f, 0.5f);
        UIButton[] buttons = trans.GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            button.isEnabled = active;
            button.defaultColor = ((!active) ? color : Color.white);
        }
        UISprite[] sprites = trans.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            // Sprites named Icon keep their own color, so only the remaining sprites of the row
            // are tinted.
            if (sprite.transform.name != "Icon")
            {
                sprite.color = ((!active) ? color : Color.white);
            }
        }
    }

    private Panel_Colorization.ColorizationItem GetColorizationItem(string name, Panel_Colorization.ColorizationEnum e)
    {
        Panel_Colorization.ColorizationItem colorizationItem = new Panel_Colorization.ColorizationItem();
        colorizationItem.trans = base.transform.Find("Panel_ColorizationWindow/" + name);
        colorizationItem.leftFrame = colorizationItem.trans.Find("SmallFrameBorderLeft/Color").GetComponent<UISprite>();
        colorizationItem.rightFrame = colorizationItem.trans.Find("SmallFrameBorderRight/Color").GetComponent<UISprite>();
        colorizationItem.centerFrame = colorizationItem.trans.Find("BigFrame/Color").GetComponent<UISprite>();
        colorizationItem.ColorEnum = e;
        return colorizationItem;
    }

    /// <summary>
    /// Paints the big frame with newColor and the two small frames with its neighbors, wrapping at
    /// both ends. With skinColorLength 5 and newColor 0 the left frame shows color 4; with newColor
    /// 4 the right frame shows SkinColor.Porcelain. Sprite colors follow the same pattern, using
    /// spriteColorLength and SpriteColor.White.
    /// </summary>
    private void UpdateColorizationItem(Panel_Colorization.ColorizationItem item, int newColor)
    {
        if (item.ColorEnum == Panel_Colorization.ColorizationEnum.Skin)
        {
            item.centerFrame.color = PlayerCustomization.GetSkinColor((SkinColor)newColor);
            item.leftFrame.color = ((newColor - 1 >= 0) ? PlayerCustomization.GetSkinColor((SkinColor)(newColor - 1)) : PlayerCustomization.GetSkinColor((SkinColor)(this.skinColorLength - 1)));
            item.rightFrame.color = ((newColor + 1 < this.skinColorLength) ? PlayerCustomization.GetSkinColor((SkinColor)(newColor + 1)) : PlayerCustomization.GetSkinColor(SkinColor.Porcelain));
        }
        else
        {
            item.centerFrame.color = PlayerCustomization.GetSpriteColor((SpriteColor)newColor);
            item.leftFrame.color = ((newColor - 1 >= 0) ? PlayerCustomization.GetSpriteColor((SpriteColor)(newColor - 1)) : PlayerCustomization.GetSpriteColor((SpriteColor)(this.spriteColorLength - 1)));
            item.rightFrame.color = ((newColor + 1 < this.spriteColorLength) ? PlayerCustomization.GetSpriteColor((SpriteColor)(newColor + 1)) : PlayerCustomization.GetSpriteColor(SpriteColor.White));
        }
    }

    /// <summary>
    /// Steps the color of the row whose name is passed, saves it and refreshes the preview and
    /// frames. name must match a ColorizationEnum member, or Enum.Parse throws.
    /// </summary>
    private void UpdateColor(string name, int dir)
    {
        Panel_Colorization.ColorizationEnum colorizationEnum = (Panel_Colorization.ColorizationEnum)Enum.Parse(typeof(Panel_Colorization.ColorizationEnum), name);
        int newColor = 0;
        if (colorizationEnum == Panel_Colorization.ColorizationEnum.Skin)
        {
            newColor = (int)GameController.Instance.GetPlayerSkinColor();
            // C# % keeps the sign of the left operand, so stepping left from 0 gives -1, which is
            // then mapped to the last color: with 5 skin colors, 0 - 1 becomes 4, and 4 + 1
            // becomes 0.
            newColor = (newColor + dir) % this.skinColorLength;
            if (newColor < 0)
            {
                newColor = this.skinColorLength - 1;
            }
            // Skin is written to game state and to the preview together, so Button_Close resets
            // both.
            GameController.Instance.SetPlayerSkinColor((SkinColor)newColor);
            this.player.SetSkinColor((SkinColor)newColor);
        }
        else
        {
            int[] customizationValues = GameController.Instance.GetCustomizationValues(null);
            // The Beard row reads the Beard slot; the Hair row reads HairFront.
            int code = customizationValues[GameController.Instance.SavedCustomizableToInt(colorizationEnum == Panel_Colorization.ColorizationEnum.Beard ? Customizable.Beard : Customizable.HairFront)];
            newColor = GameController.Instance.GetSpriteColor(code);
            newColor = (newColor + dir) % this.spriteColorLength;
            if (newColor < 0)
            {
                newColor = this.spriteColorLength - 1;
            }
            int itemIndex = GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.FindIndex((CustomizationColors x) => x.code == code);
            // With no item equipped nothing is saved or drawn, but the frames below still show the
            // stepped color.
            if (code > 0)
            {
                GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[itemIndex].color = newColor;
                // The sprite is redrawn with the color read back from GameController after the
                // save-data write above.
                this.player.SetSprite(code, GameController.Instance.GetSpriteColor(code));
            }
        }
        // Indexing by the enum value relies on colorizationItems being built in enum order.
        this.UpdateColorizationItem(this.colorizationItems[(int)colorizationEnum], newColor);
    }

    /// <summary>
    /// Cancels: writes each row's originalColor back to save data and to the preview, resets the
    /// character's depth and closes the panel. Hair and beard are restored only when a code is
    /// equipped, using the itemIndex found on open.
    /// </summary>
    public void Button_Close()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        int[] customizationValues = GameController.Instance.GetCustomizationValues(null);
        int code = customizationValues[GameController.Instance.SavedCustomizableToInt(Customizable.HairFront)];
        if (code > 0)
        {
            GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[this.colorizationItems[0].itemIndex].color = this.colorizationItems[0].originalColor;
            this.player.SetSprite(code, this.colorizationItems[0].originalColor);
        }
        code = customizationValues[GameController.Instance.SavedCustomizableToInt(Customizable.Beard)];
        if (code > 0)
        {
            GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors[this.colorizationItems[1].itemIndex].color = this.colorizationItems[1].originalColor;
            this.player.SetSprite(code, this.colorizationItems[1].originalColor);
        }
        GameController.Instance.SetPlayerSkinColor((SkinColor)this.colorizationItems[2].originalColor);
        this.player.SetSkinColor((SkinColor)this.colorizationItems[2].originalColor);
        this.player.SetDepth(0);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Colorization);
    }

    /// <summary>
    /// Changes are already stored by UpdateColor, so confirming only resets the preview depth and
    /// closes.
    /// </summary>
    public void Button_Confirm()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        this.player.SetDepth(0);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Colorization);
    }

    /// <summary>
    /// selection is the row transform whose name picks the color to change; right steps +1 and left
    /// steps -1.
    /// </summary>
    public void Button_Right(Transform selection)
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        this.UpdateColor(selection.name, 1);
    }

    public void Button_Left(Transform selection)
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        this.UpdateColor(selection.name, -1);
    }

    /// <summary>
    /// Back behaves like cancel, undoing every change made since the panel opened.
    /// </summary>
    public override void Back()
    {
        this.Button_Close();
    }

    /// <summary>
    /// Member order is the row order used by colorizationItems and by the switch cases in
    /// SDLPanel_OnOpen, and member names are the row transform names.
    /// </summary>
    private enum ColorizationEnum
    {
        Hair,
        Beard,
        Skin
    }

    private class ColorizationItem
    {
        public Transform trans;

        public UISprite leftFrame;

        public UISprite rightFrame;

        public UISprite centerFrame;

        public Panel_Colorization.ColorizationEnum ColorEnum;

        public bool isActive;

        /// <summary>
        /// Index into the saved customizationColors list, or -1 when FindIndex found no entry for
        /// the code.
        /// </summary>
        public int itemIndex;

        /// <summary>
        /// Color recorded on open and restored by Button_Close; 1 when the slot is empty.
        /// </summary>
        public int originalColor;
    }
}
