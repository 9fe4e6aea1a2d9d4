/*
 * Builds and drives a panel's bar of navigation buttons. Awake caches the parent Panel and this
 * object's TweenScale, then SetUpButtons shows only the buttons that panel lists and sizes the bar
 * around them. Expand and Close run the scale tween open or shut. Each click handler checks
 * BlockButton and passes its ButtonType to the panel's OnNavButtonClicked.
 */
using UnityEngine;


/* ******************************************** NavButtons *************************************************/

public class NavButtons : MonoBehaviour
{
	#region private fields

	/// <summary>
	/// Guards Init so the references are fetched only once.
	/// </summary>
	private bool init = false;

	private bool inputBlocked = false;

	private TweenScale ExpandTween;

	private Panel myPanel;

	#endregion

	#region public enums

	/// <summary>
	/// Member names matter: SetUpButtons finds each button as "Button_" plus the name, e.g. Play
	/// gives "Button_Play". The numeric values are not in declaration order.
	/// </summary>
	public enum ButtonType
	{
		Abort       = 0,
		GiveUp      = 1,
		Restart     = 2,
		Options     = 4,
		Info        = 3,
		Map         = 6,
		Backstage   = 5,
		Play        = 7,
		Confirm     = 8,
		Null        = -1,
	}

	#endregion

	#region serialized private fields

    /// <summary>
    /// When set, the order of GetNavBarButtons decides the on-screen order through x positions and
    /// horizontal grid sorting.
    /// </summary>
    [SerializeField]
    private bool ManuallySortButtons;

	#endregion

	// BEHAVIOUR METHODS

	#region private methods

	private void Awake()
	{
		Init();

		SetUpButtons();
	}

	private void Init()
	{
		if (init)
			return;

		inputBlocked = false;

		init = true;

		// get references

		myPanel = GetComponentInParent<Panel>();

		ExpandTween = GetComponent<TweenScale>();
	}

	#endregion

	#region public methods

	public void SetUpButtons ()
	{
		Transform buttonBar = transform.Find("NavButtons_BG").Find("Buttons");

		// disable all buttons:

		foreach (Transform child in buttonBar.GetComponentsInChildren<Transform>())
		{
			// GetComponentsInChildren also returns the bar itself and deeper descendants, so only
			// direct children are hidden.
			if (child != buttonBar && child.parent == buttonBar)
				child.gameObject.SetActive(false);
		}

		int navButtonCount = 0;

		foreach (var type in myPanel.GetNavBarButtons())
		{
			// step:

			navButtonCount++;

			// enable:

			Transform button = buttonBar.Find("Button_" + type);

			button.gameObject.SetActive(true);

			// Positions 0.1, 0.2, 0.3 and so on, in list order, become the keys for the grid's
			// horizontal sorting.
			if (ManuallySortButtons)
				button.transform.localPosition = new Vector3(navButtonCount * 0.1f, this.transform.localPosition.y, this.transform.localPosition.z);

			UISprite sprite = button.GetComponent<UISprite>();
			UIButton uiButton = button.GetComponent<UIButton>();

			sprite.SetDimensions(180, 180);

			PanelsController.Instance.SetButtonSprite(type, uiButton);
		
		}

		// resize bar:

		buttonBar.GetComponent<UIWidget>().SetDimensions(navButtonCount * 190 + 50, 244);
		// The width set just above is count times 190 plus 50, e.g. 3 buttons give 620. Reposition
		// then lays out the active buttons.
		buttonBar.GetComponent<UIGrid>().sorting = ManuallySortButtons ? UIGrid.Sorting.Horizontal : UIGrid.Sorting.None;
		buttonBar.GetComponent<UIGrid>().Reposition();

		// update gamepad-selectable elements

		myPanel.RefreshGPNavigation();
	}


	public void Expand()
	{
		// If the panel is not enabled yet, the tween is pinned to its start so the bar grows from
		// collapsed. Otherwise the buttons are rebuilt.
		ExpandTween.enabled = true;
		ExpandTween.PlayForward();

		if (!GetComponentInParent<Panel>().IsEnabled)
			ExpandTween.tweenFactor = 0f;
        else
            SetUpButtons();
	}

	public void Close(bool instant)
	{
		if (instant)
		{
			transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
			ExpandTween.tweenFactor = 0f;

			ExpandTween.enabled = false;
		}
		else
		{
			ExpandTween.enabled = true;

			if (!GetComponentInParent<Panel>().IsEnabled)
			{
				// The reverse play starts from the fully expanded end when the panel is not
				// enabled.
				ExpandTween.tweenFactor = 1f;
			}

			ExpandTween.PlayReverse();
		}
	}

	bool BlockButton()
	{
		// Clicks are ignored while the tween component is enabled, that is, during an expand or
		// close animation.
		if (ExpandTween.enabled)
			return true;

		if (inputBlocked)
			return true;

		return false;
	}

	public void BlockInput(bool doBlock)
	{
		// The UIButton components are also switched off, not just the flag.
		inputBlocked = doBlock;

		// (de)activate buttons
		UIButton[] buttons = transform.GetComponentsInChildren<UIButton>();

		foreach (var button in buttons)
		{
			button.enabled = !doBlock;
		}

	}

	public void Abort ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Abort);
	}

	public void Backstage ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Backstage);
	}

	public void Confirm ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Confirm);
	}

	public void Info ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Info);
	}

	public void Map ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Map);
	}

	public void Options ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Options);
	}

	public void Play ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Play);
	}


	public void Restart ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.Restart);
	}


	public void GiveUp ()
	{
		if (BlockButton()) return;

		myPanel.OnNavButtonClicked(ButtonType.GiveUp);
	}

	#endregion
}
