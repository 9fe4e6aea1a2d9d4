using UnityEngine;

/// <summary>
/// Airport marker: a level marker that SetStars and Pulse skip by checking for this type.
/// </summary>
public class WorldMapAirport : WorldMapLevel {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
