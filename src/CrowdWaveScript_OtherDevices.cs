/*
 * Drives a wave that follows the player. Each LateUpdate spawns debris particles, derives a spin
 * speed from the scroll speed, sets the wave's height and position from the player's height, and
 * then lines up three upcomer transforms beneath it. WaveHeight is the shared value that sets both
 * arm rotations and the wave's vertical target. Exit switches UpdateWaveArms into a one-second
 * retreat that ends by handing the object to AssetLoaderSDL.
 */
using UnityEngine;

public class CrowdWaveScript_OtherDevices : CrowdWaveScript_Base {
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
    private float DebrisSpawnTimer = 0;
    private float overallSpeed = 1;
    /// <summary>
    /// Base y for the wave's resting position; UpdateWaveArms adds an offset derived from
    /// WaveHeight to it.
    /// </summary>
    private float yMin = -0.9f;

	/// <summary>
	/// The arm angles are cached before any frame rotates them, because UpdateWaveArms sets
	/// absolute angles as these bases plus an offset from WaveHeight.
	/// </summary>
	void Start () {
        WaveHeight = 32;
        WaveFrontStartRot = WaveFront.localEulerAngles.z;
        WaveBackStartRot = WaveBack.localEulerAngles.z;

        Particles = new GameObject[] { Particle1, Particle2, Particle3, Particle4, Particle5, Particle6 };
        PlayerTransform = GameController.Instance.Player.transform;
	}

    /// <summary>
    /// The exit fields are reset only once the game is running. Without the reset, exit state left
    /// from an earlier run would start the retreat again as soon as the object is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        if (!GameController.Instance.GetGameStarted())
            return;
        exit = false;
        exitWaveHeightStart = 0;
        exitTime = 0;
    }

    /// <summary>
    /// UpdateWaveArms runs before UpdateUpcomers so the upcomers follow the position set in this
    /// same frame.
    /// </summary>
    void LateUpdate()
    {
        SpawnDebris();
        UpdateRotationSpeed();
        UpdateWaveArms();
        UpdateUpcomers();
    }

    private void UpdateUpcomers()
    {
        // Each upcomer sits a fixed fraction of the way from a floor value to the wave's y. With
        // the wave at y = 0, the three upcomers land at -0.5, -1 and -0.75.
        Upcomer1.position = new Vector3(Upcomer1.position.x, Mathf.Lerp(-2, transform.position.y, 0.75f), Upcomer1.position.z);
        Upcomer2.position = new Vector3(Upcomer2.position.x, Mathf.Lerp(-2, transform.position.y, 0.5f), Upcomer2.position.z);
        Upcomer3.position = new Vector3(Upcomer3.position.x, Mathf.Lerp(-1, transform.position.y, 0.25f), Upcomer3.position.z);
    }

    private void UpdateRotationSpeed()
    {
        // Scroll speed times six, clamped at zero so the result is never negative; RotateScript
        // adds this to its own base speed.
        overallSpeed = Mathf.Max(0, GameController.Instance.ScrollController.GetScrollSpeed() * 6);
    }

    private void SpawnDebris()
    {
        // At most one piece spawns per frame, once more than 0.025 s has built up. At 60 fps that
        // is about every second frame.
        if (DebrisSpawnTimer > 0.025f)
        {
            // The int overload of Random.Range excludes 6, so the index is 0 to 5. The piece is
            // placed -2 to 2.5 in x and -4.5 to 0.6 in y around the wave, with z between -3 and 0.
            GameObject instance = (GameObject)Instantiate(Particles[UnityEngine.Random.Range(0, 6)], new Vector3(transform.position.x + Random.Range(-2f, 2.5f), transform.position.y + Random.Range(-4.5f, 0.6f), Random.Range(-3f, 0f)), Quaternion.identity);
            // Parenting makes the debris move along with the wave.
            instance.transform.parent = transform;
            DebrisSpawnTimer = 0;
        }
        DebrisSpawnTimer += Time.deltaTime;
    }

    public override float GetOverallSpeed()
    {
        return overallSpeed;
    }

    private void UpdateWaveArms()
    {
        if (exit)
        {
            exitTime += Time.deltaTime;
            // Squaring exitTime starts the return to 32 slowly: at 0.5 s the height has covered
            // only a quarter of the way.
            WaveHeight = Mathf.Lerp(exitWaveHeightStart, 32, exitTime * exitTime);
            // Each frame closes a 4 * deltaTime fraction of the gap to y = -5, so the wave sinks
            // quickly at first and then more slowly.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -5, transform.position.z), Time.deltaTime * 4);
            // After one second the object is handed to AssetLoaderSDL, and the return skips this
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
            // yAdjust lifts the wave as WaveHeight drops. At 32 it is about -0.71, giving a
            // resting y near -1.61; at 0 it is 4, giving a resting y of 3.1.
            var yAdjust = (1 - WaveHeight / 34) * 5 - 1;
            // x snaps to the player's x. For y, Min lets the wave drop to a lower target at once,
            // but it rises toward a higher target only by a 15 * deltaTime fraction per frame.
            transform.position = Vector3.Lerp(new Vector3(GameController.Instance.Player.transform.position.x, Mathf.Min(transform.position.y, yMin + yAdjust), transform.position.z), new Vector3(GameController.Instance.Player.transform.position.x, yMin + yAdjust, transform.position.z), Time.deltaTime * 15f);
            // Until the wave's y exceeds the player's y minus 0.5, the height eases toward its
            // target. After that, firstConctact latches and the height equals the target every
            // frame.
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
        // The front arm turns by 1.2 times WaveHeight and the back arm turns the opposite way by
        // WaveHeight. For example, a WaveHeight of 20 gives +24 and -20 degrees from the base
        // angles.
        WaveFront.localEulerAngles = new Vector3(0, 0, WaveFrontStartRot + WaveHeight * 1.2f);
        WaveBack.localEulerAngles = new Vector3(0, 0, WaveBackStartRot - WaveHeight);
    }

    /// <summary>
    /// Capturing the current height lets the exit interpolation start from it without a jump.
    /// </summary>
    public override void Exit()
    {
        exit = true;
        exitWaveHeightStart = WaveHeight;
        exitTime = 0;
    }
}
