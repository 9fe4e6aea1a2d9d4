/*
 * Drives the orthographic game camera: LateUpdate sets its x each frame to the scroll offset plus
 * the starting x, while Update runs a timed zoom, a vertical slide between stage and attic height,
 * and a random shake. Zoom, ResetZoom, ToAttic, ToStage and Shake only set state that Update
 * consumes over later frames. The shake flag has three states: null when idle, true while shaking,
 * and false for the single frame that restores posBeforeShake, which LateUpdate keeps at the
 * current scrolled x. The vignette child fades along with the attic moves.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private float zoomFactor = 1.0f;
    private float zoomTime = 1.0f;
    private float shakeAmount = 0.075f;

    private Camera gameCamera;
    private Vector3 defaultPos;
    private float defaultSize;

    private float cameraX;

    ScrollController sController;

    Transform myTransform;

    bool doZoom = false;
    bool zoomDone = false;
    Vector3 zoomPos;

    float zoomCounter;
    int zoomDirection;

    float atticPosition;

    Vector3 origPosition;
    bool moveToAttic;
    bool moveToCrowd;

    float shakeTimer;
    Vector3 posBeforeShake;
    bool? shake = null; //off
    float transitionCounter;
    float transitionTime;

    public Vignette vignette;

    void Awake()
    {
        gameCamera = camera;
        // These defaults are what zoom lerps away from and what ResetZoom returns to.
        defaultSize = gameCamera.orthographicSize;
        defaultPos = gameCamera.transform.position;

        vignette = transform.Find("Vignette").GetComponent<Vignette>();

        moveToAttic = false;
        moveToCrowd = false;
        shake = null;

        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
    }

    /// <summary>
    /// Animates the vignette alpha's to a certain opacity
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    /// <param name="time">Time.</param>
    public void LerpVignetteAlpha(float alpha = 0.4f, float time = 0.4f)
    {
        // A zero or negative time skips the animated path and calls SetAlpha with duration 0 and
        // its extra flag set.
        if (time > 0)
            vignette.SetAlpha(alpha, time);
        else 
            vignette.SetAlpha(alpha, 0, true);

    }

    public void WhiteningVignetteFX()
    {
        vignette.WhiteEffect();
    }

    void Start()
    {
        sController = GameController.Instance.ScrollController;

        myTransform = transform;
        origPosition = myTransform.position;

        // The attic height is 13.25 above the starting y, so a start at y 0 gives 13.25.
        atticPosition = origPosition.y + 12.5f + 0.75f;

        cameraX = ScreenInfo.GetMainCamera().transform.position.x;
    }

    public void Reset()
    {
        gameCamera.transform.position = defaultPos;
    }

    public void Shake(float time = 0.3f, float shakeamount = 0.075f)
    {
        //if already shaking, bail out
        if (shake != null)
            return;

        // A new shake can start only once the previous one has fully ended, including its
        // restoring frame with shake set to false.
        shake = true;

        shakeAmount = shakeamount;

        shakeTimer = time;
        posBeforeShake = myTransform.localPosition;
    }

    void Update()
    {
        if (doZoom)
        {
            zoomCounter += Time.deltaTime;

            if (zoomCounter >= zoomTime)
            {
                zoomCounter = zoomTime;
                doZoom = false;
                zoomDone = true;
            }

            // pct runs from 0 to 1 when zooming in and from 1 to 0 when resetting: with zoomTime 2
            // and 0.5 s elapsed it is 0.25 going in and 0.75 going back.
            float pct = (zoomDirection == 1 ? zoomCounter / zoomTime : 1 - (zoomCounter / zoomTime));

            // Both directions lerp between the defaults and the last Zoom target, so ResetZoom
            // depends on zoomFactor and zoomPos from the previous Zoom.
            gameCamera.orthographicSize = Mathf.Lerp(defaultSize, defaultSize * zoomFactor, pct);
            transform.position = Vector3.Lerp(defaultPos, zoomPos, pct);
        }

        if (moveToAttic || moveToCrowd)
        {
            // transitionCounter counts down from transitionTime; at 0 the camera snaps to its
            // final position and both flags clear, so this block stops running.
            if (transitionCounter > 0)
            {
                transitionCounter -= Time.deltaTime;

                if (transitionCounter <= 0)
                {
                    transitionCounter = 0;
                    if (moveToAttic)
                        gameCamera.transform.position = new Vector3(sController.GetGameOffset() + origPosition.x, atticPosition, myTransform.position.z);
                    else if (moveToCrowd)
                        gameCamera.transform.position = defaultPos + Vector3.right * sController.GetGameOffset();

                    moveToAttic = moveToCrowd = false;
                }
            }

            // Progress is 1 - counter/time: ToAttic's 0.4 s with 0.1 s gone is 0.25 of the way
            // from stage height to attic height.
            if (moveToAttic)
                myTransform.position = new Vector3(myTransform.position.x, Mathf.Lerp(defaultPos.y, atticPosition, 1 - (transitionCounter / transitionTime)), myTransform.position.z);
            else if (moveToCrowd)
                myTransform.position = new Vector3(myTransform.position.x, Mathf.Lerp(atticPosition, defaultPos.y, 1 - (transitionCounter / transitionTime)), myTransform.position.z);
        }

        ShakeEffect();
    }

    void ShakeEffect()
    {
        // begin the process to shake the camera out
        if (shake == true)
        {
            // we use "softer" Unity deltaTime, because we have to wait until the whole
            // frame has finished rendering. using a clamp, instead, creates jerky movement
            if (Time.deltaTime > 0)
            {
                // calculate shakeTimer down until it makes time to quit the shake process
                shakeTimer -= Time.deltaTime;

                // The frame that ends the timer still applies one offset; the next frame takes the
                // false branch and restores the position.
                if (shakeTimer <= 0)
                {
                    //time to stop!
                    shake = false;
                }

                // insideUnitSphere times shakeAmount gives a random offset within that radius on
                // every axis, z included.
                myTransform.localPosition = posBeforeShake + Random.insideUnitSphere * shakeAmount;
            }
        }
        else if (shake == false)
        {
            //reset camera
            myTransform.localPosition = posBeforeShake;

            //reset shake
            shake = null;
        }
    }

    void LateUpdate()
    {
        // Runs after Update, so each frame ends with the camera's x at the scroll offset plus the
        // starting x; posBeforeShake follows it, so ending a shake does not jump back to an old x.
        float camX = GameController.Instance.ScrollController.GetGameOffset() + cameraX;
        
        myTransform.position = new Vector3 (camX, myTransform.position.y, myTransform.position.z);
        posBeforeShake = new Vector3(camX, posBeforeShake.y, posBeforeShake.z);
    }

    public bool ZoomDone()
    {
        return zoomDone;
    }

    public void Zoom(Vector3 target, float zoomPct, float zoomTime)
    {
        zoomPos = new Vector3(target.x, target.y, defaultPos.z);
        // zoomPct is clamped to 0..1 and inverted: 0.25 gives factor 0.75, shrinking the
        // orthographic size to 75% and tightening the view; a zoomTime of 0 applies this at once.
        zoomFactor = 1 - Mathf.Clamp(zoomPct, 0, 1);
        zoomDirection = 1;

        if (zoomTime != 0)
        {
            doZoom = true;
            this.zoomTime = zoomTime;
            zoomCounter = 0;
            zoomDone = false;
        }
        else
        {
            gameCamera.orthographicSize = defaultSize * zoomFactor;
            gameCamera.transform.position = zoomPos;

            zoomDone = true;
        }
    }

    public void ResetZoom(float zoomTime)
    {
        if (zoomTime == 0)
        {
            gameCamera.orthographicSize = defaultSize;
            gameCamera.transform.position = defaultPos;

            zoomDone = true;
        }
        else
        {
            // Only the direction changes; zoomFactor and zoomPos stay as the last Zoom call left
            // them.
            zoomDirection = -1;

            doZoom = true;
            this.zoomTime = zoomTime;
            zoomCounter = 0;
            zoomDone = false;
        }
    }

    public void ToAttic()
    {
        moveToAttic = true;

        // Counter and time start equal, so the progress starts at 0.
        transitionTime = transitionCounter = 0.4f;

        GameController.Instance.CameraController.LerpVignetteAlpha(0.65f, transitionTime);
    }

    public void ToStage()
    {
        moveToCrowd = true;

        transitionTime = transitionCounter = 0.325f;
        GameController.Instance.CameraController.LerpVignetteAlpha(0.4f, transitionTime);
    }
}
