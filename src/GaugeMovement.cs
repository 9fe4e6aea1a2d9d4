/*
 * Scrolls the material's two overlay textures at different speeds and directions every frame, and
 * draws this renderer on the MiniGame sorting layer.
 */
using UnityEngine;

public class GaugeMovement : MonoBehaviour {

	public float scrollSpeed = 0.125f;
	
	private Vector2 offsetBubble01;
	private Vector2 offsetBubble02;
	
	private Material material;
	
	private void Start(){
		material = renderer.material;
        renderer.sortingLayerName = "MiniGame";
	}
	
	private void Update(){
		offsetBubble01 += new Vector2(scrollSpeed / 1.5f, scrollSpeed / 4) * Time.deltaTime;
		offsetBubble02 += new Vector2(scrollSpeed / 3, -scrollSpeed / 2) * Time.deltaTime;
		
		// Dividing by five slows the visible drift: overlay 1 moves about 0.017 by 0.006 per
		// second at the default speed.
		material.SetTextureOffset("_OverlayTex1", offsetBubble01 / 5);
		material.SetTextureOffset("_OverlayTex2", offsetBubble02 / 5);
	}
}
