/*
 * Flashes the child Glow sprite once for each StartPulse call.
 */
using UnityEngine;

public class MiniGameNeon : MonoBehaviour
{
    SpriteRenderer glowRenderer;
    Transform glow;
    float pulseTimer;
    bool pulseOnce;

    // Start is called before the first frame update
    void Start()
    {

        glow = transform.Find("Glow");
        glowRenderer = glow.GetComponent<SpriteRenderer>();

        glowRenderer.color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (pulseOnce)
        {
            // Alpha follows the absolute sine of a timer rising 10 per second, so it fades in and
            // out and stops once the timer passes π, about 0.31 s in.
            pulseTimer += 10 * Time.deltaTime;
            glowRenderer.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(pulseTimer)));
            
            if(Mathf.Sin(pulseTimer) < 0)
            {
                pulseOnce = false;
            }
        }
    }

    public void StartPulse()
    {
        pulseOnce = true;
        pulseTimer = 0;
    }
}
