/*
 * Makes a white sprite flash on a loop: it stays invisible for one second, then pops to about 0.7
 * alpha and fades out over a quarter second.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour {

    enum States { Cooldown, Flash };

    float flashCooldown;
    float flashTime;
    SpriteRenderer sRenderer;
    States state;

	void Awake () 
    {
        sRenderer = GetComponent<SpriteRenderer>();
	}

    void OnEnable()
    {
        state = States.Cooldown;
        // Each enable starts a fresh cycle, invisible with the full one-second wait.
        sRenderer.color = new Color(1,1,1,0);
        flashCooldown = 1;
        flashTime = 0.25f;
    }

	void Update () 
    {
        switch (state)
        {
            case States.Cooldown:
                Cooldown();
                break;
            case States.Flash:
                Flash();
                break;
        }
	}

    void Cooldown()
    {
        if (flashCooldown > 0)
        {
            flashCooldown -= Time.deltaTime;

            if (flashCooldown <= 0)
            {
                state = States.Flash;
                flashCooldown = 1;
            }
        }	

        // Alpha is forced to zero on every cooldown frame, including the one that switches to
        // Flash.
        sRenderer.color = new Color(1, 1, 1, 0);
    }

    void Flash()
    {
        if (flashTime > 0)
        {
            flashTime -= Time.deltaTime;

            // flashTime runs from 0.25 down to 0, so the angle runs from 135 to 180 degrees: alpha
            // about 0.71 at 0.25, 0.38 at 0.125, and 0 at the end.
            float a = Mathf.Sin((1f - flashTime) * 180f * Mathf.Deg2Rad);

            sRenderer.color = new Color(1,1,1,a);

            if (flashTime <= 0)
            {
                state = States.Cooldown;
                flashTime = 0.25f;
            }
        }      
    }
}
