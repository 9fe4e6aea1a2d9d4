/*
 * Destroys its object on the second enabling; the counter never resets.
 */
using UnityEngine;

public class BrokenGuitar : MonoBehaviour
{
    int enableCounter;

	void OnEnable ()
    {
        enableCounter++;
        if (enableCounter >= 2)
        {
            Destroy(gameObject);
        }
	}
}
