/*
 * Animates a hand that swings on each Stroke call between its start pose and a pose one unit lower
 * and tilted 25 degrees, alternating direction every call, while a small circular wobble is added
 * on top every LateUpdate.
 */
using UnityEngine;

public class MiniGameHand : MonoBehaviour {

	private Vector3 origPosition;
	private Vector3 origRotation;
	private Vector3 endPosition;
	private Vector3 endRotation;
	
	public bool stroke;
	public int direction;
	public float counter;
	public float time;
	
	// for the movement the hand does to show that it's moving
	private float movementCounter;
	private float moveAmplitude;
	private float moveFrequency;
	
	void Start() {
		origPosition = transform.localPosition;
		endPosition = origPosition + Vector3.down;
		origRotation = transform.localEulerAngles;
		endRotation = origRotation - Vector3.forward * 25.0f;
		
		time = 0.05f;
		counter = time;
		direction = -1;
		
		moveAmplitude = 0.0025f;
		moveFrequency = 10.0f;
	}
	
	public void Stroke() {
		stroke = true;
		// Direction starts at -1, so the first stroke flips it to 1 and moves toward the end pose.
		direction *= -1;
		counter = time;
	}
	
	void LateUpdate() {
		StrokeUpdate();
		BasicMovementUpdate();
	}
	
	private void StrokeUpdate() {
		if(stroke) {
			if(counter > 0) {
				counter -= Time.deltaTime;
				if(counter <= 0) {
					counter = 0;
					stroke = false;
				}
			}
			
			// Direction 1 runs t from 0 up to 1, and -1 runs it from 1 back to 0; with time 0.05
			// and counter 0.025, t is 0.5 either way.
			float t = direction == 1 ? 1-(counter/time) : counter/time;
			
			transform.localPosition = Vector3.Lerp(origPosition, endPosition, t);
			transform.localEulerAngles = Vector3.Lerp(origRotation, endRotation, t);
		}
	}
	
	private void BasicMovementUpdate() {
		if(Time.timeScale > 0) {
			movementCounter += Time.deltaTime;
			
			// figure the movement along the axis's
			float xDiff = moveAmplitude * Mathf.Cos(moveFrequency * movementCounter);
			float yDiff = moveAmplitude * Mathf.Sin(moveFrequency * movementCounter);
			
			transform.localPosition += new Vector3(xDiff, yDiff, 0);
		}
	}
}
