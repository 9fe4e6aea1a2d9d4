using UnityEngine;

/// <summary>
/// This obstacle adds no behaviour of its own.
/// </summary>
public class ObstacleFlames : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
}
