/*
 * Keeps a coin hanging from a balloon. Each enable restores the coin's position and reattaches the
 * rope, and once the coin is removed or flies to the player, the balloon is released once.
 */
using UnityEngine;

public class CoinWithBalloon : MonoBehaviour {

	[SerializeField] private Coin coin;
	[SerializeField] private BalloonScript ballon;
	[SerializeField] private Transform BalloonTransform;

	private bool collected;

	private Vector3 coinPosition;

	void Start () {

		coin.removeAsset = false;
		coinPosition = coin.transform.localPosition;
	}

	void OnEnable () {

		collected = false;

		if (coin != null) {
			coin.removeAsset = false;
			// A zero position means Start has not stored one yet.
			if(coinPosition != Vector3.zero)
			coin.transform.localPosition = coinPosition;
				}
		
		BalloonTransform.gameObject.SetActive (true);

		ballon.SetRope (coin.transform);
		ballon.Init ();
	}

	void Update () {

		if (!collected) {
			if (coin.GetState() == Coin.States.Removed || coin.GetState() == Coin.States.FlyToPlayer) {
				ballon.FlyAway();
				collected = true;
			}
		}
	}
}
