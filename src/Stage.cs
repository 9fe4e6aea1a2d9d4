/*
 * Records the stage's coins and their local positions, and whenever the stage is re-enabled,
 * replaces each inactive coin with a new one at the recorded spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage : MonoBehaviour {

	[SerializeField] private float size = 12.5f;
    private List<Transform> coins;
	private List<Vector3> coinPositions;
	
    void Start () {
		this.coins = new List<Transform>();
		Coin[] coinChildren = this.GetComponentsInChildren<Coin>();
		
		foreach (var coin in coinChildren) {
			this.coins.Add(coin.transform);
		}
		
		this.coinPositions = new List<Vector3>();
		for (int i = 0; i < this.coins.Count; i++) {
			this.coinPositions.Add(this.coins[i].localPosition);
		}
	}

	void OnEnable() {
		// On the first activation OnEnable runs before Start, so the lists are still null and
		// nothing is replaced.
		if (this.coins != null) {
			for (var i = 0; i < this.coins.Count; i++) {
				if (!this.coins[i].gameObject.activeInHierarchy) {
					GameObject newCoin = AssetLoaderSDL.Instance.GetAsset(1003);
					
					// Passing false keeps the new coin's local values, and the recorded local
					// position is then applied under this stage.
					newCoin.transform.SetParent(this.transform, false);
					this.coins[i] = newCoin.transform;
					this.coins[i].localPosition = this.coinPositions[i];
				}
			}
		}
	}

	/// <summary>
	/// Returns the serialized stage length, 12.5 unless set in the inspector.
	/// </summary>
	public float GetSize() {
		return this.size;
	}
}
