/*
 * A coin pops up with a random speed and spin, then falls under gravity while drifting with the
 * scroll speed. It blinks as it falls and is handed back to AssetLoaderSDL once it drops below y =
 * -5.
 */
using UnityEngine;

public class LoseCoin : MonoBehaviour {

	private const float gravity = 9.81f;
	private const float gravityScale = 5f;
	private MeshRenderer mRenderer;
	private ScrollController sController;

	private Vector3 rotationVector;
	private Vector3 directoinVector;

	private float blinkTimer;

	private void Start () {
		mRenderer = transform.Find("Pivot/CoinPivot/Coin").GetComponent<MeshRenderer>();
		sController = GameController.Instance.ScrollController;
	}

	private void OnEnable() {
		directoinVector = new Vector3(Random.Range(-4f, 4f), Random.Range(10.2f, 17.2f), 0);
		rotationVector = new Vector3(Random.Range(0, 360f), Random.Range(0, 360f), Random.Range(0, 360f));

		blinkTimer = Time.time + Random.Range(0.05f, 0.25f);
		// Unity calls OnEnable before Start on the first activation, so mRenderer is still null
		// then. Later enables hide the coin until its first blink.
		if (mRenderer != null)
			mRenderer.enabled = false;
	}
	
	// Update is called once per frame
	private void Update () {
		Vector3 speedXY = Vector3.right * sController.GetScrollSpeed();

		transform.Translate((speedXY + directoinVector) * Time.deltaTime, Space.World);
		transform.Rotate(rotationVector * Time.deltaTime);

		// The coin falls at 9.81 × 5 = 49.05 units/s². An upward start of 10.2 to 17.2 peaks after
		// roughly 0.2 to 0.35 s.
		directoinVector += Vector3.down * gravity * gravityScale * Time.deltaTime;

		if (transform.position.y < -5)
			Remove();
		if (Time.time >= blinkTimer) {
			mRenderer.enabled = !mRenderer.enabled;
			// After a first random delay, visibility toggles every 0.15 s.
			blinkTimer = Time.time + 0.15f;
		}
	}

	private void Remove() {
		AssetLoaderSDL.Instance.RemoveAsset (gameObject);
	}
}
