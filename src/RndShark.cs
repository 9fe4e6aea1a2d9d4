using UnityEngine;

/// <summary>
/// Removes the object through the asset loader once Sharky falls below world y -5.
/// </summary>
public class RndShark : MonoBehaviour {

	void Start () {
		sharky = transform.Find("SharkyPivot/Sharky");
	}
	
	Transform sharky;
	// Update is called once per frame
	void Update () {
		if (sharky.position.y < -5f) {
			AssetLoaderSDL.Instance.RemoveAsset(this.gameObject);
		}
	}
}
