/*
 * Places the player at the spawn marker's x with y zero, freezes its physics and rotation, stops
 * scrolling, and forces the guitar-playing animation.
 */
using UnityEngine;

public class PlayerControl_SmashGuitar : PlayerControl_Stage
{

    override protected void Init()
    {
        base.Init();
        myTransform.position = new Vector3(GameObject.FindGameObjectWithTag("PlayerSpawnPosX").transform.position.x, 0,
        transform.position.z);
        myTransform.localEulerAngles = Vector3.zero;
        rigidbody2D.isKinematic = true;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.fixedAngle = true;
        SetGravityScale(1f);
        SetVelocity(Vector2.zero);
        GameController.Instance.ScrollController.SetScrollSpeed(0f, false, true);

        GetComponent<StateSwitcher>().ForceAnimation("GuitarPlaying");
        // Clearing the death bool and trigger stops a death animation that is still pending from
        // firing over the guitar pose.
        animator.SetBool("BoolIsDead", false);
        animator.ResetTrigger("TriggerDeathNormal");

    }

}
