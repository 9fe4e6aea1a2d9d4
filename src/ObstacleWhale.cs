/*
 * Whale obstacle that starts its fountain animation when the player comes within 5 units left of
 * its target point. When the player is within 0.75 units of the target horizontally, it sets an
 * upward velocity once. OnEnable resets both flags and the animation for reuse.
 */
using UnityEngine;

public class ObstacleWhale : MonoBehaviour
{
    private Animator animator;
    
    private Transform player;
    private Transform target;

    private StateSwitcher stateSwitcher;
    
    private float cooldown;

    private bool fountain;
    private bool boostPlayer;

    public ObstacleWhale()
    {
    }

    void Start()
    {
        target = transform.Find("Target");
        animator = transform.Find("Whalefountain").GetComponent<Animator>();
        player = GameController.Instance.Player.transform;
        stateSwitcher = player.GetComponent<StateSwitcher>();
    }

    void OnEnable()
    {
        fountain = false;
        boostPlayer = false;
        
        if (animator)
			animator.Play("Idle");
    }
    
    void Update()
    {
        if (!fountain)
        {
            float distanceX = player.position.x - target.position.x;

            if (distanceX > -5f)
            {
                Fountain();
            }
        }
        else if (!boostPlayer)
        {
            float distanceX = player.position.x - target.position.x;
            if (distanceX > -0.75f && distanceX < 0.75f)
            {
                float distanceY = player.position.y - target.position.y;
                float maxHeight = 2.25f;
                
                float targetY = distanceY < 0 ? 0 : Mathf.Min(distanceY, maxHeight);
                // Lift shrinks with the player's height above the target. For example, 1 unit
                // above gives (2.25 - 1) × 7.5 = 9.375, and at or below the target gives 16.875.
                // At 2.25 or more above, the lift is 0 and velocity is left unchanged, but the
                // boost is still used up.
                targetY = (maxHeight - targetY) * 7.5f;
                
                if (targetY > 0)
                    stateSwitcher.GetCurrentControl().SetVelocity(new Vector2(stateSwitcher.GetCurrentControl().GetVelocity().x, targetY));
                boostPlayer = true;
            }
        }
    }

    void Fountain()
    {
        animator.SetTrigger("Fountain");
        fountain = true;
    }
}
