/*
 * Spawns spotlight scroll items ahead of the camera while scrolling is fast enough, and cycles one
 * tint across the spotlights and a colored sprite material. Init picks the palette: six fixed
 * colors in endless levels, otherwise the level's first two colors. It also prepares the materials
 * and gives the spotlight material to every object tagged Spotlight. Update spawns lights on a
 * randomized timer and eases the current color toward a randomly chosen target. All spotlights
 * share one Material instance, so a single SetColor recolors them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightHandler : ScrollHandler
{
    /// <summary>
    /// Seconds since the last target color was picked. ChangeColor compares it with
    /// colorChangeTime, and LerpColor uses it as the blend factor.
    /// </summary>
    private float colorTimer = 1;
    private Color[] colors;
    private Color currentColor;
    private Color newColor;
    private Material spotlightColor;
    private Material spriteColor;

    private List<GameObject> spotlightList = new List<GameObject>();
    private float colorChangeTime;
    private float spriteColorIntensity;

    private bool lerpColor = false;
    private float time;
    /// <summary>
    /// Zero means the item codes have not been looked up yet, so Init resolves them by name only
    /// once.
    /// </summary>
    private int spotlightCode = 0;
    private int lightrayCode = 0;
    /// <summary>
    /// -1 means no gap window is open. Otherwise it holds the time until which new spotlights spawn
    /// at depth -1.
    /// </summary>
    private float spotlightGapTimer;

    //Constructor
    public LightHandler(ScrollController sController)
    {
        scrollController = sController;
        handlerType = ScrollItemType.Misc;
    }

    public override void Init()
    {
        if (spotlightCode == 0)
        {
            spotlightCode = DB.instance.GetCategory(0).items.Find(x => x.name == "Spotlight").code;
            lightrayCode = DB.instance.GetCategory(0).items.Find(x => x.name == "Spotlight 2").code;
        }
        if (colors == null)
        {
            if (GameController.Instance.IsEndlessLevel())
            {
                colors = new Color[]{ Color.red, Color.green , Color.yellow, Color.magenta, Color.blue, Color.cyan };
            }
            else
            {
                colors = new Color[] { GameController.Instance.CurrentLevel.GetItemType().levelColors[0].GetColor(), GameController.Instance.CurrentLevel.GetItemType().levelColors[1].GetColor() };
            }
        }
        // newColor equals currentColor here, and lerpColor is set, so the first LerpColor call
        // pushes the start color into both materials and then stops lerping.
        currentColor = colors[UnityEngine.Random.Range(0, colors.Length)];
        newColor = currentColor;
        lerpColor = true;
        colorChangeTime = 3.0f;
        spriteColorIntensity = 0.35f;
        // The first spotlight spawns no sooner than one second after Init.
        time = Time.time + 1;
        if (spotlightColor == null)
        {
            // Copies the resource so tint changes affect only this instance, which the spotlights
            // then share.
            spotlightColor = new Material(Resources.Load<Material>("Materials/Spotlight"));
        }

        if (spriteColor == null)
        {
            // The loaded material itself is used, so its color change reaches everything that uses
            // it.
            spriteColor = Resources.Load<Material>("Materials/ColoredSprite");
        }
        spotlightGapTimer = -1;

        GameObject[] spotlights = GameObject.FindGameObjectsWithTag("Spotlight");
        foreach (GameObject s in spotlights)
        {
            s.GetComponent<Spotlight>().SetMaterial(spotlightColor);
            s.GetComponent<Spotlight>().DisableRotation();
        }
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
    }

    public override void Update()
    {
        if (isActive && !GameController.Instance.stateSwitcher.GetCurrentControl().playerDead && scrollController.GetScrollSpeed() >= 7)
        {
            if (Time.time > time)
            {
                // The 1 to 2.25 second interval is scaled by 7/speed, so at speed 14 it shrinks to
                // 0.5 to 1.125 seconds.
                time = Time.time + UnityEngine.Random.Range(1f, 2.25f)*(7.0f/scrollController.GetScrollSpeed());
                SpawnLight();
            }
        }
        // Color cycling keeps running even while the handler is inactive or the player is dead.
        ChangeColor();
        if (lerpColor)
        {
            LerpColor();
        }
		
        if(spotlightGapTimer != -1 && Time.time > spotlightGapTimer){
            spotlightGapTimer = -1;
        }
    }

	public override void OutsideScreen(ScrollItem item)
	{
        // Drops the spotlight from tracking before its object goes back to the asset loader.
        spotlightList.Remove(item.gameObject);
		AssetLoaderSDL.Instance.RemoveAsset(item.gameObject);
		scrollController.RemoveScrollItem(handlerType, item);
	}

    public void FocusPlayer()
    {
        foreach (GameObject s in spotlightList)
        {
            s.GetComponent<Spotlight>().TrackPlayer();
        }
    }

    private void LerpColor()
    {
        // The factor grows as the timer runs, so each frame closes more of the remaining gap. At
        // 1.5 of 3 seconds, a frame moves half the way. Color.Lerp clamps the factor at 1, so the
        // target is reached exactly.
        currentColor = Color.Lerp(currentColor, newColor, colorTimer / colorChangeTime);

        if (currentColor == newColor)
        {
            lerpColor = false;
        }

        // The sprite tint sits 35% of the way from white toward the current color.
        spriteColor.color = Color.Lerp(Color.white, currentColor, spriteColorIntensity);
        spotlightColor.SetColor("_TintColor", new Color(currentColor.r, currentColor.g, currentColor.b, 0.5f));
    }

    private void ChangeColor()
    {
        if (colorTimer >= colorChangeTime)
        {
            // The same color may be drawn again, which gives no visible change for that cycle.
            newColor = colors[UnityEngine.Random.Range(0,colors.Length)];
            colorTimer = 0.0f;
            lerpColor = true;
        }
        colorTimer += Time.deltaTime;
    }

    private void SpawnLight(){
        GameObject light = AssetLoaderSDL.Instance.GetAsset(spotlightCode);
        // Spawns 20 units past the game offset at height 9. Depth is random from 0.1 to 1, or -1
        // while the gap window is open.
        light.transform.position = new Vector3(20+scrollController.GetGameOffset(), 9.0f, spotlightGapTimer == -1? UnityEngine.Random.Range(0.1f, 1f): -1f);
        light.GetComponent<Spotlight>().SetMaterial(spotlightColor);
        scrollController.AddScrollItem(this, light, 10.0f, 0, true, 0);
        spotlightList.Add(light);
    }

    private void SpawnRay(){
        GameObject light = AssetLoaderSDL.Instance.GetAsset(lightrayCode);
        light.transform.position = new Vector3(20, 9.0f, 9.5f);
        light.GetComponent<Spotlight>().SetMaterial(spotlightColor);
        scrollController.AddScrollItem(this, light, 10.0f, 0, true, 0);
    }

    public void MoveSpotlightsToFront() {
        // Opens a three-second window; Update clears it afterwards.
        spotlightGapTimer = Time.time + 3;
        GameObject[] spotlights = GameObject.FindGameObjectsWithTag("Spotlight");
        foreach (GameObject s in spotlights)
        {
            // Only spotlights right of x = 10 are moved to the front depth.
            if (s.transform.position.x > 10.0f) {
                s.transform.position = new Vector3(s.transform.position.x, s.transform.position.y, -1f);
            }
        }
    }
}
