/*
 * Pulses a white sprite's alpha while enabled; once StopEffect is called, it fades the sprite out,
 * deactivates the object and calls SetVincible on the player's StateSwitcher.
 */
using UnityEngine;

public class InvincibleEffect : MonoBehaviour {
	[SerializeField]
	private float minimumScale, maximumScale;
	[SerializeField]
	private float speed;
	private SpriteRenderer sRenderer;
	private float alpha;
	private float counter;
	private bool stop;

	private void Awake() {
		speed = 10f;
		counter = 0;
		sRenderer = transform.GetComponent<SpriteRenderer>();
		sRenderer.color = new Color(1, 1, 1, 0);
	} 

	private void OnEnable() {
		stop = false;
		alpha = 0;
	}

	private void Update() {
		if (!stop) {
			// The sine term spans 0.25 to 1.25, so after clamping the pulse stays between 0.25 and
			// 1.
			alpha = Mathf.Clamp(0.5f * Mathf.Sin(speed * counter) + 0.75f, 0, 1);
			sRenderer.color = new Color(1, 1, 1, alpha);

			counter += Time.deltaTime;
		}
		else {
			// The fade starts from the last pulse alpha, so from 1 it reaches zero in about one
			// second.
			alpha -= Time.deltaTime;
			sRenderer.color = new Color(1, 1, 1, alpha);

			if (alpha <= 0) {
				gameObject.SetActive(false);
				GameController.Instance.Player.GetComponent<StateSwitcher>().SetVincible();
			}
		}
	}

	public void StopEffect() {
		stop = true;
	}
}
