/*
 * Runs one level node on the world map. It collects up to three dotted paths leading to the node,
 * shows its stars and flag, and plays the unlock sequence. In that sequence the path dots light up
 * in turn, the node pops and sparkles, and it may then start pulsing. Save data is loaded lazily
 * by code through Init, which every reader of unlockedPaths triggers first. Greyed states use the
 * material from SetDesaturateMat, while normalMaterial is captured the first time SetDesaturateMat
 * or Disable runs. Clicks pass WorldMapButton only while isDisabled is false, and the unlock
 * sequence clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GPSelectableElement))]
public class WorldMapLevel : WorldMapButton {

    #region private attributes
    /// <summary>
    /// code is the item code passed to DB.instance.GetItem and GameController.GetLevelData; ID is
    /// only stored and returned.
    /// </summary>
    private int ID, code;
    /// <summary>
    /// Ensures that, when several paths unlock together, only the first to finish reveals the node.
    /// </summary>
    private bool flagUnlocked = false;

    /// <summary>
    /// Parallel lists indexed by path number minus one, holding the world positions and the sprite
    /// renderers of each path's dots in child order.
    /// </summary>
    private List<List<Vector3>> path = new List<List<Vector3>>();
    private List<List<SpriteRenderer>> pathDots = new List<List<SpriteRenderer>>();

    private Material normalMaterial, desaturateMat;

    private ParticleSystem particles;

    private bool doPulse = false;
    /// <summary>
    /// Content's scale at Awake, so pulsing always starts from the original size even after pop
    /// tweens.
    /// </summary>
    private Vector3 contentLocalScale;

    /// <summary>
    /// Besides bounding the dot sequence and the pause before pulsing, this value is also the
    /// particles' upward offset.
    /// </summary>
    private const float unlockTimeInSeconds = 1.5f;
    #endregion

    #region public
    public LevelSaveData levelSaveData { get; protected set; }
    #endregion

    #region MonoBehaviour functions
    void Awake()
    {
        // Always adds three entries, empty where a "Path n" child is missing, so indices 0 to 2
        // stay valid and unlockedPaths gets length 3.
        for (int i = 1; i < 4; i++)
        {
            Transform p = this.transform.Find("Path " + i);
            
            List<Vector3> pd = new List<Vector3>();
            List<SpriteRenderer> pds = new List<SpriteRenderer>();

            if (p)
            {
                foreach (Transform d in p)
                {
                    pd.Add(d.position);
                    pds.Add(d.GetComponent<SpriteRenderer>());
                }
            }

            particles = particleSystem;
            
            path.Add(pd);
            pathDots.Add(pds);
        }
        contentLocalScale = transform.Find("Content").localScale;
        RefreshFlag();
    }
    #endregion

    private void PlayParticleBurst(int index = 1, float delay = 0)
    {
        // Three pooled systems, MapLevelParticles_1 to _3, are siblings of this level; if all
        // three are playing, no burst is shown.
        if (index > 3)
        {
            return;
        }
        Transform tr = this.transform.parent.Find("MapLevelParticles_" + index);
        particles = tr.GetComponent<ParticleSystem>();
        // A busy system is skipped rather than restarted, so overlapping unlocks each get their
        // own burst.
        if (particles.isPlaying)
        {
            PlayParticleBurst(index + 1, delay);
            return;
        }
        // Placed 1.5 units above Content, the value of unlockTimeInSeconds.
        tr.transform.position = transform.FindChild("Content").position + new Vector3(0, unlockTimeInSeconds, 0);
        tr.transform.localEulerAngles = new Vector3(-35, -180, 180);
        particles.renderer.sortingOrder = 5;
        particles.startDelay = delay;
        particles.Play();
    }



    public void SetDesaturateMat(Material mat)
    {
        // Taken from Content only on the first call, so later calls change only the desaturate
        // material.
        if (normalMaterial == null)
            normalMaterial = transform.Find("Content").GetComponent<SpriteRenderer>().sharedMaterial;

        desaturateMat = mat;
    }

    private bool Init()
    {
        // Returns true only when this call loaded the data; callers check levelSaveData first, so
        // false there means no save data exists for this code.
        if (levelSaveData == null)
        {
            levelSaveData = GameController.Instance.GetLevelData(code);
            if (levelSaveData != null)
            {
                if (levelSaveData.unlockedPaths == null)
                {
                    // Sized to the three path slots made in Awake, all starting locked.
                    levelSaveData.unlockedPaths = new bool[path.Count];
                }
                RefreshFlag();
                return true;
            }
        }
        return false;
    }

    void PlayScaleTween(Transform trans, float tweenTime, float delay = 0)
    {
        TweenScale ts = trans.GetComponent<TweenScale>();
        if (ts == null)
            ts = trans.gameObject.AddComponent<TweenScale>();

        ts.from = trans.localScale;
        // With the shared curve going 0 to 1 and back to 0, the scale peaks mid-tween and ends
        // where it began; a dot at scale 1 reaches 2.25 halfway through.
        ts.to = ts.from + Vector3.one * 1.25f;
        ts.duration = tweenTime;
        ts.delay = delay;
        ts.animationCurve = unlockAnimationCurve;
        // Restarting from the beginning lets one component replay for every unlock.
        ts.ResetToBeginning();
        ts.PlayForward();
    }



    public void SetActive(bool active)
    {
        if (levelSaveData == null && !Init())
            return;

        // Dots of unlocked paths get the normal material; dots of locked paths get the desaturate
        // material.
        for (int i = 0; i < levelSaveData.unlockedPaths.Length; i++)
        {
            foreach (var item in pathDots[i])
                item.sharedMaterial = levelSaveData.unlockedPaths[i] ? normalMaterial : desaturateMat;
        }

        // Passing false leaves alpha as it is, so a level hidden by Hide stays invisible.
        if (active)
        {
            foreach (var item in transform.GetComponentsInChildren<SpriteRenderer>())
                item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
        }
    }

    public void SetStars(bool[] stars, bool[] starPopping = null)
    {
        if (GetComponent<WorldMapAirport>() != null)
            return;

        // Popping stars are staggered by 0.5 s each: if stars 1 and 3 pop, they start at 0 s and
        // 0.5 s, and a non-popping star between them adds no delay.
        float tweenTime = 0.5f;
        float delay = 0;
        for (var i = 0; i < stars.Length; i++)
        {
            Transform starTransform = transform.Find("Content/Star " + (i + 1));
            // starPopping must be at least as long as stars.
            if (starPopping != null)
            {
                if (starPopping[i])
                {
                    StartCoroutine(StarPop(starTransform, tweenTime, delay));
                    delay += tweenTime;
                }
                else if (starTransform != null)
                {
                    starTransform.GetComponent<SpriteRenderer>().enabled = stars[i];
                }
            }
            else if (starTransform != null)
            {
                starTransform.GetComponent<SpriteRenderer>().enabled = stars[i];
            }
        }
    }

    public void SetFlag(Sprite flag)
    {
        transform.Find("Content/Flag").GetComponent<SpriteRenderer>().sprite = flag;
    }

    IEnumerator StarPop(Transform starTransform, float time, float delay)
    {
        SpriteRenderer sRenderer = starTransform.GetComponent<SpriteRenderer>();
        // Hidden until its delay passes, so the star appears just as its scale tween starts.
        sRenderer.enabled = false;
        PlayScaleTween(starTransform, time, delay);
        yield return new WaitForSeconds(delay);
        sRenderer.enabled = true;

    }

    public void UnlockAnimation()
    {
        if (path.Count == 0)
        {
            GameController.Instance.DisableUnlockLevelAnimation(code);
            return;
        }
        // Greys the node and blocks clicks until the first path finishes; clearing flagUnlocked
        // lets that path run the reveal.
        Disable();
        flagUnlocked = false;
        
        List<int> unlockedBy = new List<int>();
        int targetLevelCode = -1;
        // levelRequirement is a comma list of level codes, and an entry's position picks the path:
        // for "12,15" with save data only for level 15, path index 1 ("Path 2") unlocks.
        // Unparsable entries still take an index.
        string[] levelRequirements = DB.instance.GetItem(code).GetItemType().levelRequirement.Split(',');
        for (int i = 0; i < levelRequirements.Length; i++)
        {
            if (int.TryParse(levelRequirements[i], out targetLevelCode) && GameController.Instance.GetLevelData(targetLevelCode) != null)
            {
                unlockedBy.Add(i);
            }
        }

        // Loaded only now, after the requirements are read, so the unlock flags below can be
        // stored.
        if (levelSaveData == null && !Init())
            return;

        foreach (var item in unlockedBy)
        {
            // The flag is stored before the animation runs, so PathUnlocked reports the path at
            // once.
            levelSaveData.unlockedPaths[item] = true;
            StartCoroutine(UnlockPath(item));
        }

        // Called right after the coroutines start, not when they finish.
        GameController.Instance.DisableUnlockLevelAnimation(code);
    }

    public void Pulse(bool instantly)
    {
        // Exact type check: a WorldMapAirport never pulses.
        if (GetType() != typeof(WorldMapAirport))
        {
            // Remembered so that UnlockPath starts pulsing after its animation when pulsing isn't
            // started instantly.
            doPulse = true;
            if (instantly)
                StartPulsing();
        }
    }

    void StartPulsing()
    {
        Transform content = transform.Find("Content");

        // Adds a looping TweenScale that grows Content by 0.35 from contentLocalScale and back
        // each second, following the 0-1-0 curve.
        TweenScale ts = content.gameObject.AddComponent<TweenScale>();
        ts.style = UITweener.Style.Loop;
        ts.from = contentLocalScale;
        ts.to = ts.from + Vector3.one*0.35f;
        ts.duration = 1f;
        ts.delay = 0f;
        ts.animationCurve = unlockAnimationCurve;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    IEnumerator UnlockPath(int PathID)
    {
        int _unlockIndex = 0;
        // Per-dot time is the smaller of 0.15 s times the dot count and 1.5 s spread over the
        // dots: 5 dots give min(0.75, 0.3) = 0.3 s and 2 dots give min(0.3, 0.75) = 0.3 s. An
        // empty path yields 0, since 1.5 / 0 is infinity.
        float unlockSpeed = 0.15f * path[PathID].Count;
        float _time = Mathf.Min(unlockSpeed, unlockTimeInSeconds / path[PathID].Count);
        // Each dot's pop lasts 2.5 times the step, so consecutive pops overlap.
        float _timeScaleMultiplier = 2.5f;
        for (var i = 0; i < path[PathID].Count; i++)
        {
            pathDots[PathID][_unlockIndex].sharedMaterial = normalMaterial;
            PlayScaleTween(pathDots[PathID][_unlockIndex].transform, _time * _timeScaleMultiplier, 0);
            AudioController.Instance.PlaySound(SoundClip.LevelDot);
            _unlockIndex++;
            yield return new WaitForSeconds(_time);
        }
        // Paths unlocking together run concurrently; only the first to get here reveals the node,
        // re-enables clicks and plays the particles.
        if (!flagUnlocked)
        {
            Transform content = transform.Find("Content");
            PlayScaleTween(content, _time * _timeScaleMultiplier, 0);
            AudioController.Instance.PlaySound(SoundClip.LevelUnlock);
            foreach (var sRenderer in content.GetComponentsInChildren<SpriteRenderer>())
            {
                sRenderer.sharedMaterial = normalMaterial;
            }
            isDisabled = false;
            flagUnlocked = true;
            PlayParticleBurst(1);
            yield return new WaitForSeconds(_time);
        }
        // Waits another unlockTimeInSeconds so the pulse follows the reveal.
        if (doPulse)
        {
            yield return new WaitForSeconds(unlockTimeInSeconds);
            StartPulsing();

        }

    }

    #region getter and setter
    public void SetID(int id)
    {
        ID = id;
    }

    public void SetCode(int code)
    {
        this.code = code;
    }

    public int GetID()
    {
        return ID;
    }

    public int GetCode()
    {
        return code;
    }

    /// <summary>
    /// Makes every child sprite transparent and desaturated and blocks clicks; SetActive(true)
    /// restores the alpha.
    /// </summary>
    public void Hide()
    {
        isDisabled = true;
        
        foreach (var item in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            item.color = new Color(item.color.r, item.color.g, item.color.b, 0f);
            item.sharedMaterial = desaturateMat;
        }
    }

    public bool IsDisabled()
    {
        return isDisabled;
    }

    public void Disable()
    {
        isDisabled = true;

        foreach (var item in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            // If SetDesaturateMat hasn't run yet, the first child renderer's material is kept as
            // the normal one before greying.
            if (normalMaterial == null)
            {
                normalMaterial = item.sharedMaterial;
            }
            item.sharedMaterial = desaturateMat;
        }
    }

    public bool PathUnlocked(int pathID)
    {
        // pathID must be 0 to 2; returns false when no save data exists.
        if (levelSaveData == null && !Init())
            return false;

        return levelSaveData.unlockedPaths[pathID];
    }

    public List<Vector3> GetPath(int pathID)
    {
        return path[pathID];
    }

    public void RefreshFlag()
    {
        if (levelSaveData != null)
        {
            if (GetType() != typeof(WorldMapAirport))
            {
                // Only uncompleted, non-endless levels get the standard play flag; other levels
                // keep whatever SetFlag assigned.
                if (!levelSaveData.completed && !DB.instance.GetItem(code).GetItemType().endlessLevel)
                {
                    transform.Find("Content/Flag").GetComponent<SpriteRenderer>().sprite = SpriteLoader.GetSprite("Map", "spr_Flag_PlayStandard01", false);
                }
            }
        }
    }
    #endregion

    #region AnimationCurves
    /// <summary>
    /// Shared by all levels: 0 at the start and end and 1 at the midpoint, giving pops and pulses
    /// their grow-and-return motion.
    /// </summary>
    static AnimationCurve unlockAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.5f, 1f, 1f, 1f), new Keyframe(1f, 0f, 0f, 1f));

    #endregion

}
