using UnityEngine;

/// <summary>
/// Exposes the visible camera area as static fields so any script can read the bounds without
/// holding a reference.
/// </summary>
public class ScreenInfo : MonoBehaviour
{
	/// <summary>
	/// Screen width in units
	/// </summary>
	[HideInInspector]
	public static float screenWidth;

	/// <summary>
	/// Screen height in units
	/// </summary>
	[HideInInspector]
	public static float screenHeight;

	/// <summary>
	/// Screen width in perspective units (if using FOV)
	/// </summary>
	[HideInInspector]
	public static float perspectiveScreenWidth;

	/// <summary>
	/// Screen height in perspective units (if using FOV)
	/// </summary>
	[HideInInspector]
	public static float perspectiveScreenHeight;

	// Screen borders in units
	[HideInInspector]
	public static float cameraLeft;
	[HideInInspector]
	public static float cameraTop;
	[HideInInspector]
	public static float cameraBottom;
	[HideInInspector]
	public static float cameraRight;

	private static Camera mainCam;

	/// <summary>
	/// Left right substraction. Update if camera moves during gameplay.
	/// </summary>
	private float leftRightSubstraction;
	/// <summary>
	/// Orig camera xpos at scene start.
	/// </summary>
	private float origXpos;

	void Awake()
	{
		if (Camera.main != null)
		{
			// Stores the starting x so later camera moves can be cancelled out of the left and
			// right bounds.
			origXpos = Camera.main.transform.position.x;
		}

		InitCameras();
		UpdateScreenInformation();
	}

	public void Reset()
	{
		// Unlike Awake, this does not check Camera.main for null first.
		origXpos = Camera.main.transform.position.x;
		UpdateScreenInformation();
	}

	/// <summary>
	/// Call this function anytime the camera is moved, FOV changes, cameraType changes etc.
	/// </summary>
	public void UpdateScreenInformation()
	{
		if (mainCam != null)
		{
			// How far the camera has moved horizontally since origXpos was stored.
			leftRightSubstraction = mainCam.transform.position.x - origXpos;

			// Orthographic
			float distance = 10f;
			// The z value of 10 is the depth from the camera; for an orthographic camera it does
			// not change x or y.
			cameraBottom = mainCam.ViewportToWorldPoint(new Vector3(0f, 0f, distance)).y;
			cameraTop = mainCam.ViewportToWorldPoint(new Vector3(0f, 1f, distance)).y;
			// The horizontal offset is subtracted so the bounds stay at the starting position.
			// Example: the camera moved by 3 gives a left bound 3 lower than the raw viewport
			// value.
			cameraLeft = mainCam.ViewportToWorldPoint(new Vector3(0f, 0f, distance)).x - leftRightSubstraction;
			cameraRight = mainCam.ViewportToWorldPoint(new Vector3(1f, 0f, distance)).x - leftRightSubstraction; ;

			// Because both bounds are shifted by the same amount, the width equals the real
			// visible width.
			screenWidth = cameraRight - cameraLeft;
			screenHeight = cameraTop - cameraBottom;
		}
	}

	private void InitCameras()
	{
		// Find main cam
		mainCam = Camera.main;
	}

    public static Camera GetMainCamera()
    {
        return mainCam;
    }
}
