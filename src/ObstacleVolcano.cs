/*
 * Volcano obstacle whose flame animation is timed by how long the obstacle takes to scroll to the
 * player. Once it passes a point left of the game offset, it reports a dodge to the tutorial and
 * to missions. Init runs on the first Update after each enable, because OnDisable clears
 * initialized.
 */
using UnityEngine;

public class ObstacleVolcano : MonoBehaviour
{
    private bool initialized;
    private bool dodged;

    private Animator animator;
    private Transform flame;

    private int flameHash;

    private ScrollController sController;

    public ObstacleVolcano()
    {
    }

    void Start()
    {
        sController = GameController.Instance.ScrollController;
        flame = transform.FindChild("Flame");
        animator = flame.GetComponent<Animator>();
        flameHash = Animator.StringToHash("Flame");
    }

    void Init()
    {
        initialized = true;
        dodged = false;

        if (!flame)
        {
            flame = transform.FindChild("Flame");
        }

        if (!flame.gameObject.activeSelf)
        {
            flame.gameObject.SetActive(true);
            flame.GetComponent<BoxCollider2D>().enabled = true;
        }

        if (!animator)
        {
            animator = flame.GetComponent<Animator>();
        }

        float scrollDistance = (transform.position.x - GameController.Instance.Player.transform.position.x) / sController.GetScrollSpeed();
        // This is the remainder of the scroll time within a 1.25 cycle, minus 0.3. For example,
        // 3.0 gives 3.0 - 2.5 - 0.3 = 0.2, so the flame starts at normalized time 1.05.
        float distToStart = scrollDistance - 1.25f * Mathf.FloorToInt(scrollDistance / (1.25f)) - 0.30f;
        animator.Play(flameHash, -1, 1.25f - distToStart);
    }

    void Update()
    {
        if (!initialized)
            Init();

        // The dodge is reported once per use, because Init clears dodged.
        if (transform.position.x < -4f + sController.GetGameOffset() && !dodged)
        {
            TutorialController.Instance.ObjectDodged();
            MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Volcano));
            dodged = true;
        }
    }

    void OnDisable()
    {
        initialized = false;
    }
}
