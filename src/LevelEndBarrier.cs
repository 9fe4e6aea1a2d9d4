/*
 * Stretches a barrier at the level's end so it spans from a front support to just past the
 * second-to-last-looked-up crowd item, and moves the spotlights to the front on enable. OnEnable
 * caches the camera, the supports and the barrier only if the game has already started, and Update
 * reads those fields every frame, so the object has to be enabled after the start. SetID places
 * the whole barrier at the row object named after the given id.
 */
using UnityEngine;

public class LevelEndBarrier : MonoBehaviour 
{
    private Transform mainCam;
    private Transform frontSupportFront;
    private Transform frontSupportBack;
    private Transform frontBarrier;
    private GameObject firstRow;

    private ScrollItem last;
    
    private float planeScale;

    private bool lastFound;

    public LevelEndBarrier()
    {
        
    }

    void OnEnable()
    {
        if (GameController.Instance.GetGameStarted())
        {
            mainCam = Camera.main.transform;
            last = GameController.Instance.ScrollController.GetLastItemPosition(ScrollItemType.Crowd, 2);
            // Once the item's transform is lost, Update sets this to false for good, so the
            // barrier stops following even if a transform shows up again.
            lastFound = last.transform != null;

            frontSupportFront = transform.FindChild("FrontSupportFront");
            frontSupportBack = transform.FindChild("FrontSupportBack");
            frontBarrier = frontSupportFront.FindChild("Barrier");

            GameController.Instance.ScrollController.GetLightHandler().MoveSpotlightsToFront();
        }
    }

    void Update()
    {
        if (last.transform != null)
        {
            if (lastFound)
            {
                frontSupportBack.position = new Vector3(last.transform.position.x + 0.7f, frontSupportBack.position.y, frontSupportBack.position.z);
                // Width is a base of 0.15 plus 0.625 per unit between the supports. For example,
                // supports 4 units apart give 0.15 + 2.5 = 2.65, and the next line adds a tenth of
                // how far the camera sits right of the front support.
                float scale = 0.15f + (frontSupportBack.localPosition.x - frontSupportFront.localPosition.x) * 0.625f;
                scale += (mainCam.position.x - frontSupportFront.position.x) / 10f;
                frontBarrier.localScale = new Vector3(scale, frontBarrier.localScale.y, frontBarrier.localScale.z);
            }
        }
        else
        {
            lastFound = false;
        }
    }

    public void SetID(int id)
    {
        // The row is looked up by name; for example, id 3 finds "Gap 3 0". Only x and z are
        // copied, so the barrier keeps its own height.
        firstRow = GameObject.Find("Gap " + id + " 0");
        transform.position = new Vector3(firstRow.transform.position.x, transform.position.y, firstRow.transform.position.z);
    }
}
