/*
 * Reports a dodge to the mission system when the player passes over this obstacle without touching
 * it. OnEnable clears both flags so a reused obstacle can report again. A touch sets hit, which
 * blocks the report, and dodged limits it to one per activation.
 */
using UnityEngine;

public class AtticSlip : MonoBehaviour
{
    /// <summary>
    /// Stays at the enum's default value when the name contains none of the three words.
    /// </summary>
    MissionInfo.MissionMissInfo.Target target;

    bool hit;
    bool dodged;

    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.name.Contains("Trash"))
        {
            target = MissionInfo.MissionMissInfo.Target.Trash;
        }
        else if(gameObject.name.Contains("Puddle"))
        {
            target = MissionInfo.MissionMissInfo.Target.Puddle;
        }
        else if(gameObject.name.Contains("Rope"))
        {
            target = MissionInfo.MissionMissInfo.Target.RolledRope;
        }
    }

    private void OnEnable()
    {
        hit = false;
        dodged = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hit && !dodged)
        {
            // The player is within range when the obstacle lies between player x and 0.75 units to
            // its right, and the obstacle is also lower. For example, with the player at x = 2,
            // the obstacle must be between 2 and 2.75.
            if (transform.position.x >= GameController.Instance.Player.transform.position.x)
            {
                if (transform.position.x <= GameController.Instance.Player.transform.position.x + 0.75f)
                {
                    if (transform.position.y < GameController.Instance.Player.transform.position.y)
                    {
                        MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(target));
                        dodged = true;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            hit = true;
        }
    }
}
