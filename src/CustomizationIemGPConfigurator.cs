using UnityEngine;

/// <summary>
/// The item prefab serves both customization panels; this points its gamepad moves at the grid
/// navigation of the character creation panel.
/// </summary>
[RequireComponent(typeof(GPSelectableElement))]
public class CustomizationIemGPConfigurator : MonoBehaviour
{
	public void RefreshTarget(Panel_CharacterCustomization panel)
	{
		GPSelectableElement gp = GetComponent<GPSelectableElement>();
		gp.NotifyOnGamepadLEFT.Set(panel, "SelectGridItemNeighbour_Left");
		gp.NotifyOnGamepadRIGHT.Set(panel, "SelectGridItemNeighbour_Right");
		gp.NotifyOnGamepadUP.Set(panel, "SelectGridItemNeighbour_Up");
		gp.NotifyOnGamepadDOWN.Set(panel, "SelectGridItemNeighbour_Down");
	}
}
