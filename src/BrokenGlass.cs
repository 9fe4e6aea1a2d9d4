/*
 * Records whether the player touched this glass obstacle, and sends one dodge event to the
 * hall-of-fame controller once the obstacle scrolls more than 4 units left of the game offset
 * untouched. After a random delay of up to one second, a highlight child appears with a random
 * angle, scale and one of three preset positions.
 */
using UnityEngine;

/// <summary>
/// Script is attached to BrokenGlass obstacles to determine dodge for Hall of Fame 
/// </summary>
public class BrokenGlass : MonoBehaviour
{
    Transform myTransform;
    Transform highlight;
    ScrollController sController;

    bool sendInfo;
    bool dodged;

    Vector3[] positions;

    void Start()
    {
        myTransform = transform;
        highlight = transform.FindChild("Highlight");
        sController = GameController.Instance.ScrollController;


        // The three presets keep the highlight's own z so only x and y change.
        positions = new Vector3[3]{
                                    new Vector3(0.12f, 0.22f, highlight.localPosition.z),
                                    new Vector3(-0.09f, 0.3f, highlight.localPosition.z),
                                    new Vector3(-0.45f, 0.15f, highlight.localPosition.z)
        };
    }

    void OnEnable()
    {
        sendInfo = false;
        dodged = true;

        // OnEnable can run before Start, so the highlight is looked up here too.
        if(!highlight)
            highlight = transform.FindChild("Highlight");

        highlight.gameObject.SetActive(false);

        Invoke("ActivateHighlight", UnityEngine.Random.Range(0f,1f));
    }

    void Update()
    {
        if (!sendInfo)
        {
            if (myTransform.position.x - sController.GetGameOffset() < -4f)
            {
                if(dodged)
                    HOFController.instance.SendInfo(new HOFInfo.HOFDodgedInfo(HOFInfo.HOFDodgedInfo.Target.Glass));
                // Set whether or not a dodge was sent, so each enable reports at most once.
                sendInfo = true;
            }
        }
    }

    void ActivateHighlight()
    {
        highlight.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
        highlight.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1f);

        int index = UnityEngine.Random.Range(0, positions.Length);

        highlight.localPosition = positions[index];

        highlight.gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D myCollider)
    {
        if (myCollider.CompareTag("Player"))
        {
            // Any player contact clears the dodge until the next enable resets it.
            dodged = false;
        }
    }
}
