/*
 * When a Player-tagged collider enters this trigger, it disables the 2D collider of the child
 * "SoundBoxCollider".
 */
using UnityEngine;

public class DisableJumpColliderOnCollision : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // Throws if the child or its component is missing.
            transform.FindChild("SoundBoxCollider").GetComponent<SoundBoxCollider>().collider2D.enabled = false;
        }
    }

}
