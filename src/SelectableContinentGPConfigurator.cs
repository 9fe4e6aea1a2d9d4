/*
 * Points the sibling selectable element's gamepad down and up notifications at the Airport panel's
 * selection methods by name, then removes only this component, since the wiring needs to happen
 * just once.
 */
using UnityEngine;

[RequireComponent(typeof(GPSelectableElement))]
public class SelectableContinentGPConfigurator : MonoBehaviour {

	private GPSelectableElement gp;

	void Start() {
		this.gp = this.GetComponent<GPSelectableElement>();
		this.gp.NotifyOnGamepadDOWN = new EventDelegate();
		this.gp.NotifyOnGamepadDOWN.target = PanelsController.Instance.Airport;
		this.gp.NotifyOnGamepadDOWN.methodName = "GPSelection_Down";
		this.gp.NotifyOnGamepadUP = new EventDelegate();
		this.gp.NotifyOnGamepadUP.target = PanelsController.Instance.Airport;
		this.gp.NotifyOnGamepadUP.methodName = "GPSelection_Up";

		Destroy(this);
	}
}
