/*
 * Drives a radial gauge: SetPercentage stores a clamped 0–100 target, Update eases a displayed
 * value toward it each frame, and both map that value through the AlphaAdjustment curve into the
 * material's _Cutoff.
 */
using UnityEngine;

public class MiniGameGauge : MonoBehaviour {
	
	[SerializeField]
	private AnimationCurve AlphaAdjustment;
	
	private Renderer myRenderer;
	private float percentage;
	private float lastPercentage;
	
	void Start() {
        // Must run before the SetPercentage call below, because its instant path writes to this
        // renderer's material.
        myRenderer = transform.FindChild("Radial_Renderer").GetComponent<Renderer>();
		
		SetPercentage(0.0f, true);
	}
	
	void Update() {
		// slowly approach percentage
		if(Mathf.Abs(percentage - lastPercentage) > 0.01f) {
			lastPercentage = Mathf.Lerp(lastPercentage, percentage, Time.deltaTime * 5);
			myRenderer.material.SetFloat("_Cutoff", AlphaCorrectedValue(lastPercentage));
		}
	}
	
	// "percentage" is 0 - 100
	public void SetPercentage(float percentage, bool instant=false) {
		lastPercentage = this.percentage;
		this.percentage = Mathf.Clamp(percentage, 0.0f, 100.0f);
		
		// instanly set%
		if(instant) {
			myRenderer.material.SetFloat("_Cutoff", AlphaCorrectedValue(percentage));
		}
	}
	
	private float AlphaCorrectedValue(float value) {
		return AlphaAdjustment.Evaluate(value/100);
	}
	
	public float GetPercentage() {
		return percentage;
	}
}
