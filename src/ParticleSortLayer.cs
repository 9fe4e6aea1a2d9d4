/*
 * Puts the attached particle system's renderer on the configured sorting layer and order when it
 * starts.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour
{
    public int order;
    public string sortingLayer = "Particles";

	void Start ()
    {
        particleSystem.renderer.sortingLayerName = sortingLayer;
        particleSystem.renderer.sortingOrder = order;
	}
}
