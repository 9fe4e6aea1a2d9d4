/*
 * Draws an electric bolt from the obstacle to an active "EndPoint" child, hits the player when the
 * straight path crosses them, and reports a miss to missions once the obstacle scrolls far enough
 * left. Endpoints more than two units away get a jittered line renderer; nearer ones get a pooled
 * arc asset turned toward the endpoint. Init builds the lists and runs from Deserialize or lazily
 * from Update. ShutDown runs on a shockwave or a disabled collider; it hides the line, returns the
 * arcs to the pool and stops the audio. Serialize and Deserialize store the endpoint as a local
 * x,y pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lightning : SerializeLevelObject 
{
	private List<Transform> targetObjects;
	private List<GameObject> animatedArcs;
	
	private LineRenderer lineRenderer;
	
	private ScrollController sController;
	
	private int curves; 
	
	private bool sendInfo;
	private bool shutDown;
    private bool initialized;
    
    public Lightning()
	{
		
	}

    void OnEnable()
    {
        // Colliders are turned back on for reuse, because Update shuts the obstacle down whenever
        // its collider is disabled.
        foreach (Collider2D collider in transform.GetComponents<Collider2D>())
        {
            collider.enabled = true;
        }
        foreach (Collider2D collider in transform.GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = true;
        }

        // Clearing both flags lets Update run Init again and lets the bolt work again after an
        // earlier ShutDown.
        initialized = false;
        shutDown = false;
    }

    void OnDisable()
    {
        if (lineRenderer != null)
        {
            // Zero vertices hides the bolt left over from the last use.
            lineRenderer.SetVertexCount(0);
        }

        if (animatedArcs != null)
            animatedArcs.Clear();

        for (int i = 0; i < transform.childCount; ++i)
        {
            string name = transform.GetChild(i).name;
            // The endpoint is reactivated because Deserialize hides it when it receives an empty
            // list.
            if (name == "EndPoint")
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        initialized = false;
    }

    void Init()
    {
        lineRenderer = GetComponentInChildren<LineRenderer>();
        // ShutDown disables the renderer, so it is switched back on here.
        lineRenderer.enabled = true;
        
        targetObjects = new List<Transform>();
        // Arcs still attached from an earlier use, when only the obstacle went back to the pool, go back too.
        foreach (DBItemID arcID in GetComponentsInChildren<DBItemID>(true))
            if (arcID.itemCode == 1074)
                AssetLoaderSDL.Instance.RemoveAsset(arcID.gameObject, true);
        animatedArcs = new List<GameObject>();

        if (GameController.Instance)
        {
            sController = GameController.Instance.ScrollController;
        }

        for (int i = 0; i < transform.childCount; ++i)
        {
            string name = transform.GetChild(i).name;
            if (name == "EndPoint")
            {
                // The count is the whole number of units to the endpoint; for example, 3.7 gives
                // 3. More than 2 means a drawn line, otherwise an animated arc.
                curves = Mathf.FloorToInt((transform.GetChild(i).position - transform.position).magnitude);
                if (curves > 2)
                {
                    if (transform.GetChild(i).gameObject.activeSelf)
                    {
                        targetObjects.Add(transform.GetChild(i));
                    }
                }
                else
                {
                    if (transform.GetChild(i).gameObject.activeSelf && Application.isPlaying)
                    {
                        GameObject arc = AssetLoaderSDL.Instance.GetAsset(1074);
                        arc.transform.position = transform.position;
                        arc.transform.parent = transform;
                        // The arc is rotated to point at the endpoint; see GetAngle for a traced
                        // example.
                        arc.transform.eulerAngles = new Vector3(0f, 0f, GetAngle(transform.position, transform.GetChild(i).position) - 180f);
                        animatedArcs.Add(arc);
                    }
                }
            }
        }

        // Resetting sendInfo allows one miss report for this use.
        sendInfo = false;
        initialized = true;
    }

	void Update() 
	{
        // A collider disabled elsewhere causes a single ShutDown, guarded by the shutDown flag.
        if (!GetComponent<Collider2D>().enabled && !shutDown)
        {
            ShutDown();
        }

        if (!shutDown)
        {
            if (targetObjects.Count > 0)
            {
                foreach (Transform target in targetObjects)
                {
                    // The vertex count is curves + 1. For example, an endpoint 3.7 away gives 3
                    // curves: the start, jittered points at 1/3 and 2/3 of the way, and the end.
                    curves = Mathf.FloorToInt((target.position - transform.position).magnitude);

                    lineRenderer.SetVertexCount(curves + 1);
                    lineRenderer.SetPosition(0, transform.position);

                    for (int i = 1; i < curves; ++i)
                    {
                        Vector3 linePos;
                        linePos = Vector3.Lerp(transform.position, target.position, (float)i / (float)curves);
                        // The jitter ranges from -0.1 to +0.8, so the bolt mostly bends up and to
                        // the right of the straight line.
                        linePos.x += Random.Range(-.1f, .8f);
                        linePos.y += Random.Range(-.1f, .8f);
                        lineRenderer.SetPosition(i, linePos);
                    }
                    lineRenderer.SetPosition(curves, transform.position + target.localPosition);

                    // The mask selects only the Player layer.
                    LayerMask layermask = 1 << LayerMask.NameToLayer("Player");

                    // The hit test follows the straight segment, not the jittered line, and
                    // repeats every frame while the player is on it. Setting sendInfo blocks the
                    // miss report.
                    if (GetComponent<Collider2D>().enabled && Physics2D.Linecast(transform.position, target.position, layermask) && GameController.Instance.Player != null)
                    {
                        GameController.Instance.Player.GetComponent<StateSwitcher>().GetCurrentControl().Collision("Obstacle_Electro", PlayerCollisionResponder.BodyPart.Body, null);
                        
                        sendInfo = true;
                    }
                }
            }
            else if (animatedArcs.Count == 0 && !initialized)
            {
                // This runs only before any setup, when no endpoint is stored and no arc exists.
                Init();
            }

            if (!sendInfo)
            {
                // A miss is reported once, when the obstacle passes 7.5 units left of the game
                // offset, and only if the player was never hit.
                if (transform.position.x < -7.5f + sController.GetGameOffset())
                {
                    MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Electro));
                    sendInfo = true;
                }
            }
        }
	}

    /// <summary>
    /// Atan2(x, y) measures from the +y axis, and the minus sign turns it into a z rotation. For
    /// example, a target directly to the right gives origin - target = (-1, 0): Atan2 gives -90,
    /// negated 90, and Init's -180 makes -90, which turns an upward-facing arc to point right.
    /// </summary>
    float GetAngle(Vector2 origin, Vector2 target)
    {
        return -GetDegAngleOfCartesianVector(origin - target);
    }

    float GetDegAngleOfCartesianVector(Vector2 cartCoord)
    {
        return Mathf.Atan2(cartCoord.x, cartCoord.y) * (180 / Mathf.PI);
    }

    public void ShutDown()
    {
        lineRenderer.enabled = false;

        foreach (GameObject arcObject in animatedArcs)
        {
            AssetLoaderSDL.Instance.RemoveAsset(arcObject, true);
        }

        animatedArcs.Clear();

        GetComponent<ObstacleAudioHelper>().Stop();
        shutDown = true;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Shockwave"))
        {
            ShutDown();
        }
    }

    public override void Deserialize(List<object> objects)
    {
        Transform target = transform.Find("EndPoint");

        if (objects.Count > 0)
        {
            // Values are read as x,y pairs. Each pair overwrites the same endpoint, so only the
            // last pair counts. An empty list hides the endpoint, and no bolt is drawn.
            for (int i = 0; i < objects.Count; i += 2)
            {
                target.localPosition = new Vector3((float) objects[i], (float) objects[i + 1], target.localPosition.z);
            }
        }
        else
        {
            target.gameObject.SetActive(false);
        }

        // Init runs right away so the bolt exists before the first Update.
        Init();
    }

    public override List<object> Serialize()
    {
        List<object> version = new List<object>();

        for (int i = 0; i < transform.childCount; ++i)
        {
            string name = transform.GetChild(i).name;
            // Only an active endpoint is written. A hidden one gives an empty list, which
            // Deserialize turns back into a hidden endpoint.
            if (transform.GetChild(i).gameObject.activeSelf && name == "EndPoint")
            {
                version.Add(transform.GetChild(i).localPosition.x);
                version.Add(transform.GetChild(i).localPosition.y);
            }
        }

        return version;
    }
}
