/*
 * Turns this component on only while its renderer is seen by some camera.
 */
using UnityEngine;

public class BackgroundTile : MonoBehaviour
{
    private void OnBecameVisible()
    {
        enabled = true;
    }

    private void OnBecameInvisible()
    {
        enabled = false;
    }
}
