/*
 * Animates child ring sprites that keep shrinking, fade with a sine of their scale, and wrap back
 * to the maximum scale at the minimum, so the rings seem to flow inward. Awake collects the rings
 * and spreads their scales, and OnEnable resets the first three. StopEffect switches every ring to
 * a shared fade-out that deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetEffect : MonoBehaviour 
{
    private struct MagnetRing
    {
        public Transform trans;
        public SpriteRenderer sRenderer;
    }

    [SerializeField]
    private float minimumScale;
    [SerializeField]
    private float maximumScale;
    [SerializeField]
    private float speed;

    private float alpha;
    private bool stop;

    private List<MagnetRing> rings = new List<MagnetRing>();

    void Awake()
    {
        // These assignments replace whatever the serialized fields held.
        minimumScale = 0.2f;
        maximumScale = 1.5f;
        speed = 0.5f;

        foreach (Transform ring in this.transform)
        {
            MagnetRing magnetRing = new MagnetRing();
            magnetRing.trans = ring;
            magnetRing.sRenderer = ring.GetComponent<SpriteRenderer>();
            magnetRing.sRenderer.enabled = true;
            rings.Add(magnetRing);
        }

        // With three rings the step is (1.5 - 0.2) / 3 ≈ 0.433, giving start scales of 0.2, 0.633
        // and 1.067.
        float scale = (maximumScale - minimumScale) / rings.Count;

        for (int i = 0; i < rings.Count; ++i)
        {
            rings[i].trans.localScale = Vector3.one * (minimumScale + scale * i);
        }
    }

    void OnEnable()
    {
        stop = false;
        // OnEnable expects at least three child rings.
        rings[0].trans.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        rings[1].trans.localScale = new Vector3(0.45f, 0.45f, 0.45f);
        rings[2].trans.localScale = new Vector3(0.75f, 0.75f, 0.75f);
    }

	void Update () 
    {
        for (int i = 0; i < rings.Count; ++i)
        {
            rings[i].trans.localScale -= Vector3.one * speed * Time.deltaTime;

            if (!stop)
            {
                // Alpha is the sine of scale / max × π. It is 0 at scale 0 and at the maximum, and
                // 1 at half the maximum; for example, scale 0.75 gives sin(π/2) = 1.
                alpha = Mathf.Clamp(Mathf.Sin(rings[i].trans.localScale.x / maximumScale * 180 * Mathf.PI / 180), 0f, 1f);

                if (rings[i].trans.localScale.x <= minimumScale)
                {
                    alpha = 0;
                    rings[i].trans.localScale = Vector3.one * maximumScale;
                }
            }
            else
            {
                // Alpha is one shared field lowered once per ring each frame, so with three rings
                // it falls three times as fast. The object turns off once alpha reaches -1.
                alpha -= Time.deltaTime;

                if (alpha <= -1f)
                {
                    gameObject.SetActive(false);
                }
            }

            rings[i].sRenderer.color = new Color(1f, 1f, 1f, alpha);
        }
	}

    public void StopEffect()
    {
        stop = true;
    }
}
