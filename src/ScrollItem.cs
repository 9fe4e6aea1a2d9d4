/*
 * Plain record the scroll controller keeps per scrolling object: its GameObject, owning handler,
 * sizes, list index and anchor layer.
 */
using UnityEngine;

public class ScrollItem
{
    public GameObject gameObject;
    public Transform transform;
    public ScrollHandler scrollHandler;
    public ScrollableObject scrollableObject;
    
    public float offset;
    public float width;
	public float widthOffset; //for faster insideScreen calculation

    public int index;
    public int layer;
}
