/*
 * Loads the MiniGame/BGStroke resource and spawns 50 copies as children in a vertical column
 * offset 4 units right.
 */
using UnityEngine;

public class MiniGameLineSpawner : MonoBehaviour {
	
	private Object strokObj;
	
	// Use this for initialization
	void Start () {
		strokObj = Resources.Load("MiniGame/BGStroke");
		
		SpawnStrokes(50);
	}
	
	private void SpawnStrokes(int amount) {
		
		float half = amount;
		
		for(int i=0; i<half; i++) {
			GameObject go = (GameObject)Instantiate(strokObj);
			go.transform.parent = transform;
			// Float division keeps the spacing fractional, so for 50 rows y runs from -6 up to 3.8
			// in steps of 0.2.
			go.transform.position = transform.position + new Vector3(4.0f, -6.0f + (i/half)*10.0f, 0.0f);
		}
	}
}
