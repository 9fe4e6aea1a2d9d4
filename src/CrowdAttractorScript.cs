/*
 * Turns nearby crowd hands toward a point above this object, but only once the game has started;
 * PlayerControl_Stage.StartRunning sets that flag. Each LateUpdate it finds colliders on layer 10
 * tagged CrowdTile that carry CrowdHands and passes every hand to AdjustAngle. AdjustAngle turns a
 * hand more strongly the closer it is.
 */
using UnityEngine;

public class CrowdAttractorScript : MonoBehaviour {

	private const string crowdTileTag = "CrowdTile";
	private const float crowdOffset = -2f;
	private Vector3 targetPos;
	private float crowdHeight;

	[SerializeField] private float AttractionRadius = 1f;
	[SerializeField] private float AngleTargetOffset = 1f;
	private Transform myTransform;
	private Transform[] handTrans;
	private CrowdHands hands;

	private Collider2D[] colliders;
	private Vector2 myPosition;

	private readonly int mask = 1 << 10;

	private void Start () {
		GameObject elastic = GameObject.Find("Elastic");
		myTransform = transform;
		colliders = new Collider2D[7];
		hands = null;
		// Lowest target height is the Elastic object's y plus its box collider height, minus 0.05.
		// Elastic and its BoxCollider2D must exist at Start.
		crowdHeight = elastic.transform.position.y + elastic.GetComponent<BoxCollider2D>().size.y - 0.05f;
	}

	private void LateUpdate() {
		if (!GameController.Instance.GetGameStarted())
			return;
		// The target sits AngleTargetOffset above this object but never below crowdHeight.
		targetPos = new Vector3 (myTransform.position.x, Mathf.Max(crowdHeight, myTransform.position.y + AngleTargetOffset), myTransform.position.z);
		
		myPosition = myTransform.position;

		// The buffer holds 7 entries, so at most 7 colliders are handled per frame.
		int total = Physics2D.OverlapCircleNonAlloc(myTransform.position, AttractionRadius, colliders, mask);

		for (int i = 0; i < total; ++i) {
			if (colliders[i].CompareTag(crowdTileTag)) {
				hands = colliders[i].GetComponent<CrowdHands>();

				if (hands != null) {
					handTrans = hands.GetHands();

					for (int j = 0; j < handTrans.Length; ++j) {
						AdjustAngle(handTrans[j]);
					}
				}
			}
		}
	}

	private void AdjustAngle(Transform t) {
		float dist = Vector2.Distance(myPosition, t.transform.position);

		if (dist > AttractionRadius)
			return;
		float targetDeg = GetDegAngleOfCartesianVector (targetPos - t.position);

		// Atan2(x, y) measures from straight up, with clockwise positive. A target straight above
		// gives 0, which maps to 200. A target up and to the right, (1, 1), gives 45, which maps
		// to 155.
		targetDeg = (targetDeg < 180) ? 200 - targetDeg : targetDeg + 20;

		// The blend weight is 1 at the attractor and 0 at the radius. With current 100, target 200
		// and dist 0.5 of radius 1, the result is 150.
		targetDeg = Mathf.Lerp(t.localEulerAngles.z, targetDeg, 1 - dist / AttractionRadius);



		t.localEulerAngles = new Vector3 (0, 0, targetDeg);
	}

	private float GetDegAngleOfCartesianVector(Vector2 cartCoord) {
		return Mathf.Atan2 (cartCoord.x, cartCoord.y) * Mathf.Rad2Deg;
	}

	private void OnDrawGizmosSelected() {
		Gizmos.DrawWireSphere(transform.position, AttractionRadius);
		Gizmos.DrawWireSphere(new Vector3(transform.position.x, transform.position.y + AngleTargetOffset, transform.position.z), 0.1f);
	}
}
