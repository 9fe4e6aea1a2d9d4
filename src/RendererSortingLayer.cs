/*
 * Copies the inspector's sorting layer name and order onto this object's renderer at Start.
 */
using UnityEngine;

public class RendererSortingLayer : MonoBehaviour {
	[SerializeField]public string sortingLayerName;
	[SerializeField]public int orderInLayer;
	
	void Start () {
		this.renderer.sortingLayerName = sortingLayerName;
		this.renderer.sortingOrder = orderInLayer;
	}
}
