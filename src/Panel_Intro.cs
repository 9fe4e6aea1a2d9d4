/*
 * Intro splash: it starts a reverse fade shortly after Start, and two seconds after opening, or on
 * Back, it fades to black and loads scene index 2 once the fade ends.
 */
using UnityEngine;


public class Panel_Intro : Panel
{
	private void Start()
	{
		Invoke("FadeReverse", 0.05f);
	}
	
	protected override void SDLPanel_OnOpen()
	{
		CancelInvoke();
		Invoke("Button_Continue", 2);
	}

	public override void Back ()
	{
		Button_Continue();
	}
	
	private void FadeReverse()
	{
		PanelsController.Instance.FadeReverse();
	}

	public override void CallbackFadeFinished ()
	{
		Application.LoadLevel(2);
	}

	public void Button_Continue()
	{
		PanelsController.Instance.CallbackFade(this, Color.black);
	}
}
