using System;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public int coinAmount = 1;

	private const float yOffset = 0.75f; //Used to determine position of the coin and its surrounding transform, to position sorting depth correctly
	private const float rotateCooldown = 0.5f; //Used to determine how long a coin has to be around the player until it starts rotating
	private const float collectSpriteTime = 0.05f; //shared time used by coins for animations in between collecting sprite
	public enum States { Idle, FlyToPlayer, Collect, Removed, Framed } //tells which state a coin is in, idle = stationary, collect = has close proximity to player to be collected
	private readonly Vector3 rotateSpeed = new Vector3(0, 250f, 0);

	public States state = States.Idle;
	private SpriteRenderer sRenderer;
	private ScrollController sController;
	/// <summary>
	/// Sprites, materials, player and stateSwitcher are static, so they are loaded once and shared
	/// by all coins.
	/// </summary>
	private static Sprite[] collectSprites = null;
	private int collectSpriteIndex;
	[SerializeField]
	private static Material[] materials; //looks for 2 materials for the coins, default and doublecoins beside each other
	private static Transform player;
	private static StateSwitcher stateSwitcher; //to check for doubleCoins
	private float collectSpriteCounter; //alters between animation frames for collecting coin sprites
	private Transform coinObj; //reference to meshrenderer; this object is disabled to "collect" coins
	private Transform pivot; //reference to pivot node; used to rotate the coin
	private Transform myTransform; 
	private MeshRenderer meshRenderer;

	public bool removeAsset = true;
	public bool framed = false;
	private float radius;
	private float flyTime;
	private float rotateTimer;
	private float rotationCounter; //used to determine time interval until rotation speed reverses
	private float rotationAngle; //the current rotation value of the coin, used to hot swap its direction after each predetermined interval
	private bool missed;
	private bool useDoubleCoinMaterial;


	void Awake()
	{
		radius = .5f;
		myTransform = transform;
		pivot = transform.Find("Pivot");
		sRenderer = pivot.Find("Sprite").GetComponent<SpriteRenderer>();
		coinObj = pivot.Find("CoinPivot");
		meshRenderer = coinObj.Find("Coin").GetComponent<MeshRenderer>();

		LoadArrays();
	}

	void Start()
	{
		// The first coin to start caches the player and its StateSwitcher for all coins.
		if (GameController.Instance != null && player == null)
		{
			player = GameController.Instance.Player.transform;
			stateSwitcher = player.GetComponent<StateSwitcher>();
		}
		sController = GameController.Instance.ScrollController;
	}

	void OnEnable()
	{
		state = States.Idle;
		flyTime = 1f;
		// -1 marks that the staggered start delay has not been worked out yet.
		rotateTimer = -1f;
		rotationAngle = 0f;
		rotationCounter = 0f;
		missed = false;
 
		removeAsset = true;
		framed = false;
		//reset coin prefab
		if (coinObj != null)
		{
			collectSpriteIndex = 0;
			if(sRenderer.enabled)
				sRenderer.sprite = null;
			coinObj.gameObject.SetActive(true);
			SetMaterial();
		}
	}

    void OnDisable()
    {
		if (pivot != null) 
		{	
			pivot.localEulerAngles = Vector3.zero;
		}
    }

	void LoadArrays()
	{
		if (collectSprites ==  null)
		{
			collectSprites = new Sprite[7];
			for (int i = 0; i < collectSprites.Length; i++)
			{
				collectSprites[i] = SpriteLoader.GetSprite("Fx", "spr_CollectCoin02_0" + (i + 1), false);
			}
		}
		else {}
		if (materials == null)
		{
			materials = new Material[2];
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i] = (Material)Resources.Load("Materials/Coin_UV " + (i + 2));
			}
		}
		else {}
	}

	void Update() 
	{
		switch (state)
		{
			case States.Idle:
				Rotation();
				Idle();
			break;
			case States.FlyToPlayer:
				Rotation();
				if (GetComponent<HoverScript>())
				{
					GetComponent<HoverScript>().Collect();
				}
				FlyToPlayer();

			break;
			case States.Collect:
				if (framed)
				{
					Remove();
				}
				else if (Time.time > collectSpriteCounter && collectSpriteIndex < collectSprites.Length)
				{
					if(sRenderer.enabled)
						sRenderer.sprite = collectSprites[collectSpriteIndex];
					collectSpriteIndex++;
					collectSpriteCounter += collectSpriteTime;
					
					if(collectSpriteIndex == collectSprites.Length)
					{
						if(sRenderer.enabled)
							sRenderer.sprite = null;
						Remove();
					}
				}

			break;
		}

		// Switches the material as soon as double coins turn on or off, even mid-flight.
		if (stateSwitcher.HasDoubleCoin() != useDoubleCoinMaterial)
			SetMaterial();
	
		// Send miss info if coin is out of screen
		if (state == States.Idle && !missed)
		{
			// A coin left idle 7.5 units behind the scroll offset reports one miss.
			if (myTransform.position.x - sController.GetGameOffset() < -7.5f)
			{
				MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Coin));
				missed = true;
			}

		}
	}

	public void SetState(States _state)
	{
		state = _state;
		// A framed coin is not returned to the asset loader and skips the collect animation.
		if (state == States.Framed)
		{
			removeAsset = false;
			framed = true;
		}
	}

    public States GetState()
    {
        return state;
    }

	void Rotation()
	{
		if (rotateTimer == -1)
		{
			// Example: a coin 25 units right of the offset waits 0.5 + (25 - 15) / 10 = 1.5 s. A
			// coin at 5 gets -0.5 and starts spinning at once.
			rotateTimer = rotateCooldown + ((transform.position.x - GameController.Instance.ScrollController.GetGameOffset() - 15f) / 10f);//rotationcounter is used to spread out rotation of on screen coins, since it uses the horizontal position of the coin 
		}
		
		if (rotateTimer > 0f)
			rotateTimer -= Time.deltaTime;		
		else if(rotateTimer <= 0f)
		{
			pivot.Rotate(rotateSpeed * Time.deltaTime);
			rotationCounter += rotateSpeed.y * Time.deltaTime;
			// At 250°/s, a half turn takes about 0.72 s. The pivot then snaps to an exact multiple
			// of 180° and waits another 0.5 s.
			if (rotationCounter > 180f)  // c oin has done a half rotation, turn it around
			{
				rotationAngle = (rotationAngle + 180f) % 360f;
				rotationCounter = 0f;
				pivot.localEulerAngles = new Vector3(0f, rotationAngle, 0f);
				rotateTimer = rotateCooldown; //converted unit to delta time since coins don't rotate if the internal rotation counter doesn't reach same value as previously tested, doing this to keep the same intervals
			}
		}
	}

	void Idle ()
	{
		if (stateSwitcher.HasMagnet())
		{
			radius = 3f;
			float dx = player.position.x - myTransform.position.x;
			// Measures to a point 0.75 below the coin, to allow for its offset.
			float dy = player.position.y - (myTransform.position.y - yOffset);
			// Compares squared distances, so a coin within 3 units of the player starts flying
			// toward it while the magnet is on.
			if ((dx * dx) + (dy * dy) < radius * radius)
			{
				state = States.FlyToPlayer;
			}
		}
	}

	void FlyToPlayer()
	{
		// While the game is paused, the coin does not move.
		if(Time.timeScale == 0)
			return;

		// flyTime shrinks with scroll speed, so each step 1 - flyTime grows and the coin speeds
		// up. At scroll speed 10, after 0.1 s each frame's step is 0.5 units.
		flyTime -= ((GameController.Instance.ScrollController.GetScrollSpeed() / 2) * Time.deltaTime);
		myTransform.position = Vector3.MoveTowards(myTransform.position, player.position, 1f - flyTime);

		float distance = Vector3.Distance(myTransform.position, player.position);
		// The coin is collected once it is within 1 unit of the player.
		if (distance < 1f)
			Collect();
	}

	public void Collect()
	{
		// Collect hides coinObj, so this check stops a coin from being counted twice.
		if(!coinObj.gameObject.activeSelf)
			return;

		state = States.Collect;
		pivot.localEulerAngles = Vector3.zero;
		if (GameController.Instance != null)
		{
			// With double coins active, every reward below counts twice the coin amount.
			int coinMultiplier = (stateSwitcher.HasDoubleCoin()) ? 2 : 1;
			GameController.Instance.IncrementPlayerCoins(coinAmount * coinMultiplier);
			GameController.Instance.IncrementPlayerInGameCoins(coinAmount * coinMultiplier);
			CoinBar.Instance.Increment(coinAmount * coinMultiplier);
			HOFController.instance.SendInfo(new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Coins, coinAmount * coinMultiplier));
			MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Coin, coinAmount * coinMultiplier));
			TutorialController.Instance.CoinCollected();

			float pitchVariation = 0.005f;
			GameController.Instance.AudioController.PlaySound(SoundClip.CoinCollect, (1f + UnityEngine.Random.Range(-pitchVariation, pitchVariation)));			
		}

		if (!framed)
		{
			sRenderer.sprite = collectSprites[0];
			collectSpriteCounter = Time.time + collectSpriteTime;
		}
		coinObj.gameObject.SetActive(false);
	}
		
	void Remove()
	{
        state = States.Removed;

		if(removeAsset)
			AssetLoaderSDL.Instance.RemoveAsset(gameObject);
	}

	// When object enters periphery of shockwave action, screen period. This decides whether the coin should be collected or despawned.
	public void Shockwave(bool collectCoins)
	{
		// Only idle coins can be pulled in by a shockwave. Coins already flying or collecting are
		// removed.
		if (state == States.Idle)
		{
			if (collectCoins)
			{
				state = States.FlyToPlayer; //fly to player
				if (GetComponent<HoverScript>())
				{
					GetComponent<HoverScript>().Collect();
				}
			}
			else
			{
				//despawn
				Remove();
			}
		}
		else
		{
			Remove();
		}
	}
		
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col != null && col.CompareTag("Player"))
		{
			Collect();
		}
	}


	/// <summary>
	/// Sets the coin material depending on whether double coins are active.
	/// </summary>
	private void SetMaterial()
	{
		// Returns early if the StateSwitcher is not yet cached, for example when OnEnable runs
		// before the first Start.
		if(materials.Length == 0 || stateSwitcher == null)
			return;

		useDoubleCoinMaterial = stateSwitcher.HasDoubleCoin();

		if (useDoubleCoinMaterial) 
		{
			meshRenderer.sharedMaterial = materials[1];
		}
		else
		{
			meshRenderer.sharedMaterial = materials[0];
		}
	}
}
