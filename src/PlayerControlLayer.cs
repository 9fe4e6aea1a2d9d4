/*
 * Static helpers for motion-control axes. With useMouseAsFallback false, X and Y return 0, so
 * every axis and delta method yields zero and isTracking returns false.
 */
using UnityEngine;

public class PlayerControlLayer : object {

    /// <summary>
    /// Sensitivity halves to 2.5 when inverted movement is on. The setter ignores assigned values.
    /// </summary>
    public static float sensitivity {
        get {
            if (GameController.Instance.GetInvertMovement())
            {
                return 2.5f;
            }
            return 5;
        }
        set { }
    }
    public static readonly float parallaxEffect = 2.5f;
	public static bool useParallax = true;
	public static bool DisableMotion = true;

	private static readonly bool useMouseAsFallback = false;

	private static Vector3 prevPositionXY;
	public static Vector3 GetControlAxisDeltaXY() {
		// This is the change since the last Tick, so Tick must run once per frame for it to be a
		// per-frame delta.
		return GetControlAxisXY() - prevPositionXY;
	}

	public static void Tick() {
		prevPositionXY = GetControlAxisXY();
	}

	public static Vector3 GetControlAxisXY() {
		return new Vector3(X(), Y(), 0);
	}
	
	public static Vector3 GetControlAxisXYZ() {
		return new Vector3(X(), Y(), Z());
	}
	
	public static float X() {
		// When enabled, the value is the pixel distance from screen centre divided by 25. A mouse
		// 100 px right of centre gives 4.
		return (useMouseAsFallback) ? (-Screen.width / 2f + Input.mousePosition.x) / 25: 0;
	}
	
	public static float Y() {
		return (useMouseAsFallback) ? (-Screen.height / 2f + Input.mousePosition.y) / 25: 0;
	}
	
	public static float Z() {
		return 0;
	}

	public static float Rotation() {
		return 0;
	}

	public static bool isTracking() {
		if (DisableMotion)
			return false;

		return false;
	}
	
	private static Vector3 Acceleration() {
		return Input.acceleration;
	}
}
