/*
 * Builds and runs the character customization screen. On first initialization it seeds the hat and
 * hair categories with default items, spawns every gender's items into one scroll view and shows
 * the set for the saved gender. Clicking an item equips it on the preview player, or unequips it
 * if it is worn and is not a hat or trinket; every change refreshes all item entries through
 * SetAllInfo. The rest handles a one-time layout shrink, leaving for the game, and gamepad
 * movement across the item grid, which works out neighbours from the grid's maxPerLine.
 */
using UnityEngine;
using System;

public class Panel_CharacterCustomization : Panel_CustomizationBase
{
	UICenterOnChild			ItemScrollviewCenterer;
	Transform				ItemScrollview;
	bool					menuAdjusted;
	
	private void Awake()
	{
		Initialize();
	}
	
	protected override void Initialize()
	{
		// The body runs once, guarded by initialized; SetAllInfo also calls Initialize, so
		// whichever comes first does the setup.
		if (!initialized)
		{
			base.Initialize();
			
			ItemScrollview				= transform.Find("Content/Item Scroll View");
			
			shopPlayer					= transform.Find("Background/ShopPlayer/ShopPlayer").GetComponent<PlayerCustomization>();
			
			RegisterScrollView(ItemScrollview);
			
			
			//---------------seed the first items in each category---------------
			int[] defaultOutfit_male = GameController.Instance.GetDefaultOutfit(PlayerGender.Male);
			int[] defaultOutfit_female = GameController.Instance.GetDefaultOutfit(PlayerGender.Female);

            // Codes 3012 and 3001 are recorded as bought before seeding, so those hat entries
            // count as owned.
            GameController.Instance.AddShoppedItem(3012, ShopItemState.Bought);
            GameController.Instance.AddShoppedItem(3001, ShopItemState.Bought);

            SeedDictionary(HatsObj,ItemScrollview, new int[] { 3012, 3001 }); //we want to show the default null items
			// Seeds hair with the male and female default outfits' entries at the HairFront slot;
			// the saved slot number minus one is the array index, so a slot of 1 reads element 0.
			SeedDictionary(HairObj, ItemScrollview, new int[]{defaultOutfit_male[GameController.Instance.SavedCustomizableToInt(Customizable.HairFront) - 1],defaultOutfit_female[GameController.Instance.SavedCustomizableToInt(Customizable.HairFront) - 1]});
			//---------------and spawn them---------------
			
			SpawnItems(PlayerGender.Uni, true);
			SpawnItems(PlayerGender.Female, true);
			SpawnItems(PlayerGender.Male, true);
			
			PlayerGender Gender;
			// A first customization value of 0 shows the male set; any other value shows the
			// female set.
			if (GameController.Instance.GetCustomizationValues()[0] == 0)
				Gender = PlayerGender.Male;
			else
				Gender = PlayerGender.Female;
			
			SwitchItems(Gender, false);
			
			SetAllInfo();
		}
	}
	
	protected override void SDLPanel_OnOpen ()
	{
		GameController.Instance.TrackView("CHARACTER_CREATION");
		GameController.Instance.SetState(GameController.GameState.Menu);
		AdjustMenu();
	}
	protected override void SetAllInfo()
	{
		if (!initialized)
		{
			Initialize();
		}

        // Refreshes every entry directly under ItemScrollview from its DB item and points its
        // gamepad configurator back at this panel. It runs after each equip, gender switch and
        // layout pass.
        foreach (Transform child in ItemScrollview)
        {
            SetItemInfo(child.gameObject, DB.instance.GetItem( child.GetComponent<CustomizationItem>().itemCode));
            child.GetComponent<CustomizationIemGPConfigurator>().RefreshTarget(this);
        }
    }
	
