/*
 * Flings a hit obstacle away, or drops it when it should not fly. SmashAway lets Filter pick
 * objects that only lose this component (rope pieces remove their parent asset instead) and
 * removes objects that Invisible reports as off screen. Otherwise it takes this object's
 * Rigidbody2D, or the root's, makes it dynamic, detaches it, disables its colliders, spins it,
 * pushes it at the impact height and schedules its removal. The wasSmashed flag blocks repeat
 * smashes and tells OnDisable to restore the saved state, after which the component destroys
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSmashAway : MonoBehaviour
{
    private bool wasKinematic;
    private readonly bool debug = false;

    private Rigidbody2D rigid;
    private Transform hitObject;
    private bool visible;

    /// <summary>
    /// Set once the push has been applied; after that, SmashAway returns at once, and OnDisable
    /// restores state only while it is true.
    /// </summary>
    private bool wasSmashed;

    static Dictionary<string, int> hb;


    /// <summary>
    /// True means the object must not be flung. Besides balloons and the listed tags, this check
    /// has side effects: an object named ObstacleShark makes its own SharkWithBalloons fall. A
    /// balloon whose grandparent is named BalloonBundle makes the SharkWithBalloons on its
    /// great-grandparent fall. In both cases that component must be present.
    /// </summary>
    private bool Filter()
    {
        if (GetComponent<BalloonScript>() != null)
        {
            return true;
        }

        switch (tag)
        {
        case "Obstacle_Shark":
        case "Player":
        case "Shockwave":
        case "ObstacleWarning":
        case "Obstacle_Rope":
            return true;
        default:
            if (name == "ObstacleShark")
            {
                //this means it is a shark with the balloonbundle script attached, hit these, we need to call plopandfall
                GetComponent<SharkWithBalloons>().PlopAndFall(false);
                return true;
            }
            if ((transform.parent != null) && (transform.parent.parent != null) && transform.parent.parent.name == "BalloonBundle")
            {
                if (debug){
                    Debug.Log("Shockwave hit a balloon that is part of a balloonbundle from a shark. Triggerd Shark PlopAndFall");
                }
                transform.parent.parent.parent.GetComponent<SharkWithBalloons>().PlopAndFall(false);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True only when at least one sprite or mesh renderer exists on the object or its children and
    /// none of them is visible to any camera. An object with no renderers counts as visible, so it
    /// is still flung.
    /// </summary>
    private bool Invisible()
    {
        visible = false;
        int renderersFound = 0;
        foreach (SpriteRenderer renderer in GetComponents<SpriteRenderer>())
        {
            renderersFound++;
            if (renderer.isVisible)
            {
                visible = true;
                break;
            }
        }
        if (!visible)
        {
            foreach (MeshRenderer renderer in GetComponents<MeshRenderer>())
            {
                renderersFound++;
                if (renderer.isVisible)
                {
                    visible = true;
                    break;
                }
            }
        }

        if (!visible)
        {
            foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
            {
                renderersFound++;
                if (renderer.isVisible)
                {
                    visible = true;
                    break;
                }
            }
        }
        if (!visible)
        {
            foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
            {
                renderersFound++;
                if (renderer.isVisible)
                {
                    visible = true;
                    break;
                }
            }
        }

        if (!visible && renderersFound > 0)
        {
            return true;
        }
        return false;
    }

    public void SmashAway(float impactposition, float force)
    {
        SmashAway(impactposition, Vector2.right * force);
    }

    public void SmashAway(float impactposition, Vector2 Force)
    {
        if (wasSmashed)
        {
            return;
        }

        if (debug){
            Debug.Log("Trying to smashaway " + gameObject.name + ", tag: " + tag);
        }

        if (Filter())
        {
            if (debug)
            {
                Debug.Log("Filtered out: " + name);
            }

            if (CompareTag("Obstacle_Rope"))
            {
                AssetLoaderSDL.Instance.RemoveAsset(transform.parent.gameObject, true);
            }
            else
            {
                Destroy(this);
            }
            return;
        }
        
        if (debug)
        {
            Debug.Log("Not Filtered: " + name);
        }

        // Off-screen objects are removed straight away instead of flown, except the object named
        // Sharky.
        if(Invisible() && name != "Sharky")
        {
            if (debug)
            {
                Debug.Log("Filtered out: " + name + ", not visible");
            }
            AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
            Destroy(this);
            return;
        }
        
        hitObject = transform;
        rigid = GetComponent<Rigidbody2D>();

        //If no rigidbody go deeper
        if (rigid == null)
        {
            if(debug){ Debug.Log("Shockwave: No RigiWdbody on object: " + this.transform.name + ", instantly removing asset scene"); }
            // Without a rigidbody here, the root's rigidbody moves the whole hierarchy. If the
            // root has none either, the asset is removed, nothing below runs and wasSmashed stays
            // false.
            rigid = hitObject.root.GetComponent<Rigidbody2D>();
            
            if (rigid == null) {
                AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
            }
            else {
                hitObject = hitObject.root;
            }
        }

        if (rigid != null)
        {
            // When the root was chosen and carries its own ObjectSmashAway, the smash is left to
            // that component.
            if (hitObject != transform && hitObject.GetComponent<ObjectSmashAway>())
            {
                //already smashing
                return;
            }

			wasKinematic = rigid.isKinematic; // Alwrays configure the rigidbody
            rigid.isKinematic = false;
            
            wasSmashed = true;
            // Detaching lets the object fly free of its old parent, and disabling every collider
            // keeps it from hitting anything on the way out.
            hitObject.parent = null;
            
            foreach (Collider2D col in hitObject.GetComponentsInChildren<Collider2D>())
            {
                col.enabled = false;
            }
            
            // Old motion is cleared so only the new push counts. The push is scaled by 1/0.025 =
            // 40, so a force of (3, 0) becomes (120, 0), applied at the object's x and the impact
            // height, so an off-centre hit adds spin.
            rigid.velocity = new Vector2(0, 0);
            rigid.angularVelocity = Random.Range(-170f, 170f);
            rigid.AddForceAtPosition(Force / 0.025f, new Vector2(hitObject.position.x, impactposition));

            Invoke("DestroySelf", 10f);

            DBItemID dbID = hitObject.GetComponent<DBItemID>();
            if(dbID != null)
            {
				if( dbID.itemCode == 1002 || dbID.itemCode == 1061 || dbID.itemCode == 1039 || 
					dbID.itemCode == 1041 || dbID.itemCode == 1010 || dbID.itemCode == 1060 ||
					dbID.itemCode == 1011 || dbID.itemCode == 1015 || dbID.itemCode == 1059 ||
					dbID.itemCode == 1016 )
				{
					GameController.Instance.AudioController.PlaySound(SoundClip.BoostScaffold);
				}
            }

        }
    }

    /// <summary>
    /// After a smash, puts back the kinematic flag saved before it and re-enables the colliders on
    /// the moved object and its children, then destroys this component.
    /// </summary>
    private void OnDisable()
    {
        if (!wasSmashed)
        {
            return;
        }
        
        if (rigid != null)
        {
            rigid.isKinematic = wasKinematic;
        }

        if (hitObject)
        {
            foreach (Collider2D col in hitObject.GetComponents<Collider2D>())
            {
                col.enabled = true;
            }
        }
        
        if(hitObject)
        {
            foreach (Collider2D col in hitObject.GetComponentsInChildren<Collider2D>())
            {
                col.enabled = true;
            }
        }
        
        wasSmashed = false;
        Destroy(this);
    }

    private void DestroySelf()
    {
        AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
    }
}
