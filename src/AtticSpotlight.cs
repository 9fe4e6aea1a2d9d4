/*
 * Swings a spotlight on its parent pivot while it is shown. EnableSpotlight may run before Unity's
 * Start, so it calls Start itself; Start then returns early to avoid fetching references twice.
 * Update turns the pivot every frame, but rotateSpeed stays zero until EnableSpotlight(true) sets
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtticSpotlight : MonoBehaviour
{
    SpriteRenderer sRenderer;
    SpriteRenderer lightRenderer;
    SpriteRenderer foreground;

    Transform pivot;

    float direction;
    float angle;
    float rotateSpeed;

    Vector2 clampedAngle;

    List<string> excludedSprites = new List<string> { "spr_FrontSide05.png" };

    // Start is called before the first frame update
    void Start()
    {
        // Skip if EnableSpotlight already initialized the references.
        if (sRenderer != null)
        {
            return;
        }

        sRenderer = GetComponent<SpriteRenderer>();
        sRenderer.enabled = false;

        lightRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        lightRenderer.enabled = false;

        pivot = transform.parent;

        // Expects the pivot's parent to have a child named Foreground with a SpriteRenderer.
        foreground = pivot.parent.Find("Foreground").GetComponent<SpriteRenderer>();

        direction = 1;
        // x is the upper swing limit and y the negated lower one, so the light sweeps between 0
        // and 120 degrees.
        clampedAngle = new Vector2(120, 0);
        angle = UnityEngine.Random.Range(clampedAngle.y, clampedAngle.x);
    }

    // Update is called once per frame
    void Update()
    {
        // The angle overshoots a limit by one frame's step before direction flips.
        if (direction == 1 && angle > clampedAngle.x
           || direction == -1 && angle < -clampedAngle.y)
        {
            direction *= -1;
        }

        angle += direction * rotateSpeed * Time.deltaTime;

        pivot.rotation = Quaternion.Euler(0, 0, angle);
    }

    public void EnableSpotlight(bool enable)
    {
        if (sRenderer == null)
        {
            Start();
        }

        if (excludedSprites.Contains(foreground.sprite.name))
        {
            enable = false;
        }

        sRenderer.enabled = enable;
        lightRenderer.enabled = enable;

        if (enable)
        {
            pivot.localPosition = new Vector3(pivot.localPosition.x, pivot.localPosition.y, (UnityEngine.Random.value >= 0.5f ? 1 : -1));
            // Integer Range excludes the top value, so the speed is 25 to 74 degrees per second.
            rotateSpeed = UnityEngine.Random.Range(25, 75);
        }
    }
}
