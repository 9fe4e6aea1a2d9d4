/*
 * Thrown prop that moves itself instead of through the physics engine. SetVelocity stores the
 * launch velocity and takes over the rigidbody's gravity, and Update spins the prop, applies that
 * gravity and moves it each frame. Explode hides it, turns off its colliders, shows the explosion
 * child and stops that motion; FixedUpdate then drifts it left at the scroll speed. Once it falls
 * below y -10 or passes 5 units left of the game offset, it goes back to the asset loader, and an
 * item that never exploded reports a dodge.
 */
using UnityEngine;

public class ThrownNonLethal : MonoBehaviour {

    private const float GRAVITY = 9.81f;

    [SerializeField]
    private MissionInfo.MissionMissInfo.Target target;
    [SerializeField]
    private float rotateSpeed = 500f;
    /// <summary>
    /// These flags tell OnEnable and Explode which collider types exist, since each collider is
    /// fetched by type and switched without a null check.
    /// </summary>
    [SerializeField]
    private bool hasCircleCollider;
    [SerializeField]
    private bool hasBoxCollider;
    [SerializeField]
    private bool hasPolygonCollider;

    private bool disabled;
    private bool dodged;
    private Vector2 velocity;
    private float gravityScale;
    private ScrollController sController;
    private Transform myTransform;
    private Transform explosion;
    private SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Resets a pooled item for reuse. explosion and spriteRenderers are set only in Start, so the
    /// null checks cover the first enable.
    /// </summary>
    private void OnEnable()
    {
        if (explosion)
        {
            explosion.gameObject.SetActive(false);
        }

        if (spriteRenderers != null)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].enabled = true;
            }
        }

        if (hasBoxCollider)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        if (hasCircleCollider)
        {
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
        }
        if (hasPolygonCollider)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        }

        rigidbody2D.isKinematic = false;

        disabled = false;
        dodged = false;
    }

	// Use this for initialization
	private void Start () 
    {
        myTransform = transform;
        explosion = myTransform.FindChild("Explosion");
        spriteRenderers = myTransform.GetComponentsInChildren<SpriteRenderer>();
        disabled = false;
        dodged = false;
        sController = GameController.Instance.ScrollController;
	}
	
	// Update is called once per frame
    private void Update()
    {
        if (!disabled)
        {
            myTransform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);

            // Skipped while time is stopped. Gravity uses at most 0.033 s per frame while the move
            // uses the full frame time, so a 0.1 s hitch changes speed by only 9.81 × scale ×
            // 0.033.
            if (Time.deltaTime > 0)
            {
                velocity -= Vector2.up * GRAVITY * gravityScale * Mathf.Min(Time.deltaTime, 0.033f);

                myTransform.Translate(velocity * Time.deltaTime, Space.World);
            }
        }

        if (myTransform.position.y < -10f || myTransform.position.x < -5f + sController.GetGameOffset())
        {
            AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);

            // Removal at x < offset - 5 already passes the x < offset - 4 test, so only an item
            // that leaves through the bottom near the view goes unreported.
            if (!dodged && !disabled)
            {
                if (myTransform.position.x < -4f + sController.GetGameOffset())
                {
                    TutorialController.Instance.ObjectDodged();
                    MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(target)); // Mission Code
                    MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.NonLethal)); // Mission Code
                    HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.ThrownObjects)); // HallOfFame code
                    dodged = true;
                    if (target == MissionInfo.MissionMissInfo.Target.ThrownCurl)
                    {
                        HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.Curl));
                    }
                    else if (target == MissionInfo.MissionMissInfo.Target.ThrownIceskate)
                    {
                        HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.IceSkate));
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (disabled)
        {
            // After Explode, the item drifts left by scroll speed times the fixed step on each
            // physics step.
            myTransform.position = new Vector3(myTransform.position.x - GameController.Instance.ScrollController.GetScrollSpeed() * Time.fixedDeltaTime, myTransform.position.y, myTransform.position.z);
        }
    }

    public void Explode()
    {
        if (hasBoxCollider)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        if (hasCircleCollider)
        {
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
        }
        if (hasPolygonCollider)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }

        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        rigidbody2D.isKinematic = true;
        disabled = true;
        explosion.gameObject.SetActive(true);

        if (target == MissionInfo.MissionMissInfo.Target.ThrownCurl)
        {
            HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Curl));
        }
        else if (target == MissionInfo.MissionMissInfo.Target.ThrownIceskate)
        {
            HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.IceSkate));
        }
    }

    public void SetVelocity(Vector2 velocity)
    {
        this.velocity = velocity;
        // Gravity is captured only the first time: afterwards the rigidbody's scale is already 0,
        // so reading it again on reuse would switch gravity off.
        if (gravityScale == 0)
        {
            gravityScale = rigidbody2D.gravityScale;
            rigidbody2D.gravityScale = 0;
        }

        rigidbody2D.velocity = Vector2.zero;
    }

}
