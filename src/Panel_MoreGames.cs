/*
 * A menu panel that sets the game state to Menu on open and fades to the intro panel through black
 * on back or continue.
 */
using UnityEngine;

public class Panel_MoreGames : Panel
{
	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.SetState(GameController.GameState.Menu);
	}

	public override void Back()
	{
		Button_Continue();
	}

	public void Button_Continue()
	{
		PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.Intro, Color.black, false, 0f);
	}
}
