/*
 * Offers the remove-ads purchase. On open it activates ads, clears the in-app panel's spinner
 * list, shows the store price and registers its own spinner in that list under a key. Closing the
 * panel or pressing Back calls Later on RemoveAdsPopupController. Buying either shows a failure
 * notice or requests the purchase and shows the spinner.
 */
using galrerel;
using System.Collections.Generic;
using UnityEngine;

public class Panel_RemoveAds : Panel
{
	private Transform spinner;

	protected override void SDLPanel_OnOpen()
	{
		base.SDLPanel_OnOpen();
		GameController.Instance.ActivateAds();
		PanelsController.Instance.InApp.spinners.Clear();
		this.Init();
	}

	protected override void SDLPanel_OnOpened()
	{
		PanelsController.Instance.MenuHUD.DisableHud();
	}

	private void Init()
	{
		Transform transform = base.transform.Find("Panel_RemoveAdsWindow/removeads/Buy_BG");
		Dictionary<string, BillingManager.PurchaseItem> iAPItems = GameController.Instance.PluginManager.GetIAPItems();
		BillingManager.PurchaseItem purchaseItem;
		iAPItems.TryGetValue("com.hg.sdl.removeads", out purchaseItem);
		// The localized "get it" text is used when the item is missing or its price string is
		// empty.
		string text = (purchaseItem == null) ? Language.Get("T_INAPP_GETIT") : purchaseItem.getItemPrice();
		if (string.IsNullOrEmpty(text))
		{
			text = Language.Get("T_INAPP_GETIT");
		}
		transform.Find("Label_Price").GetComponent<UILabel>().text = text;
		this.spinner = transform.Find("Spinner");
		// The spinner starts hidden and is shown once a purchase is requested in Button_RemoveAds.
		this.spinner.gameObject.SetActive(false);
		PanelsController.Instance.InApp.spinners.Add("com.hg.sdl.removeads_2", this.spinner.gameObject);
		GameController.Instance.RemoveAdsPopupController.Add5Min();
	}

	protected override void SDLPanel_OnClose()
	{
		PanelsController.Instance.MenuHUD.EnableHud();
		base.SDLPanel_OnClose();
	}

	public void Button_Close()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		GameController.Instance.RemoveAdsPopupController.Later();
		PanelsController.Instance.ClosePanel(PanelsController.Instance.RemoveAdsPopups);
	}

	public void Button_RemoveAds()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		if (PanelsController.Instance.InApp.GetInappFailed())
		{
			GameNotification.instance.Show(Language.Get("T_IAP_FAILED"));
		}
		else
		{
			GameController.Instance.RemoveAdsPopupController.RequestRemoveAds();
			this.spinner.gameObject.SetActive(true);
		}
	}

	public void Button_ContinueWithAds()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		GameController.Instance.RemoveAdsPopupController.Later();
		PanelsController.Instance.ClosePanel(PanelsController.Instance.RemoveAdsPopups);
	}

	public override void Back()
	{
		this.Button_ContinueWithAds();
	}
}
