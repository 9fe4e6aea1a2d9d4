/*
 * Makes a sparkle fade in and out while spinning, then rest for a random time before spinning
 * again.
 */
using UnityEngine;

public class MiniGameSparkle : MonoBehaviour
{

    float counter;
    float time;
    float rotateSpeed;
    int direction;
    bool spin;

    SpriteRenderer sRenderer;

    // Start is called before the first frame update
    void Start()
    {
        sRenderer = GetComponent<SpriteRenderer>();

        Spin();
    }

    void Spin()
    {
        // Integer Range excludes the top value, so the rest is 2, 3 or 4 s and the speed 40 to 49
        // degrees per second.
        time = UnityEngine.Random.Range(2, 5);
        rotateSpeed = UnityEngine.Random.Range(40, 50);
        direction = UnityEngine.Random.value > 0.5f ? 1 : -1;
        spin = true;
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;

        if (spin)
        {
            // The sine turns negative once counter passes π, so each spin lasts about 3.14 s.
            if (Mathf.Sin(counter) < 0)
            {
                spin = false;
                counter = 0;
                sRenderer.color = new Color(1, 1, 1, 0);
            }
            else
            {
                sRenderer.color = new Color(1, 1, 1, Mathf.Sin(counter));
                transform.Rotate(Vector3.forward * direction * rotateSpeed * Time.deltaTime);
            }
        }
        else
        {
            if (counter > time)
            {

                Spin();
            }
        }
    }
}
