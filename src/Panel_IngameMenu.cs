/*
 * Drives the in-game main menu. On open it refreshes the buyable counters, sets the menu state,
 * updates the play button sprite and re-arms the mini game button. The mini game button charges a
 * heart unless a free run is left, and opens the offers panel when neither is available.
 * RefreshShownButtons toggles the mini game button and the free or paid label, then rebuilds
 * gamepad links through RefreshGPNavigation, which skips selecting an element while Hide has the
 * panel faded out.
 */
using UnityEngine;
using galrerel;

public class Panel_IngameMenu : Panel
{
	[SerializeField] private ShowBuyableCount backstageCounter;
	[SerializeField] private GPSelectableElement miniGameButton;
	[SerializeField] private GPSelectableElement playButton;

	[SerializeField] private UILabel freeLabel;
	[SerializeField] private UILabel payLabel;
	
	private bool hidden = false;
	/// <summary>
	/// Set after a mini game starts and cleared in SDLPanel_OnOpen, so one open can start and
	/// charge at most one run.
	/// </summary>
	private bool clickedMinigame;
	
	private void Start()
	{
		
	}

	public override void Back ()
	{
		Button_Back();
	}

	protected override void SDLPanel_OnOpen()
	{
		PanelsController.Instance.MenuHUD.UpdateBuyableCounter();
		
		GameController.Instance.SetState(GameController.GameState.Menu);

		if(PanelsController.Instance.MainMenu.gameObject.activeInHierarchy == true)
		{
			PanelsController.Instance.MainMenu.UnHide();
		}

		UpdateBuyableCounter();
		
		PanelsController.Instance.SetButtonSprite(NavButtons.ButtonType.Play, playButton.GetComponent<UIButton>());
		clickedMinigame = false;
	}
	
	protected override void SDLPanel_OnEnable()
	{
		if(!GameController.Instance.IsTutorialRun())
		{
			PanelsController.Instance.MenuHUD.SetMenuHud(true, string.Empty, true, false, false, false, false, false, true);
		}
	}

	/// <summary>
	/// Refreshes the backstage counter when one is assigned.
	/// </summary>
	public void UpdateBuyableCounter(int comparevalue = -1)
	{
		if(backstageCounter != null)
		{
			backstageCounter.UpdateCount();
		}
	}

	public void Button_Back()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		
		PanelsController.Instance.OpenPanel(PanelsController.Instance.PausePanel);
	}
	
	public void Button_Play()
	{
		PanelsController.Instance.MenuHUD.Button_Play(false);
	}
	
	public void Button_Backstage()
	{
		PanelsController.Instance.MenuHUD.Button_Backstage();
	}
	
	public void Button_MiniGame()
	{
		if(clickedMinigame)
		{
			return;
		}
		bool isFree = GameController.Instance.MiniGameIsFree();
		// A paid run needs a heart; with none, the offers panel opens and nothing is charged.
		if(!isFree && GameController.Instance.GetHearts() == 0)
		{
			AudioController.Instance.PlaySound(SoundClip.ButtonClick);
			PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers);
			return;
		}
		else
		{
			if(!isFree)
			{
				GameController.Instance.DecrementHearts();
			}
			else
			{
				// A free run uses up one free mini game, and the label shows the new count.
				GameController.Instance.DecrementFreeMinigames(1);
				freeLabel.text = GameController.Instance.GetFreeMiniGames().ToString() + " x " + Language.Get("T_FREE");
			}
				
			PanelsController.Instance.MenuHUD.UpdateHeartLabel();
			PanelsController.Instance.MenuHUD.Button_MiniGame();
			
			GameController.Instance.TrackEvent("MINIGAME", "START", isFree ? "FREE" : "PAID");
		}
		clickedMinigame = true;
		
	}
	
	public void Hide()
	{
		// Only the alpha changes, so the panel stays active in the hierarchy.
		this.GetComponent<UIPanel>().alpha = 0;
		hidden = true;
	}
	
	public void UnHide()
	{
		this.GetComponent<UIPanel>().alpha = 1;
		hidden = false;
	}
	
	public override void RefreshGPNavigation()
	{
		// With the mini game enabled, its button is the default and links down and right to play,
		// and play links back up and left to it.
		if(GameController.Instance.MiniGameIsEnabled())
		{
			DefaultSelectedButton = miniGameButton;
			DefaultSelectedButton.DOWN = playButton;
			
			DefaultSelectedButton.RIGHT = DefaultSelectedButton.DOWN;
			DefaultSelectedButton.DOWN.UP = DefaultSelectedButton;
			DefaultSelectedButton.DOWN.LEFT = DefaultSelectedButton;
		}
		else
		{
			DefaultSelectedButton = playButton;
			DefaultSelectedButton.DOWN = null;
			DefaultSelectedButton.RIGHT = null;
			DefaultSelectedButton.LEFT = null;
			DefaultSelectedButton.UP = null;
		}
		// No default element is selected while the panel is hidden or the analytics panel is
		// showing.
		if(!hidden && !PanelsController.Instance.Analytics.gameObject.activeInHierarchy)
		{
			GPSelectDefaultElement();
		}
	}
	
	public void RefreshShownButtons()
	{
		bool miniGameEnabled = GameController.Instance.MiniGameIsEnabled();
		
		miniGameButton.gameObject.SetActive(miniGameEnabled);
		
		if(GameController.Instance.MiniGameIsFree())
		{
			freeLabel.gameObject.SetActive(true);
			payLabel.gameObject.SetActive(false);
			freeLabel.text = GameController.Instance.GetFreeMiniGames().ToString() + " x " + Language.Get("T_FREE");
		}
		else
		{
			freeLabel.gameObject.SetActive(false);
			payLabel.gameObject.SetActive(true);
		}
		RefreshGPNavigation();
	}
}
