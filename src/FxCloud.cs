/*
 * Plays a sprite puff that starts at a random roll, then each frame grows, turns slowly clockwise
 * and fades, destroying its own object once fully transparent.
 */
using System;
using UnityEngine;

public class FxCloud : MonoBehaviour 
{
    // components
    private SpriteRenderer sRenderer;

    private float alpha;
    private float scale;
	
    void Start () 
    {
        sRenderer = GetComponent<SpriteRenderer>();

        alpha = 1.0f;
        scale = 1.0f;

        transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
	}
	
	void Update () 
    {
        transform.localScale = new Vector3(scale, scale, 1);
        scale += Time.deltaTime * 5;
        
        transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime);

        sRenderer.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        // Fading at 2 per second, the puff lasts about half a second, by which time scale has
        // grown from 1 to roughly 3.5.
        alpha -= Time.deltaTime * 2;

        if (alpha <= 0)
        {
            transform.parent = null;
            Destroy(gameObject);
        }
	}
}
