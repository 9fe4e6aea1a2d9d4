/*
 * Warning marker that drifts right at the scroll speed once it has no parent, and is removed when
 * a Shockwave trigger touches it.
 */
using UnityEngine;

public class ObstacleWarning : MonoBehaviour {

    private ScrollController sController;
    private Transform myTransform;
    
    // Use this for initialization
    private void Start()
    {
        sController = GameController.Instance.ScrollController;
        myTransform = transform;
	}
	
	// Update is called once per frame
	private void Update()
    {
        if(myTransform.parent == null)
            myTransform.position += Vector3.right * sController.GetScrollSpeed() * Time.deltaTime;
	}


    private void OnTriggerEnter2D(Collider2D col){
        if(col != null && col.CompareTag("Shockwave")){
            AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
        }
    }

    private void OnEnable(){
        // myTransform is set in Start, so the first enable skips this; on later enables, a marker
        // that is still parented is removed at once.
        if (myTransform && myTransform.parent != null)
        {
            AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
        }
    }

}
