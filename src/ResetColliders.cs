/*
 * Each time it is enabled, re-enables the Collider2D components on this object, and on its
 * children too unless justParent is set. It can also force the Rigidbody2D back to kinematic,
 * which undoes what a smash by ObjectSmashAway switches off.
 */
using UnityEngine;

public class ResetColliders : MonoBehaviour {

    [SerializeField]
    private bool justParent;
    [SerializeField]
    private bool ForceKinematicOnReset;

	void OnEnable () {
        Reset();
	}

    private void Reset()
    {
        Collider2D[] cols = transform.GetComponents<Collider2D>();
        for (int i = 0; i < cols.Length; i++)
        {
            if (!cols[i].enabled)
            {
                cols[i].enabled = true;
            }
        }

        if (!justParent)
        {
            cols = transform.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                if (!cols[i].enabled)
                {
                    cols[i].enabled = true;
                }
            }
        }

        if (ForceKinematicOnReset)
        {
            Rigidbody2D rig = GetComponent<Rigidbody2D>();
            if (rig)
            {
                rig.isKinematic = true;
            }
        }
    }
}
