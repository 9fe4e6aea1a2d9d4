/*
 * Animates a string built from a chain of segment transforms. StartBend starts a decaying wobble,
 * and Update lays the segments end to end each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameString : MonoBehaviour
{
    List<Transform> strings = new List<Transform>();
    public float bend;

    float timer;
    float bendSpeed;
    float bendAmplitude;

    // Start is called before the first frame update
    void Start()
    {
        foreach(Transform t in transform.Find("String"))
        {
  
            strings.Add(t);
        }

        // Sorted by world x, so index 0 is the leftmost segment and each following one links to
        // its neighbour.
        strings.Sort(delegate (Transform t1, Transform t2) {
            return t1.position.x.CompareTo(t2.position.x);
        });



        bendSpeed = 30;
    }

    public void StartBend()
    {
        bendAmplitude = 1.125f;
    }

    // Update is called once per frame
    void Update()
    {
        StringVibrate();
    }

    void StringVibrate()
    {
        // A destroyed first segment compares equal to null in Unity, which switches this component
        // off.
        if(strings[0] == null)
        {
            enabled = false;
            return;
        }

        if (bendAmplitude > 0)
        {
            // Starting at 1.125 and losing 1.75 per second, the wobble lasts about 0.64 s; the
            // frame that clamps to zero still runs, leaving the segments straight.
            bendAmplitude -= 1.75f * Time.deltaTime;

            if(bendAmplitude < 0)
            {
                bendAmplitude = 0;
            }
        }
        else
        {
            return;
        }

        timer += bendSpeed * Time.deltaTime;

        bend = bendAmplitude * Mathf.Sin(timer);
        for (int i = 0; i < strings.Count; i++)
        {
            Transform t = strings[i];

            // Spreads one full sine period over the segments, so segment 0 stays flat.
            float angle = (360f / strings.Count) * i;

            t.localEulerAngles = new Vector3(0, 0, bend * Mathf.Sin(angle * Mathf.Deg2Rad));

            if (i > 0)
            {
                Transform prevT = strings[i - 1];
                float prevAngle = prevT.localEulerAngles.z;

                float scale = 1.525f;

                // Places each segment at the far end of the previous one, 1.525 units along that
                // segment's angle.
                t.localPosition = new Vector3(prevT.localPosition.x + Mathf.Cos(prevAngle * Mathf.Deg2Rad) * scale, prevT.localPosition.y + Mathf.Sin(prevAngle * Mathf.Deg2Rad) * scale, prevT.localPosition.z);
            }


        }
    }
}
