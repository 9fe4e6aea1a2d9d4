/*
 * Spins its object about z at its own base speed plus the linked wave's overall speed, and darkens
 * its child sprites according to depth.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
    [SerializeField]
    private float RotSpeed;
    [SerializeField]
    private Transform myWave;

    private float rspeed;
    private float rspeedfinal;
    private CrowdWaveScript_Base myCrowdScript;
    private float UpdateFrequency = 0.2f;
    
	// Use this for initialization
	void Start () {
        // The base speed is RotSpeed times 20, in degrees per second once it is multiplied by
        // deltaTime.
        rspeed = RotSpeed * 20f;
        myCrowdScript = myWave.GetComponent<CrowdWaveScript_Base>();
        InvokeRepeating("UpdateRotationSpeed", UpdateFrequency, UpdateFrequency);

        // mod = 1 - z / 8, so z = 2 gives a grey of 0.75 and z = 0 leaves the sprites white.
        float mod = 1 - transform.position.z * 0.125f;

        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.color = new Color(mod, mod, mod);
        }
	}
	
	// Update is called once per frame
	void Update () {
        UpdateRotationSpeed();
        transform.Rotate(0, 0, rspeedfinal * Time.deltaTime);
    }

    private void UpdateRotationSpeed()
    {
        rspeedfinal = myCrowdScript.GetOverallSpeed() + rspeed;
    }
}
