/*
 * Runs a minigame orb through a small state machine. It idles, the default state, until
 * StartMoving, then slides along its parent's negative right axis with a pulsing glow. AbsorbOrb
 * shrinks it into place and destroys it; ExplodeOrb swaps sprites and keeps it moving until it
 * passes a set point.
 */
using UnityEngine;

public class MiniGameOrb : MonoBehaviour
{
    [SerializeField]
    Sprite[] explodedSprites;

    enum State
    {
        Idle,
        Move,
        Absorb,
        Explode
    }

    State state;

    SpriteRenderer glowRenderer;
    Transform glow;
    float pulseTimer;
    float speed;
    Vector3 origPosition;
    Vector3 origScale;
    float absorbCounter;
    float absorbTime;

    void Awake()
    {
        glow = transform.Find("Glow");
        glowRenderer = glow.GetComponent<SpriteRenderer>();

        glowRenderer.color = new Color(1, 1, 1, 0.5f);

        // Speed is in units per second; absorbTime is the absorb duration in seconds.
        speed = 10;
        absorbTime = 0.2f;
        absorbCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.Move:
                Move();
                break;

            case State.Absorb:
                Absorb();
                break;

            case State.Explode:
                Explode();
                break;
        }
    }

    public void StartMoving()
    {
        state = State.Move;
    }

    public void AbsorbOrb()
    {
        // Start pose for the Absorb lerp, captured before the state switches.
        origPosition = transform.localPosition;
        origScale = transform.localScale;

        state = State.Absorb;
    }

    public void ExplodeOrb()
    {
        state = State.Explode;

        // Needs at least two sprites: index 1 for the orb and index 0 for its glow.
        GetComponent<SpriteRenderer>().sprite = explodedSprites[1];
        glowRenderer.sprite = explodedSprites[0];
    }
    void Move()
    {
        pulseTimer += 5 * Time.deltaTime;
        glowRenderer.color = new Color(1, 1, 1, 1 * Mathf.Abs(Mathf.Sin(pulseTimer)));

        transform.position += transform.parent.right * -speed * Time.deltaTime;
    }

    void Absorb()
    {
        // The fraction is read before the counter grows, so the first frame sits at the start
        // pose; Lerp clamps at 1, and after 0.2 s the orb is destroyed.
        transform.localPosition = Vector3.Lerp(origPosition, new Vector3(-3.25f, transform.localPosition.y, transform.localPosition.z), absorbCounter / absorbTime);
        transform.localScale = Vector3.Lerp(origScale, new Vector3(0, 5, 1), absorbCounter / absorbTime);

        absorbCounter += Time.deltaTime;

        if (absorbCounter >= absorbTime)
        {
            Destroy(gameObject);
        }
    }

    void Explode()
    {
        Move();
        // A local x below -7 ends the exploded orb.
        if (transform.localPosition.x < -7)
        {
            explosion();
        }
    }

    void explosion() {
        Destroy(gameObject);
    }
}