	private void AdjustMenu()
	{
        // Without the adjusted-menu layout nothing is refreshed here. With it, the first open
        // applies the offsets and later opens only refresh, because the anchor shifts add up on
        // each call.
        if (!GameController.Instance.UseAdjustedMenu())
            return;

        if (menuAdjusted)
        {
            SetAllInfo();
            return;
        }
        menuAdjusted = true;

		//Painel background
		transform.Find("Content").GetComponent<UISprite>().leftAnchor.absolute_wrapper -= 200;
		
		//Buttons
		int shiftRight = 100;
		float scale = 0.8f;
		
		transform.Find("Button_Random").localScale = Vector3.one * scale;
		transform.Find("Button_Random").GetComponent<UISprite>().leftAnchor.absolute_wrapper += shiftRight;
		transform.Find("Button_Random").GetComponent<UISprite>().rightAnchor.absolute_wrapper += shiftRight;
		
		transform.Find("Button_ChangeGenderName").localScale = Vector3.one * scale;
		transform.Find("Button_ChangeGenderName").GetComponent<UISprite>().leftAnchor.absolute_wrapper += shiftRight;
		transform.Find("Button_ChangeGenderName").GetComponent<UISprite>().rightAnchor.absolute_wrapper += shiftRight;
		
		transform.Find("Button_Color").localScale = Vector3.one * scale;
		transform.Find("Button_Color").GetComponent<UISprite>().leftAnchor.absolute_wrapper += shiftRight;
		transform.Find("Button_Color").GetComponent<UISprite>().rightAnchor.absolute_wrapper += shiftRight;
		
		transform.Find("HUD_Title").localScale = Vector3.one * scale;
		transform.Find("HUD_Title").GetComponent<UISprite>().rightAnchor.absolute_wrapper += 50;

        SetAllInfo();
	}
	
	public override void Back ()
	{
        Button_Back();
	}

