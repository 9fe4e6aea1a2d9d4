/*
 * Turns a mouse-up on this object into a world-map button click. The click is ignored while the
 * button is disabled, map input is blocked, a UI button is pressed, any of five panels is open or
 * the object is inactive. Otherwise it plays the click sound and notifies WorldMapController.
 */
using UnityEngine;

public class WorldMapButton : MonoBehaviour
{
    protected bool isDisabled = false;

    public void OnMouseUpAsButton()
    {
        if (isDisabled || WorldMapController.Instance.InputBlocked() || UIButton.buttonIsPressed)
        {
            return;
        }
		
		if(PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy ||
			PanelsController.Instance.RemoveAdsPopups.gameObject.activeInHierarchy ||
			PanelsController.Instance.MapMissions.gameObject.activeInHierarchy ||
			PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy ||
			PanelsController.Instance.InApp.gameObject.activeInHierarchy )
		{
			return;
		}

        if (gameObject.activeInHierarchy)
        {
            AudioController.Instance.PlaySound(SoundClip.ButtonClick);
            WorldMapController.Instance.ButtonClicked(this);
        }
    }
}
