using UnityEngine;

//sets animator to default state
[RequireComponent(typeof(Animator))]
public class AnimatorResetter : MonoBehaviour
{
    void OnEnable()
    {
        Animator CachedAnimator = GetComponent<Animator>();
        CachedAnimator.StartPlayback();
        // A short update in playback mode snaps the animator to its default state before it is
        // disabled.
        CachedAnimator.Update(0.01f); //move to the default state
        CachedAnimator.StopPlayback();
        CachedAnimator.enabled = false;
    }
}
