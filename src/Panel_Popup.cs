/*
 * Shows a yes/no confirmation and reports the answer once through the ButtonResult callback set by
 * Init. Either button calls the callback with true or false, then sets resultsSend, which blocks
 * any further presses; LateUpdate then closes the popup. Init must run for each use, because it is
 * what clears resultsSend.
 */
using galrerel;
using UnityEngine;

public class Panel_Popup : Panel
{
	public delegate void ButtonResult(bool result);

	[SerializeField]
	private UILabel label;

	private Panel_Popup.ButtonResult result;

	/// <summary>
	/// Set after an answer and kept set until the next Init.
	/// </summary>
	private bool resultsSend;

	private void LateUpdate()
	{
		if (this.resultsSend && base.gameObject.activeInHierarchy)
		{
			PanelsController.Instance.ClosePanel(PanelsController.Instance.PopUp);
		}
	}

	public void Init(Panel_Popup.ButtonResult result, string text)
	{
		this.result = result;
		this.label.text = text;
		this.resultsSend = false;
	}

	protected override void SDLPanel_OnOpen()
	{
		if (GameController.Instance.UseAdjustedMenu())
		{
			TweenScale[] components = base.transform.Find("Panel_PopupWindow").GetComponents<TweenScale>();
			for (int i = 0; i < components.Length; i++)
			{
				TweenScale tweenScale = components[i];
			}
		}
		base.SDLPanel_OnOpen();
	}

	protected override void SDLPanel_OnOpened()
	{
		base.SDLPanel_OnOpened();
		// With no callback set, opening the popup switches the customization panel instead.
		if (this.result == null)
		{
			PanelsController.Instance.Customization.Switch();
		}
	}

	public override void Back()
	{
		this.Button_No();
	}

	public void Button_No()
	{
		if (this.resultsSend)
		{
			return;
		}
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		// The callback is optional here.
		if (this.result != null)
		{
			this.result(false);
		}
		this.resultsSend = true;
	}

	public void Button_Yes()
	{
		if (this.resultsSend)
		{
			return;
		}
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		if (this.result != null)
		{
			this.result(true);
		}
		this.resultsSend = true;
	}
}
