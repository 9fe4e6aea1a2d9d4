/*
 * Sets up this object's SliderJoint2D, if it has one, so that it can only slide within the screen
 * width, minus 0.75 on each side.
 */
using UnityEngine;

public class LimitMovementX : MonoBehaviour
{

	public float borderOffset = 1f;

	void Start()
	{
		SliderJoint2D joint = GetComponent<SliderJoint2D>();
		if (joint != null) {
			// For example, a screen width of 10 gives limits of -4.25 to 4.25.
			var limits = new JointTranslationLimits2D{
				min = -ScreenInfo.screenWidth * 0.5f + 0.75f,
				max = ScreenInfo.screenWidth * 0.5f - 0.75f
			};
			joint.limits = limits;
			joint.connectedAnchor = new Vector2(ScreenInfo.screenWidth * 0.5f + Camera.main.transform.position.x, 0);
			joint.anchor = new Vector2(GameObject.Find("Player").transform.position.x, 0f);
		}
	}
}
