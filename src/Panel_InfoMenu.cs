/*
 * Info panel with a scroll view and a privacy policy link. Opening moves the scroll view away from
 * its place, and the next Update restricts it back within bounds once and resizes its label's
 * collider.
 */
using UnityEngine;

public class Panel_InfoMenu : Panel
{
	private bool resetInfoText;
	
	[SerializeField] private UIScrollView scrollView;
	
	private void Update()
	{
		// Runs once per open, on the first frame after SDLPanel_OnOpen clears the flag.
		if(!resetInfoText)
		{
			scrollView.RestrictWithinBounds(true);
			resetInfoText = true;
			
			scrollView.GetComponentInChildren<UILabel>().ResizeCollider();
		}
	}

	#region Panel events
	
	protected override void SDLPanel_OnOpen()
	{
		scrollView.gameObject.transform.position = new Vector2(scrollView.gameObject.transform.position.x, -3000);
		resetInfoText = false;
		
		base.SDLPanel_OnOpen();
	}

	#endregion

	public override void Back ()
	{
		Button_Close();
	}

	#region Button handler
	
	public void Button_Close()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(this);
	}
	
	public void Button_PrivacyPolicy()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
		GameController.Instance.TrackEvent("ANALYTICS_POPUP", "PRIVACY_POLICY", "OPEN_BROWSER");
		GameController.OpenPrivacyPolicy();
	}
	
	#endregion
}
