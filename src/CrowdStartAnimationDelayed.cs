/*
 * Sets the Animator's StartCrowdCheer flag after a random delay of zero to one second, so crowd
 * members start out of step.
 */
using UnityEngine;

public class CrowdStartAnimationDelayed : MonoBehaviour {
    private Animator animator;

	void Start () {
        Invoke("StartAnimation", Random.Range(0f, 1f));
	}

    private void StartAnimation()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("StartCrowdCheer", true);
    }
	
}
