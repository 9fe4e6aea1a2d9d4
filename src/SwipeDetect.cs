using UnityEngine;

/// <summary>
/// On the customization pages' scroll view: a horizontal swipe of a tenth of the screen width turns
/// to the next page (swipe left) or the previous one (swipe right), while the panel is active.
/// </summary>
public class SwipeDetect : MonoBehaviour
{
	public bool PanelActive;

	private bool tracking;
	private Vector3 start;

	private void Update()
	{
		if (!PanelActive)
		{
			tracking = false;
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			tracking = true;
			start = Input.mousePosition;
		}
		else if (tracking && Input.GetMouseButtonUp(0))
		{
			tracking = false;
			Vector3 swipe = Input.mousePosition - start;
			if (Mathf.Abs(swipe.x) < Screen.width * 0.1f || Mathf.Abs(swipe.x) < Mathf.Abs(swipe.y))
				return;
			if (swipe.x < 0)
				PanelsController.Instance.Customization.Button_Right();
			else
				PanelsController.Instance.Customization.Button_Left();
		}
	}

	/// <summary>
	/// The press under way no longer counts as a swipe, e.g. when a popup opens.
	/// </summary>
	public void CancelSwipe()
	{
		tracking = false;
	}
}
