/*
 * Lists upgradeable items in a vertically sorted table inside a scroll view, folding all but one
 * item's text and letting a gamepad move through them as a single column. On open it tracks the
 * view, switches the game to the menu state and, after short delays, resets the scroll view and
 * rebuilds the list of navigable items. LateUpdate keeps the table laid out and the scroll view's
 * x position fixed every frame. Back either fades to the backstage panel or fades this panel
 * closed, depending on which panel lies beneath it on the panel stack.
 */
using UnityEngine;
using System;

public class Panel_Upgrade : Panel
{
    [SerializeField]
    private UpgradeableItem[] Upgrades;
    private Transform scrollView;

	BetterList<GPSelectableElement> ChildList = new BetterList<GPSelectableElement>();

    [SerializeField]
    private HG_UITable_SortY table;
    
    private const float buttonOffset = 50;

    private GameObject unfoldedItem;

    /// <summary>
    /// The table is repositioned every frame and the scroll view's x is reset, so only its y
    /// changes when scrolling.
    /// </summary>
    void LateUpdate()
    {
        table.Reposition();
        scrollView.localPosition = new Vector3(-145.9888f, scrollView.localPosition.y, 0);
    }

    void Start()
    {
        scrollView = transform.Find("Background/BG/Scroll View");
    }

	protected override void SDLPanel_OnOpen(){
		GameController.Instance.TrackView("UPGRADES");
		GameController.Instance.SetState(GameController.GameState.Menu);
		
		// The lookup repeats here in case Start has not set the field yet.
		if (scrollView == null)
		{
			scrollView = transform.Find("Background/BG/Scroll View");
		}
		
		// The scroll view reset runs after 0.05 seconds and the navigation rebuild after 0.1
		// seconds, so the list is gathered after the view is reset.
		Invoke("RepositionScrollview", 0.05f);
		Invoke("RefreshGPNavigation",0.1f);
		
		// Passing null folds every active item.
		FoldOthers(null);
	}
	
	void RepositionScrollview(){
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

    public override void Back()
    {
        Button_Back();
    }

    /// <summary>
    /// Counts the items whose saved upgrade level is -1.
    /// </summary>
    public int GetAmountOfBuyableUpgrades(int comparevalue = -1)
    {
        if (comparevalue == -1)
        {
            comparevalue = GameController.Instance.GetPlayerCoins();
        }
        int count = 0;

        foreach (UpgradeableItem item in Upgrades)
        {
            if (item.GetUpgradeLevelFromSavegame() == -1)
            {
                count += 1;
            }
        }
        return count;
    }

    public void Button_Back()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        // Index Count - 2 is the panel below this one when this panel is on top; at least two
        // panels must be on the stack.
        if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
        {
			PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Upgrade);
        }
        else
        {
            PanelsController.Instance.FadeClosePanel(this, Color.black);
        }
    }

    public void Button_InApp()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black);
    }

    public void FoldOthers(UpgradeableItem notme)
    {
        foreach (UpgradeableItem item in Upgrades)
        {
            // Items that are not active in the hierarchy are left as they are.
            if (item != notme && item.gameObject.activeInHierarchy)
            {
                item.FoldText(true);
            }
        }
    }
	
	public override void RefreshGPNavigation(){
		
		ChildList.Clear();
		
		// Only selectable elements that also carry an UpgradeableItem join the list, in hierarchy
		// order; the first becomes the remembered selection, so at least one is needed.
		foreach (GPSelectableElement element in scrollView.GetComponentsInChildren<GPSelectableElement>()){
			if (element.GetComponent<UpgradeableItem>() != null){
				ChildList.Add(element);
			}
		}
        LastSelectedChildElement = ChildList[0];
	}
	
	public void SelectFirstItemInGrid(){
		PanelsController.Instance.GamepadController.SelectElement(ChildList[0]);
	
		// The centering component is enabled only around the CenterOn call, the same pattern
		// SelectGridItemNeighbour uses.
		UICenterOnChild cooc = transform.GetComponentInChildren<UICenterOnChild>();
		cooc.enabled = true;
		cooc.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
		cooc.enabled = false;
			
	}
	
	public void SelectGridItemNeighbour_Left(){
		SelectGridItemNeighbour(GPSelectableElement.Neighbour.Left);
	}
	
	public void SelectGridItemNeighbour_Right(){
		SelectGridItemNeighbour(GPSelectableElement.Neighbour.Right);
	}
	
	public void SelectGridItemNeighbour_Up(){
		SelectGridItemNeighbour(GPSelectableElement.Neighbour.Up);
	}
	
	public void SelectGridItemNeighbour_Down(){
		SelectGridItemNeighbour(GPSelectableElement.Neighbour.Down);
	}
	
	void SelectGridItemNeighbour(GPSelectableElement.Neighbour neighbour){
		
		// IndexOf gives -1 when the active element is not in the list, which the Up case treats
		// like the first item.
		int currentIndex = ChildList.IndexOf(PanelsController.Instance.GamepadController.activeElement);
		int goal = currentIndex;
		
		UICenterOnChild cooc = transform.GetComponentInChildren<UICenterOnChild>();
		
		switch(neighbour){
			case GPSelectableElement.Neighbour.Up:
				// Up from the first item hands focus to the HUD, folding all items only if the HUD
				// is selectable.
				if (currentIndex < 1) {
					SelectDefaultHUDElement();				
					if(PanelsController.Instance.HUDSelectable())
						FoldOthers(null);
						
					return;	
				} else {
					goal--;		
				}
				break;
				
			case GPSelectableElement.Neighbour.Down:
				// Down from the last item does nothing.
				if (currentIndex >= ChildList.size-1) {
					return; 
				} else {
					goal++;
				}
				break;
				
			case GPSelectableElement.Neighbour.Left:
				// Any index modulo 1 is 0, so Left returns focus to the panel's default button,
				// folds all items and centers the first one.
				if (currentIndex % (1) == 0) {
					PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
					FoldOthers(null);
					cooc.enabled = true;
					cooc.CenterOn(ChildList[0].transform);
					cooc.enabled = false;
					return;
				} else {
					if(currentIndex != 0)
                        goal--;
				}
				break;
				
			// Right never moves the selection.
			case GPSelectableElement.Neighbour.Right:
				return;	
		}
		
		if(goal == currentIndex)
			return;
		
		PanelsController.Instance.GamepadController.SelectElement(ChildList[goal]);
		
		
		
		// springStrength 3 sets how fast the centering moves toward the new item.
		cooc.enabled = true;
		cooc.springStrength = 3;
		cooc.CenterOn(PanelsController.Instance.GamepadController.activeElement.transform);
		cooc.enabled = false;
	}

}
