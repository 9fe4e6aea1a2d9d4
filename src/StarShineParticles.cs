using UnityEngine;

/// <summary>
/// Class controlling star shine particles
/// </summary>
public class StarShineParticles : MonoBehaviour
{
    TweenScale[] shines;

    bool init = false;

    void Start()
    {
        //creaate a list of the shines attached to the star
        if (!init)
            Init();
    }

    /// <summary>
    /// Makes the shines glow
    /// </summary>
    public void LetShine()
    {
        // Init is checked here as well as in Start because LetShine may be called before this
        // object's Start has run.
        if (!init)
            Init();

        //tween the scales of the shines 
        foreach (TweenScale tween in shines)
        {
            tween.from = Vector3.zero;
            // Each shine grows from nothing to a random 1-2x size after its own random delay, so
            // they do not pop together.
            tween.to = Vector3.one * Random.Range(1f, 2f);
            tween.duration = 0.5f;
            tween.delay = Random.Range(0.0f, 1.0f);
            tween.enabled = true;
        }
    }

    /// <summary>
    /// Stops the shines glowing
    /// </summary>
    public void StopShine()
    {
        if (!init)
            Init();

        //reset the tween, set the scale and disable it
        foreach (TweenScale tween in shines)
        {
            // The scale is zeroed by hand because resetting the tween alone does not apply its
            // start value while it is disabled.
            tween.ResetToBeginning();
            tween.transform.localScale = Vector3.zero;

            tween.enabled = false;
        }
    }

    void Init()
    {
        //create an array of the shine tweens in the shines gameobject
        shines = transform.GetComponentsInChildren<TweenScale>();
        init = true;
    }
}
