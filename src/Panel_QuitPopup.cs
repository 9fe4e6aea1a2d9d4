/*
 * Confirms quitting. Button_Quit writes the save game before calling Application.Quit. Back and
 * Button_AbortQuit pop the tracked view pushed on open and close the panel.
 */
using galrerel;
using UnityEngine;

public class Panel_QuitPopup : Panel
{
	protected override void SDLPanel_OnOpen()
	{
		GameController.Instance.TrackView("QUIT_GAME_POPUP");
	}

	public override void Back()
	{
		this.Button_AbortQuit();
	}

	public void Button_Quit()
	{
		GameController.Instance.WriteSaveGame(false);
		Application.Quit();
		this.Button_AbortQuit();
	}

	public void Button_AbortQuit()
	{
		GameController.Instance.PopTrackedView();
		GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0f, -1f);
		PanelsController.Instance.ClosePanel(this);
	}
}
