/*
 * Shows consumable items in a scroll view as an accordion: tapping an item slides every item below
 * it down to make room for its hidden description, and tapping it again, or tapping another item,
 * closes the open one. Start records the scroll view's children in order, and that order decides
 * which items move. unfoldedItem and unfoldOffset remember the open item and how far the items
 * beneath it were pushed, so the same distance can be undone later. Back returns to the backstage
 * screen or simply fades the panel closed, depending on what lies below it on the panel stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_Consumables : Panel
{
	private GameObject unfoldedItem;
	/// <summary>
	/// Distance the items below the open item were moved; kept so that closing moves them back by
	/// the same amount.
	/// </summary>
	private float unfoldOffset;

	private List<GameObject> items = new List<GameObject>();

	private Transform scrollView;

	private void Start()
	{
		this.scrollView = base.transform.Find("Scroll View");
		foreach (Transform item in this.scrollView)
		{
			this.items.Add(item.gameObject);
		}
	}

	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("CONSUMABLES");
		GameController.Instance.SetState(GameController.GameState.Menu);
	}

	public override void Back()
	{
		this.Button_Back();
	}

	public void Button_Back()
	{
		// Looks at the panel just under this one on the stack.
		if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
		{
			PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Consumables, 0f);
		}
		else
		{
			PanelsController.Instance.FadeClosePanel(this, Color.black, 0f);
		}
	}

	public void Button_InApp()
	{
		PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true, 0f);
	}

	public void Button_Unfold(GameObject go)
	{
		int index = this.items.FindIndex((GameObject x) => x == go);
		if (this.unfoldedItem == null)
		{
			this.unfoldedItem = this.items[index];
			TweenPosition hiddenTextTween = this.items[index].transform.Find("InfoText/HiddenText").GetComponent<TweenPosition>();
			// The offset is the hidden text's tween travel plus half of any label height beyond
			// 100: a travel of 150 and a label 160 tall give 150 + 30 = 180.
			this.unfoldOffset = hiddenTextTween.from.y - hiddenTextTween.to.y;
			float extraHeight = this.items[index].transform.Find("InfoText/HiddenText/Sprite/Infotext").GetComponent<UILabel>().height - 100f;
			this.unfoldOffset += extraHeight * 0.5f;
			this.Unfold(index, 1);
		}
		else if (this.unfoldedItem == go)
		{
			this.unfoldedItem = null;
			this.Unfold(index, -1);
		}
		else
		{
			int oldIndex = this.items.FindIndex((GameObject x) => x == this.unfoldedItem);
			Transform oldHiddenText = this.items[oldIndex].transform.Find("InfoText/HiddenText");
			// The old item is closed instantly rather than animated: its text is reset and hidden,
			// and the items below it are snapped to their tween end and lifted by the old offset,
			// since subtracting Vector3.down raises y.
			oldHiddenText.GetComponent<TweenPosition>().ResetToBeginning();
			oldHiddenText.gameObject.SetActive(false);
			for (int i = oldIndex + 1; i < this.items.Count; i++)
			{
				TweenPosition itemTween = this.items[i].GetComponent<TweenPosition>();
				if (itemTween.value != itemTween.to)
				{
					itemTween.enabled = false;
					this.items[i].transform.localPosition = itemTween.to;
				}
				this.items[i].transform.localPosition -= Vector3.down * this.unfoldOffset;
			}
			TweenPosition hiddenTextTween = this.items[index].transform.Find("InfoText/HiddenText").GetComponent<TweenPosition>();
			this.unfoldOffset = hiddenTextTween.from.y - hiddenTextTween.to.y;
			float extraHeight = this.items[index].transform.Find("InfoText/HiddenText/Sprite/Infotext").GetComponent<UILabel>().height - 100f;
			this.unfoldOffset += extraHeight * 0.5f;
			this.unfoldedItem = this.items[index];
			this.Unfold(index, 1);
		}
	}

	/// <summary>
	/// Tweens every item after index by unfoldOffset, down for direction 1 and up for -1, starting
	/// from where it stands. A tween that is still running is first stopped and snapped to its end,
	/// so the offsets add up exactly.
	/// </summary>
	private void Unfold(int index, int direction)
	{
		for (int i = index + 1; i < this.items.Count; i++)
		{
			TweenPosition itemTween = this.items[i].GetComponent<TweenPosition>();
			if (itemTween.enabled)
			{
				itemTween.enabled = false;
				itemTween.transform.localPosition = itemTween.to;
			}
			itemTween.from = itemTween.transform.localPosition;
			itemTween.to = itemTween.from + Vector3.down * (this.unfoldOffset * (float)direction);
			itemTween.ResetToBeginning();
			itemTween.PlayForward();
		}
		if (direction == 1)
		{
			SpringPanel springPanel = this.scrollView.GetComponent<SpringPanel>();
			// Opening also springs the scroll view to y = index × 230, so index 3 targets 690.
			springPanel.target = new Vector3(0f, (float)index * 230f, 0f);
			springPanel.enabled = true;
		}
	}
}
