/*
 * Drives one drifting cloud. On start it picks a random sprite and sets its alpha to zero; each
 * frame it moves along local x and fades in toward the target alpha. Once the cloud passes maxdist
 * it fades out and is destroyed. Only clones with IsPrefab cleared move or get destroyed.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {
	
    public enum State { appear = 1, fly = 2, dissapear = 3 }
    public State cloudState = State.appear;

    
    [SerializeField]
    Sprite[] SpriteVariations;
    [SerializeField]
    float alpha;
    [HideInInspector]
    public float speed, maxdist;

    public bool IsPrefab = true;
    SpriteRenderer sprR;

	
	void Start ()
    {
        // A template keeps zero scale so it never shows; CloudSpawner clears IsPrefab on each
        // clone before that clone's Start runs, so clones keep their assigned scale.
        if(IsPrefab)
            transform.localScale = new Vector3(0f, 0f, 0f);
        sprR = transform.Find("Clowd").GetComponent<SpriteRenderer>();
        sprR.color = new Color(sprR.color.r, sprR.color.g, sprR.color.b, 0f);
        int idx = Random.Range(0, SpriteVariations.Length);
        sprR.sprite = SpriteVariations[idx];
	}
	
	// Update is called once per frame
	void Update () {
        if (IsPrefab)
            return;

        transform.Translate(new Vector3(speed * Time.deltaTime, 0f, 0f));

        // maxdist is compared with the local x relative to the spawner the cloud is parented to;
        // once reached, the fade-out cannot be undone.
        if (transform.localPosition.x <= maxdist && cloudState != State.dissapear)
            cloudState = State.dissapear;

        if (cloudState == State.dissapear)
        {
            // Alpha changes by 0.1 per second, so a cloud at 0.65 alpha takes 6.5 s to fade out
            // before it is destroyed.
            if (sprR.color.a > 0)
                sprR.color = new Color(sprR.color.r, sprR.color.g, sprR.color.b, sprR.color.a - Time.deltaTime * 0.1f);
            else
                Dissappear();
        }
        else if (cloudState == State.appear)
        {
            if (sprR.color.a < alpha)
                sprR.color = new Color(sprR.color.r, sprR.color.g, sprR.color.b, sprR.color.a + Time.deltaTime * 0.1f);
        }
           
	}

    void Dissappear()
    {
        if (!IsPrefab)
            Destroy(gameObject);
    }
}
