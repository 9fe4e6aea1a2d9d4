using UnityEngine;

public class SpecialCrowd : MonoBehaviour {

	/// <summary>
	/// Removes this crowd and returns true when its x lies strictly within 4 units of any object
	/// tagged Gap. Otherwise, including when there are no gaps, it returns false.
	/// </summary>
	public bool CheckForGap() {
		GameObject[] gapObjects = GameObject.FindGameObjectsWithTag("Gap");
		
		foreach (GameObject gap in gapObjects) {
			if (this.transform.position.x > gap.transform.position.x - 4f) {
				if (this.transform.position.x < gap.transform.position.x + 4f) {
					AssetLoaderSDL.Instance.RemoveAsset(this.gameObject, true);
					return true;
				}
			}
		}
		return false;
	}
}
