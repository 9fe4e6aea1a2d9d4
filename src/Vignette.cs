using UnityEngine;

/// <summary>
/// The darkening frame on the game camera (child "Vignette"): its alpha eases to a target, and
/// WhiteEffect flashes it white for half a second.
/// </summary>
public class Vignette : MonoBehaviour
{
	private SpriteRenderer sRenderer;
	private float fromAlpha;
	private float toAlpha;
	private float lerpTime;
	private float lerpCounter;
	private float whiteness;

	private void Awake()
	{
		sRenderer = GetComponent<SpriteRenderer>();
		toAlpha = sRenderer.color.a;
	}

	/// <summary>
	/// With instant, or no time, the alpha is set at once.
	/// </summary>
	public void SetAlpha(float alpha, float time, bool instant = false)
	{
		fromAlpha = sRenderer.color.a;
		toAlpha = alpha;
		lerpTime = instant ? 0f : time;
		lerpCounter = 0f;
		Apply();
	}

	public void WhiteEffect()
	{
		whiteness = 1f;
		Apply();
	}

	private void Update()
	{
		lerpCounter += Time.deltaTime;
		whiteness = Mathf.Max(0f, whiteness - 2f * Time.deltaTime);
		Apply();
	}

	private void Apply()
	{
		float alpha = lerpTime > 0f ? Mathf.Lerp(fromAlpha, toAlpha, lerpCounter / lerpTime) : toAlpha;
		sRenderer.color = new Color(whiteness, whiteness, whiteness, alpha);
	}
}
