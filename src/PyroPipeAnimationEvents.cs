/*
 * Drives a one-shot fire animation by switching its Animator on and off. Play enables the Animator
 * and plays the fire burst sound. Update disables it and clears the sprite once the renderer's
 * Sprite.ToString() text equals the string tested there. Start and OnEnable both leave it stopped.
 */
using UnityEngine;

public class PyroPipeAnimationEvents : MonoBehaviour
{
    SpriteRenderer sRenderer;
    Animator animator;
    // Use this for initialization
    void Awake()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        Deactivate();
    }

    // Update is called once per frame
    void Update()
    {
        if (sRenderer.sprite != null 
			&& sRenderer.sprite.ToString() == "spr_Pyro01_08.png (UnityEngine.Sprite)")
        {
            sRenderer.sprite = null;
            Deactivate();
        }
    }

    void OnEnable()
    {
        sRenderer.enabled = true;
        sRenderer.sprite = null;
        Deactivate();
    }

    public void Play()
    {
        animator.enabled = true;
        AudioController.Instance.PlaySound( SoundClip.FireBurst );
    }

    public void Activate()
    {
        
    }

    public void Deactivate()
    {
        animator.enabled = false;
    }
}
