/*
 * Keeps a bundle of child balloons tied to the player's hand while the balloon power-up runs. On
 * enable it caches the balloons and, once the game has started, resets scale, ropes and counters.
 * Each frame until FlyAway is called, it grows the bundle, follows the hand, recounts the
 * surviving balloons and releases balloons on a schedule based on the lifetime set by
 * SetBundleLifetime. FlyAway sends the remaining balloons off and returns the object to the asset
 * loader three seconds later.
 */
using UnityEngine;

public class PlayerBalloonBundleScript : MonoBehaviour
{
    private BalloonScript[] myBalloons;

    private Transform TargetTransform;

    [SerializeField]
    private float Spongity = 2f;

    private Transform myTransform;

    private bool checkForBalloons = true;

    private float startDist;

    private float startTime;

    private float lifeTime;

    private int initialBalloonCount;

    private int balloonCount;

    private int releaseBalloon;

    private bool unfolded;

    private bool disappearing;

    private void OnEnable()
    {
        if (this.myBalloons == null)
        {
            // Filled only once, so later enables reuse the same array.
            this.myBalloons = base.GetComponentsInChildren<BalloonScript>();
        }
        if (GameController.Instance.GetGameStarted())
        {
            this.Init();
        }
    }

    private void Init()
    {
        // Cancels a DestroyMe still pending from an earlier FlyAway, so a bundle that is enabled
        // again within three seconds is not removed.
        base.CancelInvoke();
        this.disappearing = false;
        base.transform.localScale = new Vector2(0.1f, 0.1f);

        if (this.TargetTransform == null)
        {
            this.TargetTransform =
                GameController.Instance.Player.GetComponent<PlayerControl_Balloon>().HandTransform;
        }
        for (int i = 0; i < this.myBalloons.Length; i++)
        {
            this.myBalloons[i].transform.parent.gameObject.SetActive(true);
            this.myBalloons[i].SetRope(this.TargetTransform);
            // Balloons cannot be popped until BlowUpBalloons finishes unfolding the bundle.
            this.myBalloons[i].SetPloppable(false);
        }
        this.myTransform = base.transform;
        this.unfolded = false;
        this.initialBalloonCount = this.myBalloons.Length;
        this.balloonCount = this.initialBalloonCount;
        this.startTime = Time.time;
    }

    private void Update()
    {

        // After FlyAway all per-frame work stops, and the object only waits for DestroyMe.
        if (this.disappearing)
        {
            return;
        }
        this.BlowUpBalloons();
        this.AdjustBalloonBundlePosition();
        this.CheckForBalloons();
        this.ReleaseBalloonsOverLifetime();
    }

    public void SetBundleLifetime(float duration)
    {
        // Stores the duration plus one second, and ReleaseBalloonsOverLifetime divides elapsed
        // time by it.
        this.lifeTime = duration+1f;
    }

    private void ReleaseBalloonsOverLifetime()
    {
        float time = Time.time - this.startTime;
        // This works out to floor(n·(t/lifeTime)^6) − 1, so releases start slowly and speed up
        // near the end. With 12 balloons at half the lifetime, 12·0.015625 = 0.19 gives −1 and
        // nothing flies. At 0.9 of the lifetime, 12·0.531 = 6.38 gives index 5. At most one
        // balloon goes per frame, and a balloon that is already gone is left alone.
        this.releaseBalloon = Mathf.FloorToInt(Mathf.Pow(Mathf.Pow((float) this.initialBalloonCount, 0.16666667f)*(time/this.lifeTime),6))-1;
        if (this.releaseBalloon >= 0 && !this.myBalloons[this.releaseBalloon].HasPloppedOrFlownAway())
        {
            this.myBalloons[this.releaseBalloon].FlyAway();
        }
    }

    private void BlowUpBalloons()
    {
        if (this.myTransform.localScale.x < 1.0f)
        {
            // Lerps toward 1.15 rather than 1, so the scale reaches 1 in finite time. At 60 fps
            // each frame closes about 3% of the remaining gap.
            float f = Mathf.Lerp(this.myTransform.localScale.x, 1.15f, 2f*Time.deltaTime);
            this.myTransform.localScale = new Vector2(f, f);
            return;
        }
        if (!this.unfolded)
        {
            // Runs once per Init: on the first frame at full size, every balloon becomes poppable.
            this.unfolded = true;
            for (int i = 0; i < this.myBalloons.Length; i++)
            {
                this.myBalloons[i].SetPloppable(true);
            }
        }
    }

    public int GetBalloonCount()
    {
        return this.balloonCount;
    }

    private void CheckForBalloons()
    {
        if (!checkForBalloons)
        {
            return;
        }
        // Recounted from scratch every frame, so each balloon that has popped or flown away is
        // subtracted exactly once.
        this.balloonCount = this.initialBalloonCount;
        for (int i = 0; i < this.myBalloons.Length; i++)
        {
            if (this.myBalloons[i].HasPloppedOrFlownAway())
            {
                this.balloonCount--;
            }
        }
    }

    private void AdjustBalloonBundlePosition()
    {
        // X snaps to the hand every frame while Y eases toward it, three times faster when the
        // bundle is at or below the hand. Z is pinned at -0.013.
        if (this.myTransform.position.y > this.TargetTransform.position.y)
        {
            Vector3 v = Vector3.Lerp(this.myTransform.position, this.TargetTransform.position,
                                     Time.deltaTime*this.Spongity);
            this.myTransform.position = new Vector3(this.TargetTransform.position.x, v.y, -0.013f);
        }
        else
        {
            Vector3 v2 = Vector3.Lerp(this.myTransform.position, this.TargetTransform.position,
                                      Time.deltaTime*this.Spongity*3f);
            this.myTransform.position = new Vector3(this.TargetTransform.position.x, v2.y, -0.013f);
        }
    }

    public void FlyAway()
    {
        for (int i = 0; i < this.myBalloons.Length; i++)
        {
            // Only balloons whose own object is active are sent off.
            if (this.myBalloons[i].gameObject.activeSelf)
            {
                this.myBalloons[i].FlyAway();
            }
        }
        // DestroyMe runs three seconds later, and disappearing stops Update in the meantime.
        base.Invoke("DestroyMe", 3f);
        this.disappearing = true;
    }

    private void DestroyMe()
    {
        AssetLoaderSDL.Instance.RemoveAsset(base.gameObject, true);
    }
}