    /// <summary>
    /// Function called when an Item should be selected.
    /// Changes the sprite to be shown on character.
    /// </summary>
    /// <param name="go">The Gameobject that was clicked.</param>
    public override void Button_SelectItem(GameObject go)
    {
        // Clicks are ignored while the panel is disabled; a null go falls back to the gamepad's
        // active element.
        if (!IsEnabled)
            return;

        if (go == null && PanelsController.Instance.GamepadController.activeElement != null)
            go = PanelsController.Instance.GamepadController.activeElement.gameObject;

        AudioController.Instance.PlaySound(SoundClip.Equip);

        var itemCode = go.GetComponent<CustomizationItem>().itemCode;
        var subcategory = go.GetComponent<CustomizationItem>().subcategory;

        // An item not worn yet is stored under the customizable type of its item type's first
        // customizable, then drawn with its saved colour and the current skin colour.
        if (!IsEquiped(itemCode))
        {
            GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, go.GetComponent<CustomizationItem>().itemCode, true);
            shopPlayer.SetSprite(itemCode, GameController.Instance.GetSpriteColor(itemCode));
            shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
        }
        else if (subcategory != (int)Subcategory.UniHat && subcategory != (int)Subcategory.FemaleHat && subcategory != (int)Subcategory.MaleHat && subcategory != (int)Subcategory.Trinket)
        {
            // Clicking a worn item stores its negated code and removes its sprite. Hats and
            // trinkets skip this branch, so clicking a worn one only refreshes.
            GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, -itemCode, true);
            shopPlayer.UnsetSprite(itemCode);
        }
        
        // The refresh runs before the base handler in every branch.
        SetAllInfo();
        base.Button_SelectItem(go);
    }
	
	
	public override void Button_Back()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		base.Button_Back();
	}
	
	
	public void Button_Color()
	{
		shopPlayer.SetDepth(1) ;
		PanelsController.Instance.OpenPanel(PanelsController.Instance.Colorization);
	}
	
	public void Button_Play()
	{
		// Clears the save flag characterCustomization before the game room loads.
		GameController.Instance.GetSaveDataContainer().playerSaveData.characterCustomization = false;
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		GameController.Instance.LoadGameRoom();	
	}
	
	public void Button_Randomize()
	{
		Randomize();
	}

	public void Button_Gender()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
		SwitchGender();
		SetAllInfo();
	}

    public void SelectFirstItemInGrid()
    {
        // Coming back to the grid from the Play button returns to the element selected before it,
        // unless that was the default button; otherwise the first grid child is selected.
        if (LastSelectedElement == transform.Find("Button_Play").GetComponent<GPSelectableElement>() && PreviousSelectedElement != null && PreviousSelectedElement != DefaultSelectedButton)
        {
            GPSelectPreviousElement();
        }
        else
        {
            var item = ItemScrollview;
        
            PanelsController.Instance.GamepadController.SelectElement(item.GetComponentInChildren<UIGrid>().GetChild(0).GetComponent<GPSelectableElement>());        
        }
    }

    public void SelectGridItemNeighbour_Left()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Left);
    }

    public void SelectGridItemNeighbour_Right()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Right);
    }

    public void SelectGridItemNeighbour_Up()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Up);
    }

    public void SelectGridItemNeighbour_Down()
    {
        SelectGridItemNeighbour(GPSelectableElement.Neighbour.Down);
    }

    private void SelectGridItemNeighbour(GPSelectableElement.Neighbour neighbour)
    {
        // Moves the gamepad selection through the grid by row-major index. For example, with
        // maxPerLine 4 and 10 items: Up from 2 leaves for the HUD and Up from 6 lands on 2. Down
        // from 8 goes to Play, Down from 5 to 9, and Down from 7 stays on 7 because 11 is past the
        // end. Left from 4 goes to Color, and Right from 3 does nothing.
        var scrollView = ItemScrollview;
        var grid = scrollView.GetComponentInChildren<UIGrid>();


        // Index of the active element among the grid's children; the active element is cast to
        // GPSelectableElement.
        var currentIndex = grid.GetChildList().IndexOf(((GPSelectableElement)PanelsController.Instance.GamepadController.activeElement).transform);
        var newIndex = currentIndex;


        switch (neighbour)
        {
            case GPSelectableElement.Neighbour.Up:
                if (currentIndex < grid.maxPerLine)
                {
                    SelectDefaultHUDElement();
                    return;
                }

                newIndex -= grid.maxPerLine;

            break;
            case GPSelectableElement.Neighbour.Down:

                // Row numbers come from integer division, so with 10 items and 4 per line, indices
                // 8 and 9 both fall in the last row, 9 / 4 = 2.
                if (currentIndex / grid.maxPerLine == ((grid.GetChildList().size - 1) / grid.maxPerLine))
                {
                    PanelsController.Instance.GamepadController.SelectElement(transform.Find("Button_Play").GetComponent<GPSelectableElement>());
                    return;
                }

                if ((currentIndex + grid.maxPerLine) < grid.GetChildList().size)
                {
                    newIndex += grid.maxPerLine;
                }

            break;
            case GPSelectableElement.Neighbour.Left:
                // The first column exits to the Color button instead of moving left.
                if (currentIndex % grid.maxPerLine == 0)
                {
                    PanelsController.Instance.GamepadController.SelectElement(transform.Find("Button_Color").GetComponent<GPSelectableElement>());
                    return;
                }

                if (currentIndex != 0)
                {
                    newIndex--;
                }

            break;
            case GPSelectableElement.Neighbour.Right:
                // The last column stops without reselecting; on a short last row, Right stops at
                // the final item because newIndex only grows while it stays inside the list.
                if (currentIndex % grid.maxPerLine == grid.maxPerLine - 1)
                {
                    return;
                }

                if ((currentIndex +1) < grid.GetChildList().size)
                {
                    newIndex++;
                }

            break;
        }

        // When no move applied, newIndex still equals currentIndex and the same item is selected
        // again.
        PanelsController.Instance.GamepadController.SelectElement(grid.GetChild(newIndex).GetComponent<GPSelectableElement>());

    }
}
