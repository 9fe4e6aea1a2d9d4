using UnityEngine;

/// <summary>
/// Thrown debris flung left and upward with spin, destroyed once it falls below the camera.
/// </summary>
public class throwhandWave : MonoBehaviour {

	// Use this for initialization
	void Start () {
        rigidbody2D.velocity = new Vector2(Random.Range(-3.5f, -1.5f), Random.Range(1f, 3f));
        rigidbody2D.angularVelocity = Random.Range(100, 400);
	}
	
	// Update is called once per frame
	void Update () {
        // This is the only cleanup for spawned debris.
        if (transform.position.y < ScreenInfo.cameraBottom)
        {
            Destroy(gameObject);
        }
	}
}
