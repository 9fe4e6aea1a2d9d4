/*
 * Restores the camera's viewport to the full screen when ads are disabled, and removes its ad
 * handlers from the game controller's static events when destroyed.
 */
using UnityEngine;

public class CameraAdCheck : MonoBehaviour {

    float adHeight;
    bool getAdsAway;

    Camera UICamera;

    void Awake()
    {
    }

    void Start()
    {
        CheckForAdAndResize();
    }

    void OnAdsEnable()
    {
        CheckForAdAndResize();
    }

    public void CheckForAdAndResize()
    {
    }

    void OnAdsDisable()
    {
        // Rect is a struct, so it is copied, edited and assigned back.
        Rect r = camera.rect;
        r.width = 1;
        r.height = 1;
        r.x = 0;
        r.y = 0;
        camera.rect = r;
    }

    void OnDestroy()
    {
        GameController.OnAdsDisable -= OnAdsDisable;
        GameController.OnAdsEnable -= OnAdsEnable;
    }
}
