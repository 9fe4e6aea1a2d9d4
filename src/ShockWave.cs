using UnityEngine;

public class ShockWave : MonoBehaviour {
	//- PUBLIC VARIABLES -//
	public int powerup;									//Holds the ID of the power-up that has to despawn the shockwave
	public bool collectCoins = true;					//Used by the BossCoinShockwave, determines if the coins should be collected when hit. False for the coin formation
	public bool clearPatternHandler;					//Used by specific patterns that have a different type of shockwave
	
	//- PRIVATE VARIABLES -//
	private ScrollController sController;				//Reference to the scrollcontroller
	/// <summary>
	/// The y and z captured on the first frame stay locked while the wave moves.
	/// </summary>
	private Vector3 startPosition;						//Hold the per-level offset from the y-position as specified by the designer
	private bool setStartPos;							//Indicates whether the above variable has already been set

	private Transform myTransform;
	
	
	void Start () {
		Init ();
    }

	//Initialization method
	private void Init () {
		this.sController = GameController.Instance.ScrollController;
		this.setStartPos = true;
	}

	//Initializes the shockwave when it is spawned 
	void OnEnable() {
		Init();
		// Only during play does the player turn intangible and the wave become active; a pooled
		// spawn before the game starts stays idle.
		if (GameController.Instance.GetGameStarted()) {
			AudioController.Instance.PlaySound(SoundClip.Shockwave);
			GameController.Instance.stateSwitcher.GetCurrentControl().DisableCollision();
			this.GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	//Move the shockwave towards the right until it has gone off-screen
	void Update () {
		if (this.setStartPos) {
			this.startPosition = this.transform.position;
			this.setStartPos = false;
		}

		//Move the shockwave across the screen
		this.transform.position = new Vector3(this.transform.position.x + (this.sController.GetScrollSpeed() + 35f)*Time.deltaTime, this.startPosition.y, this.startPosition.z);

		//If it's sufficiently off-screen, remove it
		if (this.transform.position.x > this.sController.GetGameOffset() + ScreenInfo.cameraRight + 1f) {
			this.DestroyShockwave();
		}
	}

	//Fix the 'friction'
	void LateUpdate() {
		// Objects picked up by the wave sink 7.5 units per second while being carried.
		foreach (Transform child in transform)
			child.position += Vector3.down * 7.5f * Time.deltaTime;
	}

	void FixedUpdate() {
		// Clears any velocity and rotation from physics so the wave only moves along the path
		// Update sets.
		this.rigidbody2D.velocity = Vector2.zero;
		this.transform.localEulerAngles = Vector3.zero;
	}

	//When the shockwave has gone off-screen delete it
	private void DestroyShockwave() {
		//Destroy all patterns
		foreach (var pattern in GameController.Instance.ScrollController.GetScrollItems(ScrollItemType.Pattern)) {
			// Removes every pattern still on screen, including those the wave carried, before a
			// new pattern spawns.
			AssetLoaderSDL.Instance.RemoveAsset(pattern.gameObject, true);
		}

		if (this.collider2D.enabled) {
			this.collider2D.enabled = false;
		}

		//Remove the shockwave
		AssetLoaderSDL.Instance.RemoveAsset(this.gameObject, true);

		//Return the game to its previous state
		GameController.Instance.stateSwitcher.GetCurrentControl().EnableCollision();
		GameController.Instance.ScrollController.GetPatternHandler().SpawnNewPattern();
	}
	
	//Collect all coins/remove all obstacles that come in contact with the shockwave
	private void OnTriggerEnter2D(Collider2D col) {
		// Sharks and gaps are ignored. Coins are collected, or just shocked, and are not carried
		// along.
		if (col != null && !col.gameObject.name.Contains("Shark")) {
			if (col.CompareTag("Gap")) return;
			var coin = col.GetComponent<Coin>();
			if (coin) {
				coin.Shockwave(this.collectCoins);
				return;
			}
			var ropePiece = col.GetComponent<ObstacleRopePiece>();
			if (ropePiece) {
				ropePiece.SetShocked();
			}
			// Reparents the hit object's whole hierarchy onto the wave, so it is swept off screen
			// and removed with it.
			col.transform.root.parent = this.transform;
		}
	}
}
