/*
 * Level object that throws something at the player as scrolling brings it near. Update spawns a
 * warning sign, parents that sign to itself at the camera's right edge, and at the throw point
 * removes the sign and calls Throw. Throw launches a bomb or a weighted random non-lethal item.
 * Force, throw point and lethal flag round-trip through Serialize and Deserialize, and a Shockwave
 * hit removes both the thrower and its sign.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowObject : SerializeLevelObject {

    public enum NonLethalObjects
    {
        Tomato,
        Bottle,
        Banana,
        BowlingBall,
        Football,
        Shoe,
        Curl,
        Iceskate
    }

    [SerializeField]
    private Vector2 ThrowForce = new Vector2(0, 7);
    [SerializeField]
    private float ThrowAtPercentScrolledThrough = 0.25f;
    [SerializeField]
    private bool ThrowLethalObstacle;

    private GameObject warning;
    private bool parented;
    private bool spawned;
    private Animator animator;
    /// <summary>
    /// Asset ids in the same order as the NonLethalObjects enum and the level's weight list, so
    /// weight i picks items[i].
    /// </summary>
    private int[] items;
    public bool canThrow;
    private float throwPos;
    private ScrollController sController;
    private Transform myTransform;

	// Use this for initialization
	private void Start ()
    {
        animator = GetComponentInChildren<Animator>();
        sController = GameController.Instance.ScrollController;
        myTransform = transform;
        // Make sure the item codes in this array match the enum values!
        items = new int[] { 1089, 1092, 1093, 1094, 1095, 1096, 1107, 1108 };
    }

    private void OnEnable()
    {
        canThrow = true;
        // Throw point as a fraction of the way from the camera's right edge to its left: with
        // right 5, left -5 and 0.25, it is 2.5.
        throwPos = Mathf.Lerp(ScreenInfo.cameraRight, ScreenInfo.cameraLeft, ThrowAtPercentScrolledThrough);
        warning = null;
        parented = false;
        spawned = false;
    }

    // Update is called once per frame
    private void Update () {

        // Spawns once per enable, at 0.95 of cameraRight past the offset and height 1, tinted red
        // for a bomb and amber otherwise.
        if (myTransform.position.x <= sController.GetGameOffset() + ScreenInfo.cameraRight * 1.75f && !spawned)
        {
            warning = AssetLoaderSDL.Instance.GetAsset(1075);
            warning.transform.position = new Vector3(sController.GetGameOffset() + ScreenInfo.cameraRight * 0.95f, 1f, 0);
            warning.transform.eulerAngles = Vector3.zero;
            warning.transform.parent = null;

            if (ThrowLethalObstacle)
            {
                warning.GetComponent<SpriteRenderer>().color = new Color(1f, 0, 0);
                warning.transform.FindChild("Glow").GetComponent<SpriteRenderer>().color = new Color(1f, 0.2f, 0);
            }
            else
            {
                warning.GetComponent<SpriteRenderer>().color = new Color(1f, 0.78f, 0f);
                warning.transform.FindChild("Glow").GetComponent<SpriteRenderer>().color = new Color(1f, 0.78f, 0f);
            }

            spawned = true;
        }

        // Once the thrower reaches the camera's right edge, the warning is parented here and moves
        // with it.
        if (myTransform.position.x <= sController.GetGameOffset() + ScreenInfo.cameraRight && !parented && warning.gameObject != null && !parented)
        {       
            warning.transform.parent = transform;
            parented = true;
        }

        if (canThrow)
        {
            if (myTransform.position.x <= sController.GetGameOffset() + throwPos)
            {
                if(warning.gameObject != null)
                    AssetLoaderSDL.Instance.RemoveAsset(warning.gameObject, true);
                Throw();
            }
        }

    }

    /// <summary>
    /// Editor preview: lowers the vertical speed by the bomb prefab's gravity each fixed step and
    /// sums the rise, about v²/2g. A speed of 7 with gravity scale 1 gives roughly 2.5. It then
    /// draws a line to the offset (ThrowForce.x, rise).
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        GameObject ball = Resources.Load("LevelObjects/ObstacleBomb") as GameObject;

        float velY = ThrowForce.y;
        float gravity = ball.rigidbody2D.gravityScale * 9.81f;
        float elapsedTime = 0;

        while (velY > 0)
        {
            elapsedTime += velY * Time.fixedDeltaTime;
            velY -= gravity * Time.fixedDeltaTime;
        }

        Gizmos.DrawLine(transform.position, transform.position - new Vector3(-ThrowForce.x, -elapsedTime, 0));
    }

    private void Throw()
    {
        GameObject thrownObject;
        int itemId = 0; // Default to an invalid id
        if (ThrowLethalObstacle) // Bomb
        {
            itemId = 1004;
        }
        else // Custom
        {
            // Rolls 0–100 and walks the weights as running ranges: with weights 50, 30 and 20, a
            // roll of 65 lands in [50, 80] and picks items[1]. A roll beyond the total leaves the
            // id at 0.
            List<float> nonLethalObjects = GameController.Instance.CurrentLevel.GetItemType().nonLethalObjects;

            float cumulative = Random.Range(0f, 100f);

            float sum = 0;
            for (int i = 0; i < nonLethalObjects.Count; i++)
            {
                if (cumulative >= sum && cumulative <= sum + nonLethalObjects[i])
                {
                    itemId = items[i];
                    break;
                }
                sum += nonLethalObjects[i];
            }
        }
        thrownObject = AssetLoaderSDL.Instance.GetAsset(itemId);
        // With no asset returned, canThrow stays true and Update tries again next frame.
        if (!thrownObject)
        {
            return;
        }

        thrownObject.transform.position = myTransform.position;

        if (ThrowLethalObstacle)
        {
            thrownObject.GetComponent<ObstacleBomb>().SetVelocity(ThrowForce);
        }
        else
        {
            thrownObject.GetComponent<ThrownNonLethal>().SetVelocity(ThrowForce);
        }

        animator.SetTrigger("TriggerThrow");
        canThrow = false;
        // Clearing the flag makes a later throw by this instance non-lethal unless Deserialize
        // sets it again.
        ThrowLethalObstacle = false;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col != null && col.CompareTag("Shockwave"))
        {
            // Marking spawned stops Update from creating another warning.
            spawned = true;
            if(warning)
                AssetLoaderSDL.Instance.RemoveAsset(warning.gameObject, true);
            AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
        }
    }

    public override void Deserialize(List<object> objects)
    {
        ThrowForce = new Vector2((float)objects[0], (float)objects[1]);
        ThrowAtPercentScrolledThrough = (float)objects[2];
        // A three-entry list leaves the lethal flag at its current value; Serialize always writes
        // four entries, in this order.
        if (objects.Count > 3)
        {
            ThrowLethalObstacle = (bool)objects[3];
        }
    }

    public override List<object> Serialize()
    {
        List<object> data = new List<object>();
        data.Add(ThrowForce.x);
        data.Add(ThrowForce.y);
        data.Add(ThrowAtPercentScrolledThrough);
        data.Add(ThrowLethalObstacle);
        return data;
    }
}
