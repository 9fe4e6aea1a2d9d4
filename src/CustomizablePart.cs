/*
 * Fades a sprite-backed part to black ("burning") and can restore its earlier color. Burn, run as
 * a coroutine, records the current color unless it is black, waits the optional delay, then sets
 * Burning; Update then darkens the sprite each frame until transitionTime passes burningDuration.
 * ResetColor puts the recorded color back and clears Burning. LateUpdate reapplies the last color
 * set through SetSpriteColor whenever the renderer has turned pure white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomizablePart : MonoBehaviour
{
    public Customizable type;
        
    public bool Burning;
    //timer for burning transition
    protected float transitionTime;
    //default/current color after updating
    protected Color defaultColor;
    //Sprite Renderer of CustomizablePart    
    protected SpriteRenderer spriteRenderer;

    //Burning Transition dur
    public float burningDuration = 0.08f;

    //default Color of spriteRenderer
    private Color spriteColor = Color.white;

    public virtual void Awake(){
		if(spriteRenderer == null) {
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
        Burning = false;
        defaultColor = GetSpriteColor();
    }

    // Start is called before the first frame update
    public virtual void Start()
    {
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }

    public Sprite GetSprite()
    {
        return spriteRenderer.sprite;
    }

    public void SetSpriteColor(Color color)
    {
        spriteRenderer.color = color;
        // Cached so LateUpdate can restore it.
        spriteColor = color;
    }

    public Color GetSpriteColor()
    {
        return spriteRenderer.color;
    }

    public SpriteRenderer GetSpriteRenderer()
    {
        return spriteRenderer;
    }

    protected void Update()
    {
        // Burning stays true after the fade ends, until ResetColor clears it.
        if (Burning && transitionTime <= burningDuration)
        {
            // Each frame lerps from the already darkened color, so the fade compounds; at half the
            // duration, a red of 1 becomes 0.5. The three-argument Color sets alpha to 1.
            SetSpriteColor(new Color(
                Mathf.Lerp(GetSpriteColor().r, 0, transitionTime / burningDuration),
                Mathf.Lerp(GetSpriteColor().g, 0, transitionTime / burningDuration),
                Mathf.Lerp(GetSpriteColor().b, 0, transitionTime / burningDuration)
                ));
            transitionTime += Time.deltaTime;
        }
    }

    // late update
    protected virtual void LateUpdate(){ 
        Color currentColor = GetSpriteColor();
        // Only a pure-white renderer that differs from the cached color is overwritten.
        if(currentColor != spriteColor && currentColor == Color.white){
            SetSpriteColor(spriteColor);
        }
    }

    public IEnumerator Burn(float delay=0f)
    {   
        if (Burning)
        {
            yield break;
        }
        
        // Skipping black keeps the earlier saved color when the sprite is already dark.
        if(GetSpriteColor() != Color.black){
            defaultColor = GetSpriteColor();
        }

        if(delay > 0f){
            yield return new WaitForSeconds(delay);
        }

        transitionTime = 0.0f;
        Burning = true;
    }

    public void ResetColor()
    {
        // Does nothing unless a burn has started.
        if (Burning)
        {
            SetSpriteColor(defaultColor);
            Burning = false;

        }
    }
    public virtual void IsShopplayer(){
    }

    public virtual void Reset(Sprite newSprite)
    {
    }
}
