using UnityEngine;

/// <summary>
/// Debug frame counter on the object tagged "FPSCounter"; its label shows the frames per second of
/// each half second. A run's start resets it.
/// </summary>
public class FPSCOUNTER : MonoBehaviour
{
	private UILabel label;
	private int frames;
	private float since;

	private void Awake()
	{
		label = GetComponent<UILabel>();
		Reset();
	}

	private void Update()
	{
		frames++;
		float elapsed = Time.realtimeSinceStartup - since;
		if (elapsed < 0.5f)
			return;
		label.text = Mathf.RoundToInt(frames / elapsed) + " FPS";
		Reset();
	}

	public void Reset()
	{
		frames = 0;
		since = Time.realtimeSinceStartup;
	}
}
