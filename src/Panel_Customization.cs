/*
 * Runs a shop screen with five item categories (hats, hair, faces, clothes, pants) laid side by
 * side. The player can browse them, preview items on a figure, buy or equip them, and move around
 * by touch, tab buttons, shoulder triggers or gamepad. Initialize builds lookups once, SeedLists
 * spawns the grid items once, and SDLPanel_OnOpen refreshes the panel and, after a short delay,
 * sizes the pages and returns to the hats page. The pages, the tab buttons and the cached child
 * lists are all keyed by the shared currentCategory and activeButton fields, which the Button_
 * handlers, CenterCategory and SwitchButtonHighlight keep in step. Purchases go through a
 * confirmation popup whose answer comes back to PopupResult.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using galrerel;

/// <summary>
/// Inherits the spawning, item-info and gender-switching helpers it calls (SeedDictionary,
/// SpawnItems, SetItemInfo, SwitchItems, SetAllInfo) from the customization base class.
/// </summary>
public class Panel_Customization : Panel_CustomizationBase
{
    /// <summary>
    /// Tab identifiers. SwitchButtonHighlight casts these values to int and back, and Null marks
    /// "no category" for lastCategory and is skipped by UpdateCategories.
    /// </summary>
    public enum Button
    {
        Hats = 0,
        Hair = 1,
        Faces = 2,
        Cloths = 3,
        Pants = 4,

        Null = 5
    }

    /// <summary>
    /// Centers the outer horizontal strip on one category page. The name of its centered object
    /// decides the step taken by Button_Left and Button_Right.
    /// </summary>
    private UICenterOnChild ItemScrollviewCenterer;

    [SerializeField]
    private SwipeDetect swipeDetector;
    [SerializeField]
    private Transform ItemScrollview;
    [SerializeField]
    private Transform CategoryCloths;
    [SerializeField]
    private Transform CategoryFaces;
    [SerializeField]
    private Transform CategoryHair;
    [SerializeField]
    private Transform CategoryHats;
    [SerializeField]
    private Transform CategoryPants;
    [SerializeField]
    private UIScrollBar Scrollbar;
    /// <summary>
    /// Badges showing buyable counts. UpdateCategoryCounters refreshes them, and
    /// SwitchButtonHighlight keeps their tween phases in step.
    /// </summary>
    [SerializeField]
    private ShowBuyableCount[] counters;
    /// <summary>
    /// Elements beside and above the grid. SelectLastGridItem returns focus to the remembered grid
    /// item only when focus came from one of these.
    /// </summary>
    [SerializeField]
    private List<GPSelectableElement> leftMenu;
    [SerializeField]
    private List<GPSelectableElement> topMenu;

    /// <summary>
    /// Starts as Null, meaning no category has been left yet. Each Button_ handler sets it before
    /// switching.
    /// </summary>
    private Button lastCategory = Button.Null;
    private Button currentCategory;
    /// <summary>
    /// Filled by InitButtons and indexed by activeButton, so SwitchButtonHighlight and upward grid
    /// navigation need InitButtons to have run first.
    /// </summary>
    private Dictionary<Button, Transform> buttons;
    private Button activeButton;
    private PlayerGender playerGender;

    /// <summary>
    /// Normal sprite of the highlighted tab, kept so the next SwitchButtonHighlight can restore it.
    /// It is empty until the first highlight.
    /// </summary>
    private string oldBtnSprite;

    /// <summary>
    /// Set by SDLPanel_OnOpen and cleared by the next SDLPanel_OnEnable, so the opening tweens play
    /// once per open.
    /// </summary>
    private bool freshOpen;
    private bool ShakeHats;
    private bool ShakeHair;
    private bool ShakeFaces;
    private bool ShakeCloths;
    private bool ShakePants;
    /// <summary>
    /// Code of the item awaiting purchase confirmation. Button_SelectItem sets it and PopupResult
    /// reads it.
    /// </summary>
    private int selectedItem;
    /// <summary>
    /// Taken from ItemScrollview in Initialize and separate from the serialized swipeDetector.
    /// PopupResult and Button_SelectItem use this one.
    /// </summary>
    private SwipeDetect swipeDetect;
    private DBCategory customizableCategory;
    private bool listSeeded;
    /// <summary>
    /// Value stored for the selected item's slot before the preview overwrites it. PopupResult uses
    /// it to restore the figure.
    /// </summary>
    private int currentItemCode;
    private Customizable currentItemCustomizable;
    /// <summary>
    /// Snapshots of each grid's children, which gamepad navigation indexes into.
    /// AdjustCategorySizes and ResetGrid rebuild them after the grids change.
    /// </summary>
    private BetterList<Transform> childListCloths;
    private BetterList<Transform> childListFaces;
    private BetterList<Transform> childListHair;
    private BetterList<Transform> childListPants;
    private BetterList<Transform> childListHats;
    /// <summary>
    /// Grid item to return to from the side or top menus. It is cleared on every category change
    /// and on open.
    /// </summary>
    [SerializeField]
    private GPSelectableElement lastSelectedGridItem;

    /// <summary>
    /// Maps a tab to its category page. Null and any unlisted value fall back to the clothes page.
    /// </summary>
    public Transform GetTransform(Panel_Customization.Button category)
    {
        switch (category)
        {
            case (Button.Cloths):
                {
                    return CategoryCloths;
                }
            case (Button.Faces):
                {
                    return CategoryFaces;
                }
            case (Button.Hair):
                {
                    return CategoryHair;
                }
            case (Button.Hats):
                {
                    return CategoryHats;
                }
            case (Button.Pants):
                {
                    return CategoryPants;
                }
            default:
                {
                    return CategoryCloths;
                }
        }
    }

    /// <summary>
    /// Same mapping for the base class's Category enum, whose hair value is named Hairs.
    /// </summary>
    public Transform GetTransform(Panel_CustomizationBase.Category category)
    {
        switch (category)
        {
            case (Category.Cloths):
                {
                    return CategoryCloths;
                }
            case (Category.Faces):
                {
                    return CategoryFaces;
                }
            case (Category.Hairs):
                {
                    return CategoryHair;
                }
            case (Category.Hats):
                {
                    return CategoryHats;
                }
            case (Category.Pants):
                {
                    return CategoryPants;
                }
            default:
                {
                    return CategoryCloths;
                }
        }
    }

    /// <summary>
    /// Converts a tab to the base Category used as the key in categoryGender and categories. Null
    /// becomes Cloths.
    /// </summary>
    public Category GetCategory(Button category)
    {
        switch (category)
        {
            case (Button.Cloths):
                {
                    return Category.Cloths;
                }
            case (Button.Faces):
                {
                    return Category.Faces;
                }
            case (Button.Hair):
                {
                    return Category.Hairs;
                }
            case (Button.Hats):
                {
                    return Category.Hats;
                }
            case (Button.Pants):
                {
                    return Category.Pants;
                }
            default:
                {
                    return Category.Cloths;
                }
        }
    }

    /// <summary>
    /// Focuses the first item of the current grid and snaps the page so it shows. Indexing [0]
    /// requires the current category's cached list to hold at least one item.
    /// </summary>
    public void SelectFirstItemInGrid()
    {
        Transform category = GetTransform(currentCategory);
        PanelsController.Instance.GamepadController.SelectElement(this.GetChildList()[0].GetComponent<GPSelectableElement>());
        // Remembered so SelectLastGridItem can come back here later.
        lastSelectedGridItem = this.LastSelectedChildElement;

        UICenterOnChild centerOnChild = category.GetComponentInChildren<UICenterOnChild>();
        // The centerer is switched on only for the CenterOn call below and switched off again
        // right after it.
        centerOnChild.enabled = true;

        centerOnChild.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
        centerOnChild.enabled = false;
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

    /// <summary>
    /// Moves gamepad focus within the current grid, using row-major indices and the grid's
    /// maxPerLine. At the edges it hands focus to the active tab (up) or the color button (left).
    /// With 3 per row and 8 items (indices 0–7), up from 4 goes to 1, and right from 2 goes to 3 on
    /// the next row.
    /// </summary>
    private void SelectGridItemNeighbour(GPSelectableElement.Neighbour neighbour)
    {
        Transform category = GetTransform(currentCategory);
        UIGrid grid = category.GetComponentInChildren<UIGrid>();
        // Index of the focused element in the cached list, so that list must match the grid's
        // current children.
        int current = this.GetChildList().IndexOf(PanelsController.Instance.GamepadController.activeElement.transform);
        int next = current;

        UICenterOnChild centerOnChild = category.GetComponentInChildren<UICenterOnChild>();

        switch (neighbour)
        {
            case (GPSelectableElement.Neighbour.Up):
                {
                    // Any index in the first row (below maxPerLine) leaves the grid for the
                    // highlighted category tab.
                    if (current < grid.maxPerLine)
                    {
                        PanelsController.Instance.GamepadController.SelectElement(buttons[activeButton].GetComponent<GPSelectableElement>());
                        return;
                    }

                    next = next - grid.maxPerLine;
                    break;
                }
            case (GPSelectableElement.Neighbour.Down):
                {
                    // Down, with 8 items and 3 per row: 4 goes to 7 because 7 < 8. 5 goes to the
                    // last item (7) because 8 is out of range but 5 < 8 - 2 = 6. 6 stays put
                    // because 6 < 6 fails.
                    if (current + grid.maxPerLine < this.GetChildList().size)
                    {
                        next = next + grid.maxPerLine;
                    }
                    else if (current < this.GetChildList().size - (this.GetChildList().size % grid.maxPerLine))
                    {
                        next = this.GetChildList().size - 1;
                    }

                    break;
                }
            case (GPSelectableElement.Neighbour.Left):
                {
                    // Column 0 (indices 0, 3 and 6 with 3 per row) leaves the grid for this
                    // panel's Button_Color child.
                    if (current % grid.maxPerLine == 0)
                    {
                        PanelsController.Instance.GamepadController.SelectElement(base.transform.Find("Button_Color").GetComponent<GPSelectableElement>());
                        return;
                    }
                    else if (current != 0)
                    {
                        next--;
                    }
                    break;
                }
            case (GPSelectableElement.Neighbour.Right):
                {
                    if (current % grid.maxPerLine == grid.maxPerLine - 1)
                    {
                        next = next;
                    }
                    // Right moves to the next index while one exists, so from the end of a row it
                    // continues on the next row, and the last item stays put.
                    if (current + 1 < this.GetChildList().size)
                    {
                        next++;
                    }

                    break;
                }
        }

        PanelsController.Instance.GamepadController.SelectElement(this.GetChildList()[next].GetComponent<GPSelectableElement>());

        lastSelectedGridItem = this.LastSelectedChildElement;

        centerOnChild.enabled = true;

        // A spring strength of 3 sets how fast this one snap centers the new focus.
        centerOnChild.springStrength = 3f;
        centerOnChild.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
        centerOnChild.enabled = false;
    }

    /// <summary>
    /// Runs its body only once per instance, guarded by the initialized flag. It is called from
    /// Awake and again from PreloadItems, so either order works.
    /// </summary>
    protected override void Initialize()
    {
        if (!initialized)
        {
            base.Initialize();

            // SeedLists spawns its items from subcategories of this database category.
            customizableCategory = DB.instance.GetCategory(2);
            ItemScrollviewCenterer = ItemScrollview.GetComponent<UICenterOnChild>();
            // The preview figure is found by path, so renaming anything in
            // Background/ShopPlayer/ShopPlayer breaks this lookup.
            shopPlayer = base.transform.Find("Background/ShopPlayer/ShopPlayer").GetComponent<PlayerCustomization>();
            playerGender = GameController.Instance.GetPlayerGender();
            swipeDetect = ItemScrollview.GetComponent<SwipeDetect>();

            RegisterScrollView(CategoryHair.Find("Item Scroll View"));
            RegisterScrollView(CategoryHats.Find("Item Scroll View"));
            RegisterScrollView(CategoryFaces.Find("Item Scroll View"));
            RegisterScrollView(CategoryCloths.Find("Item Scroll View"));
            RegisterScrollView(CategoryPants.Find("Item Scroll View"));

            // Every category starts out recorded with the current gender. UpdateCategory compares
            // against these entries to decide whether a page must be re-switched.
            categoryGender = new Dictionary<Panel_CustomizationBase.Category, PlayerGender>();
            foreach (Panel_CustomizationBase.Category c in Enum.GetValues(typeof(Panel_CustomizationBase.Category)))
            {
                categoryGender.Add(c, GameController.Instance.GetPlayerGender());
            }

            // SetAllInfo runs first, then InitButtons builds the tab map and highlights Hats.
            SetAllInfo();
            InitButtons();
        }
    }

    /// <summary>
    /// Fits each page to the width of the panel background and lays the five pages side by side in
    /// the order hats, hair, faces, clothes, pants, matching the cycle in Button_Left and
    /// Button_Right. SDLPanel_OnOpen runs it through Invoke, so its name is referenced as a string
    /// there.
    /// </summary>
    private void AdjustCategorySizes()
    {
        float width = CategoryCloths.parent.parent.GetComponent<UISprite>().GetDimensions().x;

        UIWidget[] categories = new UIWidget[5] {CategoryCloths.GetComponent<UIWidget>(),
                                                    CategoryFaces.GetComponent<UIWidget>(),
                                                    CategoryHair.GetComponent<UIWidget>(),
                                                    CategoryHats.GetComponent<UIWidget>(),
                                                    CategoryPants.GetComponent<UIWidget>()};

        foreach (UIWidget category in categories)
        {
            category.SetDimensions((int)width, (int)category.GetDimensions().y);

            Transform itemScrollView = category.transform.Find("Item Scroll View");
            UIGrid grid = itemScrollView.GetComponent<UIGrid>();
            // Columns per row come from the width. 1400 gives 1400/350 - 0.5 = 3.5, floored to 3,
            // with 350-wide cells. 1000 gives 2.36, floored to 2, with narrower 320 cells.
            grid.maxPerLine = Mathf.FloorToInt(width / 350.0f - 0.5f);
            if (grid.maxPerLine < 3)
            {
                grid.cellWidth = 320f;
            }
            else
            {
                grid.cellWidth = 350f;
            }

            // Reposition lays out the items in the new column count before the scroll view is
            // moved.
            grid.GetComponent<UIGrid>().Reposition();
            itemScrollView.localPosition = new Vector3(0, 225, 0);
        }



        // Each page sits one full width further right than the one before, all measured from the
        // hats page.
        Vector3 hatsPos = CategoryHats.transform.localPosition;
        CategoryHair.transform.localPosition = hatsPos + new Vector3(width * 1, 0, 0);
        CategoryFaces.transform.localPosition = hatsPos + new Vector3(width * 2, 0, 0);
        CategoryCloths.transform.localPosition = hatsPos + new Vector3(width * 3, 0, 0);
        CategoryPants.transform.localPosition = hatsPos + new Vector3(width * 4, 0, 0);

        // Child lists are rebuilt after repositioning so gamepad indices match the new layout.
        childListFaces = GetTransform(Button.Faces).GetComponentInChildren<UIGrid>().GetChildList();
        childListCloths = GetTransform(Button.Cloths).GetComponentInChildren<UIGrid>().GetChildList();
        childListHair = GetTransform(Button.Hair).GetComponentInChildren<UIGrid>().GetChildList();
        childListPants = GetTransform(Button.Pants).GetComponentInChildren<UIGrid>().GetChildList();
        childListHats = GetTransform(Button.Hats).GetComponentInChildren<UIGrid>().GetChildList();
    }

    /// <summary>
    /// Prepares the panel before it is first opened. It builds the lookups, spawns the items, sets
    /// Hats active, passes every page's items of the gender chosen below to SwitchItems with false,
    /// hooks the grids' sorting and centers on the active tab.
    /// </summary>
    public void PreloadItems()
    {
        Initialize();

        SeedLists();

        Start();

        PlayerGender swapped;
        // The first customization value picks the gender passed below: 0 picks Female and any
        // other value picks Male.
        if (GameController.Instance.GetCustomizationValues()[0] == 0)
        {
            swapped = PlayerGender.Female;
        }
        else
        {
            swapped = PlayerGender.Male;
        }

        foreach (Category category in Enum.GetValues(typeof(Category)))
        {
            // Uses each page's parent here, while UpdateCategory passes the page itself.
            SwitchItems(GetTransform(category).parent, swapped, false);
        }

        // onCustomSort gets the two-argument Sort overload, the comparison defined further down.
        // The one-argument Sort only flags a reposition.
        CategoryCloths.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += this.Sort;
        CategoryFaces.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += this.Sort;
        CategoryHair.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += this.Sort;
        CategoryHats.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += this.Sort;
        CategoryPants.Find("Item Scroll View").GetComponent<UIGrid>().onCustomSort += this.Sort;

        CenterCategory(activeButton);
    }

    /// <summary>
    /// Flags the page's grid to reposition on its next update. Every category switch calls it, so
    /// the item order reflects the latest shop states.
    /// </summary>
    public void Sort(Transform t)
    {
        t.Find("Item Scroll View").GetComponent<UIGrid>().repositionNow = true;
    }

    private void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Unity's Start, which PreloadItems also calls directly.
    /// </summary>
    private void Start()
    {
        activeButton = Button.Hats;
    }

    /// <summary>
    /// The shoulder triggers step through the categories only when this panel is on top and the
    /// offers panel is not showing.
    /// </summary>
    private void Update()
    {
        if (PanelsController.Instance.Offers && PanelsController.Instance.Offers.gameObject.activeInHierarchy)
            return;

        if (InputController.RightTriggerDown() && PanelsController.Instance.getTopPanel() == this)
        {
            GoToNextCategoryRight();
        }
        else if (InputController.LeftTriggerDown() && PanelsController.Instance.getTopPanel() == this)
        {
            GoToNextCatergoryLeft();
        }
    }

    /// <summary>
    /// SDLPanel_OnOpen runs this by name through Invoke. It highlights, centers and re-sorts the
    /// hats page without the click sound the Button_ handlers play.
    /// </summary>
    private void GoToFirstCategory()
    {
        SwitchButtonHighlight(Button.Hats);
        CenterCategory(Button.Hats);

        Sort(CategoryHats);
    }

    /// <summary>
    /// Steps one category right and puts gamepad focus on that page's first item.
    /// </summary>
    private void GoToNextCategoryRight()
    {
        Button_Right();
        SelectFirstItemInGrid();
    }

    private void GoToNextCatergoryLeft()
    {
        Button_Left();
        SelectFirstItemInGrid();
    }

    /// <summary>
    /// Adds the count at this item type's index in the current gender's counter list to the count
    /// at the same index in the unisex list. For example, 2 and 1 give 3. A missing list adds
    /// nothing, and the index is the enum's numeric value.
    /// </summary>
    public int GetAmountOfBuyableItemsInCategory(GameController.ItemType category, int compareValue = -1, bool SetToSeen = false)
    {
        int counter = 0;

        List<int> itemList;

        if (GameController.Instance.buyableDict.TryGetValue(GameController.Instance.GetPlayerGender(), out itemList))
        {
            counter = itemList[(int)category];
        }

        if (GameController.Instance.buyableDict.TryGetValue(PlayerGender.Uni, out itemList))
        {
            counter += itemList[(int)category];
        }

        return counter;
    }

    /// <summary>
    /// Totals the per-category counts over every item type value.
    /// </summary>
    public int GetAmountOfBuyableItems(int compareValue = -1)
    {
        if (compareValue == -1)
        {
            compareValue = GameController.Instance.GetPlayerCoins();
        }

        int counter = 0;

        foreach (GameController.ItemType category in Enum.GetValues(typeof(GameController.ItemType)))
        {
            counter += GetAmountOfBuyableItemsInCategory(category);
        }

        return counter;
    }

    public void DeactivateCategory()
    {
    }

    /// <summary>
    /// Maps each tab to its child by name, so all five names must exist under this panel. It then
    /// highlights Hats; with no stored sprite yet, no earlier tab is restored.
    /// </summary>
    private void InitButtons()
    {
        buttons = new Dictionary<Button, Transform>();
        buttons.Add(Button.Hats, base.transform.Find("Button_Hats"));
        buttons.Add(Button.Hair, base.transform.Find("Button_Hair"));
        buttons.Add(Button.Faces, base.transform.Find("Button_Faces"));
        buttons.Add(Button.Cloths, base.transform.Find("Button_Cloths"));
        buttons.Add(Button.Pants, base.transform.Find("Button_Pants"));

        activeButton = Button.Hats;
        SwitchButtonHighlight(Button.Hats);
    }

    /// <summary>
    /// Spawns all grid items once per instance. Later calls return at once because listSeeded stays
    /// true.
    /// </summary>
    private void SeedLists()
    {
        if (listSeeded)
            return;

        // Each grid is filled from its listed subcategories of the customizable category: three
        // for hair, two each for clothes and pants, one each for faces and hats.
        SeedDictionaryDB(FacesObj, CategoryFaces.Find("Item Scroll View"), new int[] { 2 });
        SeedDictionaryDB(HairObj, CategoryHair.Find("Item Scroll View"), new int[] { 4, 6, 9 });
        SeedDictionaryDB(HatsObj, CategoryHats.Find("Item Scroll View"), new int[] { 1 });
        SeedDictionaryDB(ShirtObj, CategoryCloths.Find("Item Scroll View"), new int[] { 5, 8 });
        SeedDictionaryDB(PantsObj, CategoryPants.Find("Item Scroll View"), new int[] { 7, 10 });

        // Zeroes every existing gender's buyable counter list in place before the spawn calls.
        foreach (PlayerGender gender in Enum.GetValues(typeof(PlayerGender)))
        {
            List<int> itemCounters;
            if (GameController.Instance.buyableDict.TryGetValue(gender, out itemCounters))
            {
                for (int i = 0; i < itemCounters.Count; ++i)
                {
                    itemCounters[i] = 0;
                }
                GameController.Instance.buyableDict[gender] = itemCounters;
            }
        }

        // Unisex items are spawned active, and each gendered set only when it matches the stored
        // player gender.
        SpawnItems(PlayerGender.Uni, true);
        SpawnItems(PlayerGender.Male, playerGender == PlayerGender.Male);
        SpawnItems(PlayerGender.Female, playerGender == PlayerGender.Female);

        listSeeded = true;
    }

    /// <summary>
    /// Hands every item of each listed subcategory to SeedDictionary in list order. An empty array
    /// adds nothing.
    /// </summary>
    private void SeedDictionaryDB(UnityEngine.Object itemObj, Transform parent, int[] items)
    {
        for (int j = 0; j < items.Length; ++j)
        {
            foreach (DBItem item in customizableCategory.getItemsFromSubCategory(items[j]))
            {
                SeedDictionary(itemObj, parent, item);
            }
        }
    }

    /// <summary>
    /// Refreshes the info on every item in one category's grid, then that category's badge. With
    /// Null the category stays null, so every badge refreshes.
    /// </summary>
    private void SetInfo(Button currentPanel)
    {
        Transform category = null;

        switch (currentPanel)
        {
            case (Button.Cloths):
                {
                    category = CategoryCloths;
                    foreach (Transform trans in CategoryCloths.Find("Item Scroll View"))
                    {
                        SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
                    }
                    break;
                }
            case (Button.Faces):
                {
                    category = CategoryFaces;
                    foreach (Transform trans in CategoryFaces.Find("Item Scroll View"))
                    {
                        SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
                    }
                    break;
                }
            case (Button.Hair):
                {
                    category = CategoryHair;
                    foreach (Transform trans in CategoryHair.Find("Item Scroll View"))
                    {
                        SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
                    }
                    break;
                }
            case (Button.Hats):
                {
                    category = CategoryHats;
                    foreach (Transform trans in CategoryHats.Find("Item Scroll View"))
                    {
                        SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
                    }
                    break;
                }
            case (Button.Pants):
                {
                    category = CategoryPants;
                    foreach (Transform trans in CategoryPants.Find("Item Scroll View"))
                    {
                        SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
                    }
                    break;
                }
            default:
                break;
        }

        UpdateCategoryCounters(category);
    }

    /// <summary>
    /// Rebuilds the cached child lists after the base grid reset so gamepad navigation indexes the
    /// current children.
    /// </summary>
    protected override void ResetGrid()
    {
        base.ResetGrid();

        childListCloths = GetTransform(Button.Cloths).GetComponentInChildren<UIGrid>().GetChildList(); ;
        childListFaces = GetTransform(Button.Faces).GetComponentInChildren<UIGrid>().GetChildList(); ;
        childListHair = GetTransform(Button.Hair).GetComponentInChildren<UIGrid>().GetChildList(); ;
        childListPants = GetTransform(Button.Pants).GetComponentInChildren<UIGrid>().GetChildList(); ;
        childListHats = GetTransform(Button.Hats).GetComponentInChildren<UIGrid>().GetChildList(); ;
    
    }

    /// <summary>
    /// Comparison for the grids. Items with a shop record come before those without. Between two
    /// records, the higher rank from stateOrder comes first. Ascending price breaks the remaining
    /// ties. Example: statuses 1 and 3 rank 3 and 1, so the status-1 item sorts first; with no
    /// records, prices 50 and 100 put the 50 first.
    /// </summary>
    int Sort(Transform a, Transform b)
    {
        CustomizationItem itemA = a.GetComponent<CustomizationItem>();
        CustomizationItem itemB = b.GetComponent<CustomizationItem>();

        int priceA = DB.instance.GetItem(itemA.itemCode).GetItemType().price;
        int priceB = DB.instance.GetItem(itemB.itemCode).GetItemType().price;
        List<ShoppedItemClass> shoppedItems = GameController.Instance.GetShoppedItems();
        ShoppedItemClass shoppedItemA = shoppedItems.Find(x => x.code == itemA.itemCode);
        ShoppedItemClass shoppedItemB = shoppedItems.Find(x => x.code == itemB.itemCode);
        // Rank per stored status value, indexed by the status itself, so statuses must be 0–3.
        int[] stateOrder = new[] { 0, 3, 2, 1 };
        if (shoppedItemA != null && shoppedItemB != null)
        {
            if (stateOrder[shoppedItemA.status] > stateOrder[shoppedItemB.status])
            {
                return -1;
            }
            else if (stateOrder[shoppedItemA.status] < stateOrder[shoppedItemB.status])
            {
                return 1;
            }
        }
        else if (shoppedItemA == null != (shoppedItemB == null))
        {
            // Exactly one item has a record, and that one goes first.
            if (shoppedItemA != null)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        if (priceA < priceB)
        {
            return -1;
        }
        else if (priceA > priceB)
        {
            return 1;
        }

        return 0;
    }

    private void AdjustMenu()
    {

        if (!GameController.Instance.UseAdjustedMenu())
        {
            return;
        }
    }

    /// <summary>
    /// Enables swiping while the panel is active and refreshes all badges.
    /// </summary>
    protected override void SDLPanel_OnEnable()
    {
        swipeDetector.PanelActive = true;

        if (freshOpen)
        {
            PanelsController.Instance.MenuHUD.PlayOpeningTweens();
        }
        freshOpen = false;

        UpdateCategoryCounters();
    }

    /// <summary>
    /// On each open it tracks the view, clears the remembered grid item, switches the game to menu
    /// state, and then either seeds the lists the first time or refreshes the item info.
    /// </summary>
    protected override void SDLPanel_OnOpen()
    {
        GameController.Instance.TrackView("CUSTOMIZATION");

        lastSelectedGridItem = null;
        freshOpen = true;

        GameController.Instance.SetState(GameController.GameState.Menu);

        if (!listSeeded)
        {
            SeedLists();
        }
        else
        {
            SetAllInfo();
        }

        customizableCategory = DB.instance.GetCategory(2);

        AdjustMenu();

        if (lastCategory != Button.Null)
        {
            DeactivateCategory();
        }

        //fixing some bugs that happen when anchors are not loaded on the first frame on Android
        Invoke("AdjustCategorySizes", 0.01f);
        // Both delayed calls name their methods by string, so renaming AdjustCategorySizes or
        // GoToFirstCategory would stop them from running.
        Invoke("GoToFirstCategory", 0.01f);
    }

    protected override void SDLPanel_OnDisable()
    {
        swipeDetector.PanelActive = false;
    }

    protected override void SDLPanel_OnClose()
    {
        base.SDLPanel_OnClose();
    }

    /// <summary>
    /// Callback from the confirmation popup opened in Button_SelectItem. On yes, it buys the item
    /// if coins suffice or opens the coin offers if not. Unless the purchase succeeded, the preview
    /// is rolled back using currentItemCode. Then depth, swiping and the category page are
    /// restored.
    /// </summary>
    public void PopupResult(bool result)
    {
        GameController.Instance.PopTrackedView();

        bool changed = true;

        if (result == true)
        {
            int itemPrice = DB.instance.GetItem(selectedItem).GetItemType().price;
            if (GameController.Instance.GetPlayerCoins() < itemPrice)
            {
                PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Coins);
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers);
            }
            else
            {
                bool success = Buy(selectedItem);
                if (success == true)
                {
                    changed = false;
                }
            }
        }

        if (changed == true)
        {
            // Rollback rules: a positive saved code re-applies that item. -1 removes the previewed
            // item. Any other value unsets the item whose code is its absolute value, so -42
            // unsets 42.
            if (currentItemCode > 0)
            {
                shopPlayer.SetSprite(currentItemCode, GameController.Instance.GetSpriteColor(currentItemCode));
                shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
            }
            else if (currentItemCode == -1)
            {
                shopPlayer.UnsetSprite(selectedItem);
            }
            else
            {
                shopPlayer.UnsetSprite(Mathf.Abs(currentItemCode));
            }
        }

        shopPlayer.SetDepth(0);
        swipeDetect.PanelActive = true;
        GetTransform(currentCategory).transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Flips the gender, then updates every category page (UpdateCategory re-switches those whose
    /// stored gender differs), re-centers the active tab and refreshes the badges.
    /// </summary>
    public void Switch()
    {
        SwitchGender();

        UpdateCategories();
        CenterCategory(activeButton);

        UpdateCategoryCounters();
    }

    //Functions called by buttons.
    public void Button_Gender()
    {
        AudioController.Instance.PlaySound(SoundClip.Equip);
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        Switch();
    }

    /// <summary>
    /// Raises the figure's depth, then opens the colorization panel.
    /// </summary>
    public void Button_Color()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        shopPlayer.SetDepth(1);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.Colorization);
    }

    /// <summary>
    /// Handles a tap or gamepad press on a grid item; with no argument it uses the focused element.
    /// Bought items toggle equip. Try-on and one-time items open a purchase popup with a preview.
    /// Anything else plays a locked bounce. It always ends by refreshing the current category's
    /// info.
    /// </summary>
    public override void Button_SelectItem(GameObject go = null)
    {
        if (!IsEnabled)
            return;

        if (go == null && PanelsController.Instance.GamepadController.activeElement != null)
        {
            go = PanelsController.Instance.GamepadController.activeElement.gameObject;
        }

        int itemCode = go.GetComponent<CustomizationItem>().itemCode;
        int subcategory = go.GetComponent<CustomizationItem>().subcategory;
        ShoppedItemClass si = GameController.Instance.GetShoppedItems().Find(x => x.code == itemCode);

        if (si != null && si.status == (int)ShopItemState.Bought)
        {
            AudioController.Instance.PlaySound(SoundClip.Equip);
            if (!IsEquiped(itemCode))
            {
                // Equips by storing the item code in the slot of its first customizable and
                // drawing it on the figure.
                GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, itemCode);
                shopPlayer.SetSprite(itemCode, GameController.Instance.GetSpriteColor(itemCode));
                shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());

            }
            //void unequip
            else if (subcategory != 5 && subcategory != 7 && subcategory != 8 && subcategory != 10)
            {
                // Unequip stores the negated code. Subcategories 5, 7, 8 and 10, the ones seeded
                // into the clothes and pants grids, skip this branch and stay equipped.
                GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, -itemCode);
                shopPlayer.UnsetSprite(itemCode);
            }
        }
        else if (si != null && (si.status == (int)ShopItemState.InTryOn || si.status == (int)ShopItemState.OneTimeBuy))
        {
            AudioController.Instance.PlaySound(SoundClip.Equip);
            if (si.status == (int)ShopItemState.InTryOn)
            {
                // The counter decremented belongs to the unisex list when the item is in the
                // current category's unisex spawned list, and otherwise to the player's gender
                // list. The index comes from the name of the item's grand-parent.
                PlayerGender myGender = playerGender;
                Dictionary<PlayerGender, List<Panel_CustomizationBase.SpawnedItem>> tmpdic;
                List<Panel_CustomizationBase.SpawnedItem> list;

                if (categories.TryGetValue(GetCategory(currentCategory), out tmpdic) && tmpdic.TryGetValue(PlayerGender.Uni, out list))
                {
                    Panel_CustomizationBase.SpawnedItem sp = list.Find(x => x.item.code == itemCode);
                    if (sp.go != null)
                    {
                        myGender = PlayerGender.Uni;
                    }
                }

                List<int> itemCounters;
                if (GameController.Instance.buyableDict.TryGetValue(myGender, out itemCounters))
                {
                    itemCounters[(int)this.GetItemType(go.transform.parent.parent.name)]--;
                }
                // Moved to one-time status, so a later press takes no decrement.
                si.status = (int)ShopItemState.OneTimeBuy;
            }

            selectedItem = itemCode;
            PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp);
            currentItemCustomizable = (Customizable)DB.instance.GetItem(selectedItem).GetItemType().customizables[0].customizableType;
            // Saves the slot's current value before the preview overwrites the figure, so
            // PopupResult can restore it.
            currentItemCode = GameController.Instance.GetCustomizationValues()[GameController.Instance.SavedCustomizableToInt(currentItemCustomizable)];
            shopPlayer.SetSprite(selectedItem, DB.instance.GetItem(itemCode).GetItemType().spritecolor);
            shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
            Panel_Popup panel = (Panel_Popup)PanelsController.Instance.PopUp;
            // The popup's answer goes to PopupResult.
            panel.Init(this.PopupResult, Language.Get("T_CONFIRMATION"));

            GameController.Instance.TrackView("CUSTOMIZATION_PURCHASE_POPUP");

            shopPlayer.SetDepth(1);

            swipeDetect.CancelSwipe();
        }
        else if (si != null && si.status == (int)ShopItemState.InTryOn)
        {
            AudioController.Instance.PlaySound(SoundClip.Equip);
            if (si.status == (int)ShopItemState.InTryOn)
            {
                si.status = (int)ShopItemState.OneTimeBuy;
            }
        }
        else
        {
            AudioController.Instance.PlaySound(SoundClip.ItemLocked);
            // The first locked press adds a scale tween from 1 to 1.2 over 0.2 s, whose onFinished
            // plays it back in reverse. Later presses replay it forward.
            if (go.GetComponent<TweenScale>() == null)
            {
                go.AddComponent<TweenScale>();
                tweenScale = go.GetComponent<TweenScale>();
                tweenScale.from = Vector3.one;
                tweenScale.to = new Vector3(1.2f, 1.2f, 1f);
                tweenScale.duration = 0.2f;
                List<EventDelegate> returned = new List<EventDelegate>();
                returned.Add(new EventDelegate(tweenScale, "PlayReverse"));
                tweenScale.onFinished = returned;
            }
            else
            {
                tweenScale = go.GetComponent<TweenScale>();
                tweenScale.PlayForward();
            }
        }

        SetInfo(currentCategory);
    }

    TweenScale tweenScale;

    /// <summary>
    /// Charges the price and records the item as bought only when coins cover it; otherwise it
    /// returns false with nothing changed. On success it also updates the coin label, sends
    /// tracking, achievement and expense info, equips the item and refreshes the active tab's info.
    /// </summary>
    private bool Buy(int itemCode)
    {
        int itemPrice = DB.instance.GetItem(itemCode).GetItemType().price;
        if (GameController.Instance.GetPlayerCoins() >= itemPrice)
        {
            GameController.Instance.SetPlayerCoins(GameController.Instance.GetPlayerCoins() - itemPrice);
            GameController.Instance.AddShoppedItem(itemCode, ShopItemState.Bought);
            PanelsController.Instance.MenuHUD.UpdateCoinLabel();
            GameController.Instance.TrackEvent("PURCHASE", "CUSTOMIZATION", DB.instance.GetItem(itemCode).name.ToUpper());
            Customizable customizable = (Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType;
            // The achievement target is chosen by the item's first customizable type; other types
            // send none.
            if (customizable == Customizable.Top || customizable == Customizable.Pelvis)
            {
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Cloth));
            }
            else if (customizable == Customizable.Glasses)
            {
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Mask));
            }
            else if (customizable == Customizable.Beard)
            {
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Beard));
            }
            else if (customizable == Customizable.Nose || customizable == Customizable.EarLeft)
            {
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Piercing));
            }
            else if (customizable == Customizable.HairFront)
            {
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Hair));
            }
            HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Expenses, itemPrice));
            GameController.Instance.SetCustomizationValues((Customizable)DB.instance.GetItem(itemCode).GetItemType().customizables[0].customizableType, itemCode);
            shopPlayer.SetSprite(itemCode, DB.instance.GetItem(itemCode).GetItemType().spritecolor);
            shopPlayer.SetSkinColor(GameController.Instance.GetPlayerSkinColor());
            SetInfo(activeButton);
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no argument every badge refreshes; otherwise only the badge whose own transform is the
    /// given one.
    /// </summary>
    public void UpdateCategoryCounters(Transform category = null)
    {
        foreach (ShowBuyableCount counter in counters)
        {
            if (category == null || counter.transform == category)
            {
                counter.SetCount();
            }
        }
    }


    public void Button_Randomize()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        Randomize();
    }

    /// <summary>
    /// Steps one category left based on the name of the currently centered page, wrapping from Hats
    /// to Pants. Any other name does nothing. The click sound plays here and again in the called
    /// handler.
    /// </summary>
    public void Button_Left()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        switch (ItemScrollviewCenterer.centeredObject.name)
        {
            case ("Hair"):
            {
                Button_Hats();
                break;
            }
            case ("Faces"):
            {
                Button_Hair();
                break;
            }
            case ("Cloths"):
            {
                Button_Faces();
                break;
            }
            case ("Pants"):
            {
                Button_Cloths();
                break;
            }
            case ("Hats"):
            {
                Button_Pants();
                break;
            }
        }
    }

    /// <summary>
    /// Rightward counterpart of Button_Left, wrapping from Pants to Hats.
    /// </summary>
    public void Button_Right()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        switch (ItemScrollviewCenterer.centeredObject.transform.name)
        {
            case ("Hats"):
                {
                    Button_Hair();
                    break;
                }
            case ("Hair"):
                {
                    Button_Faces();
                    break;
                }
            case ("Faces"):
                {
                    Button_Cloths();
                    break;
                }
            case ("Cloths"):
                {
                    Button_Pants();
                    break;
                }
            case ("Pants"):
                {
                    Button_Hats();
                    break;
                }
        }
    }

    public void UpdateCategories()
    {
        foreach (Panel_Customization.Button c in Enum.GetValues(typeof(Panel_Customization.Button)))
        {
            if (c != Panel_Customization.Button.Null)
            {
                UpdateCategory(c);
            }
        }
    }

    /// <summary>
    /// Acts only when the player's gender differs from the one recorded for this category. It then
    /// refreshes the item info, passes the opposite gender's items to SwitchItems with false and
    /// the current gender's with true, rebuilds the child lists and records the new gender.
    /// </summary>
    public void UpdateCategory(Button category)
    {

        PlayerGender oldGender = categoryGender[this.GetCategory(category)];
        playerGender = GameController.Instance.GetPlayerGender();
        if (oldGender != playerGender)
        {
            foreach (Transform trans in this.GetTransform(category).Find("Item Scroll View"))
            {
                SetItemInfo(trans.gameObject, DB.instance.GetItem(trans.GetComponent<CustomizationItem>().itemCode));
            }

            PlayerGender swap;
            if (playerGender == PlayerGender.Female)
            {
                // Any gender other than Female, such as Uni, makes Female the one passed with
                // false.
                swap = PlayerGender.Male;
            }
            else
            {
                swap = PlayerGender.Female;
            }

            SwitchItems(GetTransform(category), swap, false);
            SwitchItems(GetTransform(category), playerGender, true);
            ResetGrid();
            categoryGender[GetCategory(category)] = playerGender;
        }
    }

    /// <summary>
    /// Sets currentCategory and moves the strip and scrollbar. Unlike the Button_ handlers, it
    /// leaves the tab highlight, lastCategory, sorting and sound alone. Null changes only the
    /// fields.
    /// </summary>
    private void CenterCategory(Button btn)
    {
        currentCategory = btn;
        lastSelectedGridItem = null;

        switch (btn)
        {
            case Button.Cloths:
            {
                ItemScrollviewCenterer.CenterOn(CategoryCloths);
                SetScrollbar(CategoryCloths);
            }
            break;
            case Button.Faces:
            {
                ItemScrollviewCenterer.CenterOn(CategoryFaces);
                SetScrollbar(CategoryFaces);
            }
            break;
            case Button.Hair:
            {
                ItemScrollviewCenterer.CenterOn(CategoryHair);
                SetScrollbar(CategoryHair);
            }
            break;
            case Button.Hats:
            {
                ItemScrollviewCenterer.CenterOn(CategoryHats);
                SetScrollbar(CategoryHats);
            }
            break;
            case Button.Pants:
            {
                ItemScrollviewCenterer.CenterOn(CategoryPants);
                SetScrollbar(CategoryPants);
            }
            break;
        }
    }

    /// <summary>
    /// One shared scrollbar serves all five pages. It is detached from every page, attached to the
    /// given page's scroll view and rewired so dragging it scrolls that view, which is then reset
    /// to its start.
    /// </summary>
    private void SetScrollbar(Transform t)
    {
        CategoryCloths.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar = null;
        CategoryFaces.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar = null;
        CategoryHair.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar = null;
        CategoryHats.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar = null;
        CategoryPants.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar = null;

        UIScrollView active = t.GetComponent<UIDragScrollView>().scrollView;
        active.verticalScrollBar = Scrollbar;

        Scrollbar.onChange.Clear();
        Scrollbar.onChange.Add(new EventDelegate(active, "OnScrollBar"));

        active.UpdateScrollbars();
        active.ResetPosition();
    }

    private void SetButton()
    {
    }

    private void UnSetButton()
    {
    }

    /// <summary>
    /// Each category handler records the previous category, clears the remembered grid item, flags
    /// a re-sort, centers the page, moves the highlight and then the scrollbar. The other four
    /// differ only in category.
    /// </summary>
    public void Button_Cloths()
    {
        lastCategory = currentCategory;
        currentCategory = Button.Cloths;
        lastSelectedGridItem = null;

        this.Sort(CategoryCloths);

        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        ItemScrollviewCenterer.CenterOn(CategoryCloths);
        SwitchButtonHighlight(currentCategory);

        SetScrollbar(CategoryCloths);
    }

    public void Button_Faces()
    {

        lastCategory = currentCategory;
        currentCategory = Button.Faces;
        lastSelectedGridItem = null;

        this.Sort(CategoryFaces);

        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        ItemScrollviewCenterer.CenterOn(CategoryFaces);
        SwitchButtonHighlight(currentCategory);

        SetScrollbar(CategoryFaces);
    }

    public void Button_Hair()
    {
        lastCategory = currentCategory;
        currentCategory = Button.Hair;
        lastSelectedGridItem = null;

        this.Sort(CategoryHair);

        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        ItemScrollviewCenterer.CenterOn(CategoryHair);
        SwitchButtonHighlight(currentCategory);

        SetScrollbar(CategoryHair);
    }

    public void Button_Hats()
    {

        lastCategory = currentCategory;
        currentCategory = Button.Hats;
        lastSelectedGridItem = null;

        this.Sort(CategoryHats);

        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        ItemScrollviewCenterer.CenterOn(CategoryHats);
        SwitchButtonHighlight(currentCategory);

        SetScrollbar(CategoryHats);
    }

    public void Button_Pants()
    {
        lastCategory = currentCategory;
        currentCategory = Button.Pants;
        lastSelectedGridItem = null;

        this.Sort(CategoryPants);

        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        ItemScrollviewCenterer.CenterOn(CategoryPants);
        SwitchButtonHighlight(currentCategory);

        SetScrollbar(CategoryPants);
    }

    /// <summary>
    /// Restores the previous tab's normal sprite and re-enables its button. It then disables the
    /// new tab's button, shows its pressed sprite and stores its normal sprite for next time.
    /// InitButtons must have filled the buttons map first.
    /// </summary>
    private void SwitchButtonHighlight(Button newBtn)
    {
        int oldBtn = -1;
        if (!string.IsNullOrEmpty(oldBtnSprite))
        {
            buttons[activeButton].GetComponent<UIButton>().normalSprite = oldBtnSprite;
            oldBtn = (int)activeButton;
        }

        buttons[activeButton].GetComponent<UIButton>().enabled = true;

        activeButton = newBtn;
        var showBuyableCount = buttons[activeButton].Find("ShoppingCounter").GetComponent<ShowBuyableCount>();

        // oldBtn stays -1 only when no sprite was stored yet, which is the very first call.
        if (oldBtn != -1)
        {
            ShowBuyableCount oldBtcShowBuyableCount = buttons[(Button) oldBtn].Find("ShoppingCounter").GetComponent<ShowBuyableCount>();
            // The old tab's badge takes the tween phase of the new tab's badge, or else of the
            // first other badge that is tweening, so their animations stay in step.
            if (showBuyableCount.IsTweening())
            {
                    
                oldBtcShowBuyableCount.SetTweenFactor(showBuyableCount.GetTweenFactor());
            }
            else
            {
                foreach (var showCount in counters)
                {
                    if (showCount.IsTweening())
                    {
                        oldBtcShowBuyableCount.SetTweenFactor(showCount.GetTweenFactor());
                        break;
                    }
                }
            }

            // The old badge may animate again unless both badges share a parent name, and the new
            // tab's badge stops.
            if (oldBtcShowBuyableCount.transform.parent.name != showBuyableCount.transform.parent.name)
            {
                oldBtcShowBuyableCount.AllowTween(true);
            }

            showBuyableCount.AllowTween(false);
        }

        oldBtnSprite = buttons[activeButton].GetComponent<UIButton>().normalSprite;

        buttons[activeButton].GetComponent<UIButton>().enabled = false;
        buttons[activeButton].GetComponent<UISprite>().spriteName = buttons[activeButton].GetComponent<UIButton>().pressedSprite;
    }

    /// <summary>
    /// Routes the shared back action to the back button's handler.
    /// </summary>
    public override void Back()
    {
        Button_Back();
    }

    /// <summary>
    /// Resets the figure's animator, then leaves. If the panel below in the stack is backstage, it
    /// fades back there with its transition; otherwise it does a plain fade close. With fewer than
    /// two panels stacked, nothing closes.
    /// </summary>
    public override void Button_Back()
    {
        shopPlayer.transform.Find("Player_Rig").GetComponent<Animator>().SetTrigger("Reset");
        if (PanelsController.Instance.PanelStack.Count - 2 >= 0)
        {
            if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
            {
                PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Customization);
            }
            else
            {
                PanelsController.Instance.FadeClosePanel(this, Color.black);
            }
        }
    }

    /// <summary>
    /// Fades from this panel to the in-app panel.
    /// </summary>
    public void Button_InApp()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true);
    }

    #region selectionswitch

    /// <summary>
    /// Returns the cached list for currentCategory; Null falls back to clothes.
    /// </summary>
    public BetterList<Transform> GetChildList()
    {
        switch (currentCategory)
        {
            case Button.Cloths:
                return childListCloths;
            case Button.Faces:
                return childListFaces;
            case Button.Hair:
                return childListHair;
            case Button.Hats:
                return childListHats;
            case Button.Pants:
                return childListPants;
            default:
                return childListCloths;
        }
    }
    /// <summary>
    /// Returns focus to the remembered grid item when its position passes the check for the menu
    /// focus came from; otherwise it focuses the first item. current is one-based. With 3 per row,
    /// indices 0 and 1 give 1 and 2 and pass the top-menu test, while index 2 gives 3/3 = 1 and
    /// fails. Indices 0, 3 and 6 pass the left-menu test.
    /// </summary>
    public void SelectLastGridItem()
    {
        if (lastSelectedGridItem != null)
        {
            Transform category = GetTransform(currentCategory);
            UIGrid grid = category.GetComponentInChildren<UIGrid>();
            int current = GetChildList().IndexOf(lastSelectedGridItem.transform) + 1;

            for (int i = 0; i < topMenu.Count; i++)
            {
                if (current / grid.maxPerLine < 1 && topMenu[i] == LastSelectedElement)
                {
                    PanelsController.Instance.GamepadController.SelectElement(lastSelectedGridItem);
                    return;
                }
            }

            for (int i = 0; i < leftMenu.Count; i++)
            {
                if (current % grid.maxPerLine == 1 && leftMenu[i] == LastSelectedElement)
                {
                    PanelsController.Instance.GamepadController.SelectElement(lastSelectedGridItem);
                    return;
                }
            }
        }

        this.SelectFirstItemInGrid();
    }

    #endregion
}
