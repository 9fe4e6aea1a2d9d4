/*
 * Each time it is enabled, the shark starts kinematic at its parent's origin with no rotation or
 * velocity. FallDown stops hovering and hands it to physics, while DragDown only stops hovering.
 * While dynamic and inside a crowd trigger, it is eased upward and along with the scroll. If it is
 * disabled well left of the view during play, it reports a miss.
 */
using UnityEngine;

[RequireComponent(typeof(HoverScript))]
[RequireComponent(typeof(Rigidbody2D))]
public class SharkScript : MonoBehaviour {

    /// <summary>
    /// Set once the shark turns past 180 degrees inside the crowd; it then keeps the shark pinned
    /// at 180 until the next enable.
    /// </summary>
    private bool fix;
    private ScrollController sController;

	// Use this for initialization
	private void Start () 
    {
        sController = GameController.Instance.ScrollController;
    }

    private void OnEnable()
    {
        fix = false;
        rigidbody2D.isKinematic = true; 
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localEulerAngles = new Vector3(0, 0, 0);
        rigidbody2D.velocity = new Vector3(0, 0, 0);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (rigidbody2D.isKinematic)
        {
            return;
        }
        if (other.CompareTag("Obstacle_Crowd"))
        {
            // Below the crowd's top (its y plus its y scale), vertical speed moves a tenth of the
            // way to 6.5 each step: from 0 it becomes 0.65.
            if (transform.position.y < other.transform.position.y + other.transform.localScale.y)
            {
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, Mathf.Lerp(rigidbody2D.velocity.y, 6.5f, 0.1f));
            } 
            rigidbody2D.velocity = new Vector2(Mathf.Lerp(rigidbody2D.velocity.x, -GameController.Instance.ScrollController.GetScrollSpeed(), 0.01f), rigidbody2D.velocity.y);
            if (transform.localEulerAngles.z % 360f >= 180f)
            {
                fix = true;
            }

            if (fix)
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180);
            }
        }
    }

    private void OnDisable()
    {
        // Counts as a miss only during a running game and only when the shark is more than 4 units
        // left of the game offset.
        if (GameController.Instance.GetGameStarted() && GameController.Instance.State() == GameController.GameState.Game)
        {
            if (transform.position.x - sController.GetGameOffset() < -4f)
            {
                MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Shark)); // Mission Code
                HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.Shark)); // HallOfFame code
            }
        }
    }

    public void FallDown()
    {
		GetComponent<HoverScript>().DoHover(false);
        rigidbody2D.isKinematic = false;
    }

	public void DragDown()
	{
		GetComponent<HoverScript>().DoHover(false);
	}

    private void OnDestroy()
    {
        // Destroying the shark also destroys its grandparent.
        if (transform.parent && transform.parent.parent && transform.parent.parent.gameObject != null)
        {
            Destroy(transform.parent.parent.gameObject);
        }
    }
}
