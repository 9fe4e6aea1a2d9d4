using UnityEngine;

public class AtticCollider : MonoBehaviour
{
    ScrollController scrollController;

    // Start is called before the first frame update
    void Start()
    {
        scrollController = GameController.Instance.ScrollController;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A player entering this trigger switches the stage only while the attic is in use.
        if (col.CompareTag("Player") && scrollController.useAttic)
        {
            scrollController.SwitchStage(false, true);
        }
    }
}
