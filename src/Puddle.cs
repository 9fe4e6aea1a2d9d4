/*
 * Reports a puddle touch to MissionController and a puddle collision to HOFController whenever a
 * collider tagged Player enters.
 */
using UnityEngine;

public class Puddle : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			MissionController.instance.SendInfo(
				new MissionInfo.MissionTouchInfo( MissionInfo.MissionTouchInfo.Target.Puddle ) );
			HOFController.instance.SendInfo(
				new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Puddle));
		}
	}
}
