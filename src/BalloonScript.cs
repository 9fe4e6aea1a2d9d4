using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BalloonScript : MonoBehaviour
{
    public enum bColor { Blue, Red, Pink, Yellow, Green }

    private Animator animator; //animator of active variant (regular or metallic)

    private Transform rope;
    private Transform ballonParent;   //parent containing rope (and possibly other gizmo)
    private Transform myTransform;

    private float ropeSpriteLength;
    float sinOffset;
    private bool released;  //only happens when ballon finally flies away.
    private bool plopped;
    private Vector3 defaultLocalPos;

    PlayerControl_Balloon pcb;

    [SerializeField]
    private bool doHover; //is it allowed to hover/bounce?
    [SerializeField]
    private bool RandomOffset = false;
    [SerializeField]
    private float HoverOffset = 0f;
    [SerializeField]
    private Vector2 MovementDirection;

    [SerializeField]
    private bool HasRope = true;
    [SerializeField]
    private Transform RopeTarget = null; //Without target, Balloon will pop automatically 
    [SerializeField]
    private bool PlopOnCollision = false;   //Collide with powerups? Player can't collect them.
    private float HoverFrequency = 3;  //Bounce speed
    private float HoverRange = 0.25f;       //Bounce height

    private BoxCollider2D boxCollider;


    void Awake()
    {
        defaultLocalPos = transform.localPosition;
    }

    void OnEnable()
    {
        if (GameController.Instance.GetGameStarted())
        {
            Init();
            //initialize positions
            defaultLocalPos = transform.localPosition;
        }
    }

    void Update()
    {
        if (ballonParent == null)
            return;

        if (doHover)        // Let balloon fly around
            Hover(MovementDirection * Time.deltaTime);
        else
            ballonParent.Translate(MovementDirection * Time.deltaTime); //keep moving the ballon to the original direction

        // Plop sets RopeTarget to this balloon's own transform, so this fires once per balloon
        // rather than every frame.
        if (RopeTarget == null)
            Plop();

        //When Balloon has flown away and flown off screen, deactivate actual balloon to avoid more collisions
        if (released)
        {
            // Once released, the balloon is switched off only after it passes the top screen edge
            // plus 1.5 units. The margin keeps a rotated balloon from being disabled while part of
            // it still shows.
            if (transform.position.y > ScreenInfo.GetMainCamera().transform.position.y + (0.5f * ScreenInfo.screenHeight) + 1.5f) //+1.5f secures that there is no early disabling because of balloon rotation = volume change
                ballonParent.gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if (HasRope && rope != null)
            AdjustRope();
    }

    void OnDrawGizmosSelected()
    {
        if (rope == null)
            rope = transform.Find("Rope");

        rope.gameObject.SetActive(HasRope);
        ropeSpriteLength = rope.GetComponent<SpriteRenderer>().sprite.bounds.min.y; //calculate lenght on y of the rope sprite
        if (HasRope)
        AdjustRope();
    }

    #region Methods

    public void Init()
    {
        // Cancels a DestroyBallon still pending from an earlier use, so a reused balloon is not
        // switched off shortly after it respawns.
        CancelInvoke();

        myTransform = transform;
        if (!pcb && GameController.Instance.Player)
            pcb = GameController.Instance.Player.GetComponent<PlayerControl_Balloon>();

        released = false;
        plopped = false;
        doHover = true;

        myTransform.localPosition = defaultLocalPos;
        rigidbody2D.isKinematic = false;
        rigidbody2D.gravityScale = 0;

        SetColliderData();

        if (RandomOffset)
            HoverOffset = UnityEngine.Random.Range(0f, Mathf.PI/4);
        // Hover swings around parent y plus this value, which is read after the local position
        // reset.
        sinOffset = myTransform.localPosition.y;

        ballonParent = myTransform.parent;
        if (!ballonParent.gameObject.activeInHierarchy)
            ballonParent.gameObject.SetActive(true);
        //initialize rope
        if (rope == null)
        {
            rope = myTransform.Find("Rope");
            ropeSpriteLength = rope.GetComponent<SpriteRenderer>().sprite.bounds.min.y; //calculate lenght on y of the rope sprite
        }
        rope.gameObject.SetActive(HasRope);

        //initialize animation
        if (animator == null)
            animator = myTransform.Find("Sprite").GetComponent<Animator>();
        // Parks the sprite on the Pop state with speed 0, so it holds still until Plop sets the
        // speed back to 1.
        animator.Play("Pop");
        animator.speed = 0;
    }

    void SetColliderData()
    {
        if (PlopOnCollision)
        {
            if (boxCollider == null)
            {
                // The trigger is only added at runtime while PlopOnCollision is set.
                // SetColliderData removes it again when the flag is cleared.
                boxCollider = gameObject.AddComponent<BoxCollider2D>();
                boxCollider.size = new Vector2(0.75f, 0.75f);
                boxCollider.isTrigger = true;
            }
        }
        else
        {
            if (!PlopOnCollision && boxCollider != null)
            {
                Destroy(boxCollider);
            }
        }
    }

    public void SetRope(Transform target)
    {
        RopeTarget = target;
        HasRope = true;
    }

    public void SetPloppable(bool ploppable)
    {
        PlopOnCollision = ploppable;
        SetColliderData();
    }

    void AdjustRope()
    {
        if (RopeTarget != null)
        {
            rope.localEulerAngles = new Vector3(0f, 0f, GetAngle(rope.position, RopeTarget.position)); //adjust angle to trailing direction
            rope.localScale = new Vector3(0.5f, CalculateScale(rope.position, RopeTarget.position), 1f); //scales the rope accordingly between two points
        }
    }

    /// <summary>
    /// With HoverRange 0.25 and HoverFrequency 3, the balloon moves ±0.25 units with a period of
    /// 2π/3, about 2.1 s. HoverOffset shifts the phase so balloons don't move in step.
    /// </summary>
    void Hover(Vector3 velocity)
    {
        //move transform of actual balloon up and down, apply velocity of ballonholder ("parent" of Balloon, as well as transform of rope)
        myTransform.position = new Vector3(myTransform.position.x, myTransform.parent.position.y + sinOffset + Mathf.Sin((Time.time + HoverOffset) * HoverFrequency) * HoverRange, myTransform.position.z) + velocity;
    }

    /// <summary>
    /// Releases Punch's hand and starts popping Animation
    /// </summary>    
    public void Plop()
    {
        // Destroy collider that triggered the plop
        if (boxCollider != null)
        {
            Destroy(boxCollider);
        }

        // A balloon that has already flown away plops silently.
        if (!released)
            GameController.Instance.AudioController.PlaySound(SoundClip.BalloonPop);

        // Only balloons held by the player's hand count for the mission.
        if (BelongsToPlayer())
            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.BalloonPlop));

        animator.enabled = true;
        animator.SetTrigger("TriggerBalloonPlop");
        animator.speed = 1;
        Invoke("DestroyBallon", 2f);
        plopped = true;
        // Pointing RopeTarget at itself stops Update from plopping it again and makes
        // BelongsToPlayer return false from now on.
        RopeTarget = myTransform;
        rope.gameObject.SetActive(false); //get rid of rope
    }

    public bool HasPloppedOrFlownAway()
    {
        return (plopped || released);
    }

    /// <summary>
    /// Balloon changes direction and flies upwards until it is out of the gameBounds
    /// </summary>
    public void FlyAway()
    {
        if (released)
            return;

        if (doHover)
            doHover = false;

        rope.gameObject.SetActive(false); //get rid of rope

        // A negative gravity scale pulls the body upward, at a random strength between 1 and 2.5.
        rigidbody2D.gravityScale = UnityEngine.Random.Range(-1f, -2.5f);
        rigidbody2D.isKinematic = false;

        //graphics
        Invoke("DestroyBallon", 2f);

        //set var
        released = true;
    }

   
    #region Reused Methods

    /// <summary>
    /// Atan2 is given (x, y), so the angle is measured from the y axis, which suits a rope hanging
    /// along y.
    /// </summary>
    float GetAngle(Vector2 origin, Vector2 target) //StickController
    {
        Vector2 cartCoord = Vector2.zero;
        cartCoord = origin - target;
        return -GetDegAngleOfCartesianVector(cartCoord);
    }

    float CalculateScale(Vector2 origin, Vector2 target) //StickController
    {
        float trailLength = Vector2.Distance(origin, target);
        // Example: a distance of 2, a sprite min.y of -1 and a lossy x scale of 0.5 give (1 / -1)
        // / 0.5 = -2, which is returned as 2. A sprite extending below its pivot has a negative
        // min.y, so the sign is flipped.
        float scale = ((0.5f * trailLength) / ropeSpriteLength) / rope.lossyScale.x;
        return -scale; //NOT sure why it is negative but it does not work w/o it
    }

    float GetDegAngleOfCartesianVector(Vector2 cartCoord)
    {
        return Mathf.Atan2(cartCoord.x, cartCoord.y) * Mathf.Rad2Deg;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Trigger colliders plop the balloon only if it is not held by the player and the collider
        // is tagged Shockwave. Non-trigger colliders always plop it.
        if (col.isTrigger)
        {
            if (BelongsToPlayer())
                return;
            if (!col.CompareTag("Shockwave"))
                return;
        }

        Plop();
        // This is scheduled as well as the 2 s invoke from Plop, and whichever runs first
        // deactivates the parent.
        Invoke("DestroyBallon", animator.GetCurrentAnimatorStateInfo(0).length);
    }

    #endregion
    #endregion

    //Returns if this balloon is used by the player. Also works for teleporting balloon. Used for mission and hall of fame info
    public bool BelongsToPlayer()
    {
        if (pcb)
        {
            Transform ptrans = pcb.HandTransform;

            if(ptrans == null)
                return false;

            // The balloon belongs to the player only while its rope is attached to the player's
            // hand transform.
            return ptrans.Equals(RopeTarget);
        }
        return false;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Every frame of overlap repeats the full enter logic until the balloon has plopped.
        if (plopped)
            return;
        OnTriggerEnter2D(col); // Will plop regardless if balloon is moving or not. Is also triggered by one time events when balloon is colliding with card already
    }

    void DestroyBallon()
    {
        // Deactivating the parent hides the rope and any other children together with the balloon.
        myTransform.parent.gameObject.SetActive(false);
    }
}
