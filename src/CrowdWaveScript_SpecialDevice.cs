/*
 * Gives the same wave behaviour as CrowdWaveScript_OtherDevices, with three differences. Its setup
 * is done in OnEnable and is deferred until the game has started, it runs in Update, and it adds
 * the pointer's horizontal offset from the player to the spin speed. Each frame moves the arms and
 * body, spawns debris, places the upcomers and recomputes overallSpeed, which RotateScript reads
 * through GetOverallSpeed. Exit starts a one-second retreat that ends by handing the object to
 * AssetLoaderSDL.
 */
using UnityEngine;

public class CrowdWaveScript_SpecialDevice : CrowdWaveScript_Base {
    public float WaveHeight;
    private float exitWaveHeightStart;
    private float exitTime;

    [SerializeField]
    private Transform WaveFront;
    [SerializeField]
    private Transform WaveBack;

    [SerializeField]
    private Transform Upcomer1;
    [SerializeField]
    private Transform Upcomer2;
    [SerializeField]
    private Transform Upcomer3;

    [SerializeField]
    private GameObject Particle1;
    [SerializeField]
    private GameObject Particle2;
    [SerializeField]
    private GameObject Particle3;
    [SerializeField]
    private GameObject Particle4;
    [SerializeField]
    private GameObject Particle5;
    [SerializeField]
    private GameObject Particle6;
    private GameObject[] Particles;
 
    private Transform PlayerTransform;
    private bool firstConctact = false;
    private bool exit = false;

    private float WaveFrontStartRot;
    private float WaveBackStartRot;
    /// <summary>
    /// Lets the base arm angles be captured only once. Otherwise a later OnEnable would record
    /// already-rotated angles as the base, and the arms would be offset twice.
    /// </summary>
    private bool startRotSaved = false;
    private float DebrisSpawnTimer = 0;
    private float overallSpeed = 1;
    private float yMin = -0.9f;

    /// <summary>
    /// Setup is skipped if the game has not started; Update then waits and runs it once the game
    /// has started.
    /// </summary>
    private void OnEnable()
    {
        if (!GameController.Instance.GetGameStarted())
            return;

        Particles = new GameObject[] { Particle1, Particle2, Particle3, Particle4, Particle5, Particle6 };
        PlayerTransform = GameController.Instance.Player.transform;
        // Each enable starts the wave at full height 32, from which UpdateWaveArms eases it toward
        // the player-based target.
        WaveHeight = 32;
        exit = false;
        exitTime = 0;
        if (!startRotSaved)
        {
            WaveFrontStartRot = WaveFront.localEulerAngles.z;
            WaveBackStartRot = WaveBack.localEulerAngles.z;
            startRotSaved = true;
        }
    }

    void Update()
    {
        // PlayerTransform stays null while setup has been skipped. The later steps dereference it
        // and the Particles array, so the frame does nothing until the game has started.
        if (PlayerTransform == null)
        {
            if (!GameController.Instance.GetGameStarted())
                return;
            OnEnable();
        }
        // The arms run first, so the debris and upcomers use this frame's wave position.
        UpdateWaveArms();
        SpawnDebris();
        UpdateUpcomers();
        UpdateRotationSpeed();
    }

    public override float GetOverallSpeed()
    {
        return overallSpeed;
    }

    private void UpdateUpcomers()
    {
        // Same fixed-fraction placement as the other variant: a wave at y = 0 puts the upcomers at
        // -0.5, -1 and -0.75.
        Upcomer1.position = new Vector3(Upcomer1.position.x, Mathf.Lerp(-2, transform.position.y, 0.75f), Upcomer1.position.z);
        Upcomer2.position = new Vector3(Upcomer2.position.x, Mathf.Lerp(-2, transform.position.y, 0.5f), Upcomer2.position.z);
        Upcomer3.position = new Vector3(Upcomer3.position.x, Mathf.Lerp(-1, transform.position.y, 0.25f), Upcomer3.position.z);
    }
    
