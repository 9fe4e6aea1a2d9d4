/*
 * Scrollable info popup. On open the scroll view is moved away and a flag is cleared; the next
 * Update then resets and re-bounds it once, and every frame, wheel-style scroll input moves it.
 * The first reset also records the text's start position and its vertical offset from the scroll
 * view. Open and close push and pop a tracked view.
 */
using UnityEngine;

public class Panel_InfoPopup : Panel
{
	private bool resetInfoText;
	private Vector3 defaulPosition = Vector3.zero;
	public float deltaPosition = 0f;

	[SerializeField] private UIScrollView scrollView;
	[SerializeField] private UILabel text;
	
	private void Update()
	{
		HandleScroll();
		if(!resetInfoText)
		{
			scrollView.ResetPosition();
			scrollView.RestrictWithinBounds(true);
			resetInfoText = true;

			scrollView.GetComponentInChildren<UILabel>().ResizeCollider();
			
			scrollView.transform.localPosition =  new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

			scrollView.ResetPosition();

			
			// Recorded only while defaulPosition still holds its zero default; deltaPosition is
			// the text's height above the scroll view.
			if(defaulPosition == Vector3.zero)
			{
				defaulPosition = text.transform.position;
				deltaPosition = (defaulPosition.y - scrollView.transform.position.y);
			}
		}
	}
	#region Panel events

	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("INFO");

		scrollView.gameObject.transform.localPosition = new Vector3(scrollView.gameObject.transform.position.x, -9000,0);
		resetInfoText = false;
	}
	
	protected override void SDLPanel_OnOpened()
	{
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
	}


	protected override void SDLPanel_OnClose()
	{
		GameController.Instance.PopTrackedView();

		
		base.SDLPanel_OnClose();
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

	private void HandleScroll()
	{
		if(InputController.Scrolling() != 0f)
		{
			UIScrollView scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
			if(InputController.ScrollingUp())
			{
				// The step grows with the input raised to the power 2.5; an input of 2 moves about
				// 25 × 5.66 ≈ 141 units. The sign is flipped so Pow always gets a positive base.
				scrollView.MoveRelative(new Vector3(0f, -25f*Mathf.Pow(InputController.Scrolling(), 2.5f), 0f));
			}
			else
			{
				scrollView.MoveRelative(new Vector3(0f, 25f*Mathf.Pow(-InputController.Scrolling(), 2.5f), 0f));
			}
			scrollView.RestrictWithinBounds(false);
		}
	}
}
