/*
 * Fades the sprite's alpha up and down without end, at three alpha units per second. It turns
 * around at 0 and 1, so one full fade in and out takes about two thirds of a second.
 */
using UnityEngine;

public class LightBlinking : MonoBehaviour 
{
    private Color color;
    private int factor = 1;

    private SpriteRenderer sRenderer;
    
	public LightBlinking() 
    {
	}
	
	void Start() 
    {
        sRenderer = GetComponent<SpriteRenderer>();
        color = sRenderer.color;
	}
	
	void Update() 
    {
        if (color.a <= 0)
        {
            factor = 1;
        }
        else if (color.a >= 1)
        {
            factor = -1;
        }

        // Alpha can step slightly past 0 or 1 in one frame; the checks above turn it around on the
        // next frame.
        color.a += factor * Time.deltaTime * 3f;
        sRenderer.color = color;
	}
}