    private void UpdateRotationSpeed()
    {
        // The pointer's screen position is converted to world space and the player's position is
        // subtracted. Only x is used, and it is positive when the pointer is right of the player.
        Vector2 TouchLocation = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)) - GameController.Instance.Player.transform.position;
        // For example, scroll speed 1 with the pointer 0.5 units left gives 8 - 6 = 2. One unit
        // left at scroll speed 0.5 gives 4 - 12, which is clamped to 0.
        overallSpeed = Mathf.Max(0, GameController.Instance.ScrollController.GetScrollSpeed() * 8 + TouchLocation.x * 12);
    }

    private void SpawnDebris()
    {
        // At most one piece spawns per frame once over 0.025 s has built up, and the int overload
        // of Random.Range(0, 6) picks prefab 0 to 5.
        if (DebrisSpawnTimer > 0.025f)
        {
            GameObject instance = (GameObject)Instantiate(Particles[UnityEngine.Random.Range(0,6)], new Vector3(transform.position.x + Random.Range(-2f,2.5f), transform.position.y + Random.Range(-4.5f, 0.6f), Random.Range(-3f, 0f)), Quaternion.identity);
            // Parenting keeps the debris moving with the wave.
            instance.transform.parent = transform;
            DebrisSpawnTimer = 0;
        }
        DebrisSpawnTimer += Time.deltaTime;
    }

    private void UpdateWaveArms()
    {
        if (exit)
        {
            exitTime += Time.deltaTime;
            // Because exitTime is squared, at 0.5 s the height has covered only a quarter of the
            // way back to 32.
            WaveHeight = Mathf.Lerp(exitWaveHeightStart, 32, exitTime * exitTime);
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -5, transform.position.z), Time.deltaTime * 4);
            // After one second the object goes to AssetLoaderSDL, and the return skips this
            // frame's arm rotation.
            if (exitTime > 1f)
            {
                AssetLoaderSDL.Instance.RemoveAsset(gameObject);
                return;
            }
        }
        else
        {
            // The height target is 20 - heightFactor * 55, so a factor of 0 gives 20 and a factor
            // of 0.5 gives -7.5.
            var heightFactor = (ScreenInfo.cameraBottom + PlayerTransform.position.y) / ScreenInfo.cameraTop;
            // At WaveHeight 32, yAdjust is about -0.71, giving a resting y near -1.61; at 0 it is
            // 4, giving a resting y of 3.1.
            var yAdjust = (1 - WaveHeight / 34) * 5 - 1;
            // Unlike the other variant, x eases toward the player's x instead of snapping. y drops
            // to a lower target at once through Min, but rises only by a 15 * deltaTime fraction
            // per frame.
            transform.position = Vector3.Lerp(new Vector3(transform.position.x, Mathf.Min(transform.position.y, yMin + yAdjust), transform.position.z), new Vector3(GameController.Instance.Player.transform.position.x, yMin + yAdjust, transform.position.z), Time.deltaTime * 15f);
            // The height eases toward its target until the wave's y passes the player's y minus
            // 0.5. After that, firstConctact latches and the height equals the target directly.
            if (!firstConctact)
            {
                WaveHeight = Mathf.Lerp(WaveHeight, 20 - heightFactor * 55, Time.deltaTime * 3);
                if (transform.position.y > PlayerTransform.position.y - 0.5f)
                {
                    firstConctact = true;
                }
            }
            else
            {
                WaveHeight = 20 - heightFactor * 55;
            }
        }
        // The arms turn in opposite directions from their saved bases; a WaveHeight of 20 gives
        // +24 and -20 degrees.
        WaveFront.localEulerAngles = new Vector3(0, 0, WaveFrontStartRot + WaveHeight * 1.2f);
        WaveBack.localEulerAngles = new Vector3(0, 0, WaveBackStartRot - WaveHeight);
    }

    public override void Exit()
    {
        exit = true;
        // Capturing the current height lets the exit interpolation begin from it without a jump.
        exitWaveHeightStart = WaveHeight;
        exitTime = 0;
    }
}
