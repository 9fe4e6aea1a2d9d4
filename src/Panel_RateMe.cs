/*
 * Shows a rating prompt and disables the menu HUD while it is open. Button_Rate opens the external
 * page through Application.OpenURL and removes the RateMe entry from RateMeFBController.
 * Button_Close, which Back also uses, only calls Later on it.
 */
using galrerel;
using UnityEngine;

public class Panel_RateMe : Panel
{
	protected override void SDLPanel_OnOpen()
	{
		PanelsController.Instance.MenuHUD.DisableHud();
		base.SDLPanel_OnOpen();
	}

	protected override void SDLPanel_OnClose()
	{
		PanelsController.Instance.MenuHUD.EnableHud();
		base.SDLPanel_OnClose();
	}

	public void Button_Close()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		GameController.Instance.RateMeFBController.Later(RateMeFBController.Style.RateMe);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.RateMe);
	}

	public void Button_Rate()
	{
		Application.OpenURL("market://details?id=YOUR_APP_ID");
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		GameController.Instance.RateMeFBController.Remove(RateMeFBController.Style.RateMe);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.RateMe);
	}

	public override void Back()
	{
		this.Button_Close();
	}
}
